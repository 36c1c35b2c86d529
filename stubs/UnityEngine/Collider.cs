// Stand-in for the Unity engine (3.x API): Collider.
namespace UnityEngine
{
	/// <summary>
	/// A shape for ray casts and trigger overlaps. Its world shape is the axis-aligned box around its
	/// local box placed, turned and scaled by the transform.
	/// </summary>
	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>
		/// The Rigidbody on this object or the nearest parent that has one.
		/// </summary>
		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody body = t.GetComponent<Rigidbody>();
					if (body != null)
					{
						return body;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// The shape's box in the object's own space.
		/// </summary>
		internal virtual Bounds LocalBounds
		{
			get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 1f)); }
		}

		/// <summary>
		/// The world box around the shape.
		/// </summary>
		public virtual Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds;
				Vector3 lo = local.min;
				Vector3 hi = local.max;
				Bounds world = new Bounds(transform.TransformPoint(lo), Vector3.zero);
				for (int corner = 1; corner < 8; corner++)
				{
					Vector3 p = new Vector3((corner & 1) != 0 ? hi.x : lo.x, (corner & 2) != 0 ? hi.y : lo.y, (corner & 4) != 0 ? hi.z : lo.z);
					world.Encapsulate(transform.TransformPoint(p));
				}
				return world;
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			return bounds.ClosestPoint(position);
		}
	}
}
