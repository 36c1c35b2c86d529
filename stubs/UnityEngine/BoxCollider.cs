// Stand-in for the Unity engine (3.x API): BoxCollider.
namespace UnityEngine
{
	/// <summary>
	/// A box of <see cref="size"/> around <see cref="center"/> in the object's space.
	/// </summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = new Vector3(1f, 1f, 1f);

		internal override Bounds LocalBounds
		{
			get { return new Bounds(center, size); }
		}
	}
}
