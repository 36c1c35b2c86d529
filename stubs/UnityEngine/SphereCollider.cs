// Stand-in for the Unity engine (3.x API): SphereCollider.
namespace UnityEngine
{
	/// <summary>
	/// A sphere of <see cref="radius"/> around <see cref="center"/>, scaled by the largest scale axis.
	/// </summary>
	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				float r = radius * Mathf.Max(Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y)), Mathf.Abs(scale.z));
				return new Bounds(transform.TransformPoint(center), new Vector3(r, r, r) * 2f);
			}
		}
	}
}
