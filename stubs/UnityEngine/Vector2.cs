// Stand-in for the Unity engine (3.x API): Vector2.
namespace UnityEngine
{
	/// <summary>
	/// A point or direction in 2D space (screen swipes).
	/// </summary>
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y; }
		}

		#region Operators
		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
		#endregion
	}
}
