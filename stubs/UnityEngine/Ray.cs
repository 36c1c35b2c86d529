// Stand-in for the Unity engine (3.x API): Ray.
namespace UnityEngine
{
	/// <summary>
	/// A half-line from an origin along a unit direction.
	/// </summary>
	public struct Ray
	{
		Vector3 mOrigin;
		Vector3 mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin
		{
			get { return mOrigin; }
		}

		public Vector3 direction
		{
			get { return mDirection; }
		}
	}
}
