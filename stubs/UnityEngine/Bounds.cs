// Stand-in for the Unity engine (3.x API): Bounds.
using System;

namespace UnityEngine
{
	/// <summary>
	/// An axis-aligned box.
	/// </summary>
	public struct Bounds
	{
		Vector3 mCenter;
		Vector3 mExtents;

		public Bounds(Vector3 center, Vector3 size)
		{
			mCenter = center;
			mExtents = size * 0.5f;
		}

		#region Properties
		public Vector3 min
		{
			get { return mCenter - mExtents; }
		}

		public Vector3 max
		{
			get { return mCenter + mExtents; }
		}
		#endregion

		/// <summary>
		/// Grows the box to take in the point.
		/// </summary>
		public void Encapsulate(Vector3 point)
		{
			Vector3 newMin = Vector3.Min(min, point);
			Vector3 newMax = Vector3.Max(max, point);
			mCenter = (newMin + newMax) * 0.5f;
			mExtents = (newMax - newMin) * 0.5f;
		}

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds bounds)
		{
			Vector3 lo = min;
			Vector3 hi = max;
			Vector3 otherLo = bounds.min;
			Vector3 otherHi = bounds.max;
			return lo.x <= otherHi.x && hi.x >= otherLo.x && lo.y <= otherHi.y && hi.y >= otherLo.y && lo.z <= otherHi.z && hi.z >= otherLo.z;
		}

		/// <summary>
		/// The point of the box nearest to <paramref name="point"/> (the point itself when inside).
		/// </summary>
		public Vector3 ClosestPoint(Vector3 point)
		{
			return Vector3.Max(min, Vector3.Min(max, point));
		}

		/// <summary>
		/// Slab test; distance is along the ray to the entry point (0 when the origin is inside).
		/// </summary>
		public bool IntersectRay(Ray ray, out float distance)
		{
			float tMin = 0f;
			float tMax = float.MaxValue;
			distance = 0f;
			for (int axis = 0; axis < 3; axis++)
			{
				float origin = Axis(ray.origin, axis);
				float dir = Axis(ray.direction, axis);
				float lo = Axis(min, axis);
				float hi = Axis(max, axis);
				if (Math.Abs(dir) < 1E-12f)
				{
					if (origin < lo || origin > hi)
					{
						return false;
					}
					continue;
				}
				float t1 = (lo - origin) / dir;
				float t2 = (hi - origin) / dir;
				if (t1 > t2)
				{
					float swap = t1;
					t1 = t2;
					t2 = swap;
				}
				tMin = Math.Max(tMin, t1);
				tMax = Math.Min(tMax, t2);
				if (tMin > tMax)
				{
					return false;
				}
			}
			distance = tMin;
			return true;
		}

		static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : (axis == 1 ? v.y : v.z);
		}
	}
}
