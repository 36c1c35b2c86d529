// Stand-in for the Unity engine (3.x API): CapsuleCollider.
namespace UnityEngine
{
	/// <summary>
	/// A capsule along axis <see cref="direction"/> (0 = x, 1 = y, 2 = z); tested as its box.
	/// </summary>
	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Bounds LocalBounds
		{
			get
			{
				float d = radius * 2f;
				float h = Mathf.Max(height, d);
				Vector3 size = new Vector3(direction == 0 ? h : d, direction == 1 ? h : d, direction == 2 ? h : d);
				return new Bounds(center, size);
			}
		}
	}
}
