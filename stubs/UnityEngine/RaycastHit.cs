// Stand-in for the Unity engine (3.x API): RaycastHit.
namespace UnityEngine
{
	/// <summary>
	/// What Physics.Raycast hit.
	/// </summary>
	public struct RaycastHit
	{
		Collider mCollider;

		internal RaycastHit(Collider collider)
		{
			mCollider = collider;
		}

		public Collider collider
		{
			get { return mCollider; }
		}

		/// <summary>
		/// The transform of the collider's Rigidbody when it has one, else of the collider.
		/// </summary>
		public Transform transform
		{
			get
			{
				if (mCollider == null)
				{
					return null;
				}
				Rigidbody body = mCollider.attachedRigidbody;
				return body != null ? body.transform : mCollider.transform;
			}
		}
	}
}
