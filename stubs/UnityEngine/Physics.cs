// Stand-in for the Unity engine (3.x API): Physics (ray casts and trigger overlaps on collider boxes).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Ray casts against the world boxes of the colliders of active objects, and the trigger
	/// messages sent each frame when a trigger starts or stops overlapping another collider.
	/// </summary>
	public static class Physics
	{
		/// <summary>
		/// Collider pairs (at least one a trigger) that overlapped at the last Simulate.
		/// </summary>
		static HashSet<Tuple<Collider, Collider>> mOverlaps = new HashSet<Tuple<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray, out hitInfo, float.PositiveInfinity);
		}

		/// <summary>
		/// The nearest collider the ray enters within <paramref name="distance"/>. A ray that starts inside
		/// a collider does not hit that one.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (Collider c in ActiveColliders())
			{
				Bounds box = c.bounds;
				float hitDistance;
				if (box.IntersectRay(ray, out hitDistance) && hitDistance <= distance && !(hitDistance == 0f && box.Contains(ray.origin)))
				{
					hitInfo = new RaycastHit(c);
					distance = hitDistance;
					found = true;
				}
			}
			return found;
		}

		/// <summary>
		/// Called by the frame loop after FixedUpdate: sends OnTriggerEnter / OnTriggerExit (with the other
		/// collider) to both objects of each pair that starts / stops overlapping. A pair whose collider was
		/// deactivated or destroyed is dropped without a message.
		/// </summary>
		internal static void Simulate()
		{
			List<Collider> colliders = ActiveColliders();
			Bounds[] boxes = new Bounds[colliders.Count];
			for (int i = 0; i < colliders.Count; i++)
			{
				boxes[i] = colliders[i].bounds;
			}
			HashSet<Tuple<Collider, Collider>> overlaps = new HashSet<Tuple<Collider, Collider>>();
			List<Tuple<Collider, Collider>> entered = new List<Tuple<Collider, Collider>>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					if ((colliders[i].isTrigger || colliders[j].isTrigger) && boxes[i].Intersects(boxes[j]))
					{
						Tuple<Collider, Collider> pair = Pair(colliders[i], colliders[j]);
						overlaps.Add(pair);
						if (!mOverlaps.Contains(pair))
						{
							entered.Add(pair);
						}
					}
				}
			}
			List<Tuple<Collider, Collider>> exited = new List<Tuple<Collider, Collider>>();
			foreach (Tuple<Collider, Collider> pair in mOverlaps)
			{
				if (!overlaps.Contains(pair) && colliders.Contains(pair.Item1) && colliders.Contains(pair.Item2))
				{
					exited.Add(pair);
				}
			}
			mOverlaps = overlaps;
			foreach (Tuple<Collider, Collider> pair in exited)
			{
				Send("OnTriggerExit", pair);
			}
			foreach (Tuple<Collider, Collider> pair in entered)
			{
				Send("OnTriggerEnter", pair);
			}
		}

		/// <summary>
		/// The same key for (a, b) and (b, a).
		/// </summary>
		static Tuple<Collider, Collider> Pair(Collider a, Collider b)
		{
			if (a.GetHashCode() <= b.GetHashCode())
			{
				return Tuple.Create(a, b);
			}
			return Tuple.Create(b, a);
		}

		/// <summary>
		/// Both colliders are live: a destroy asked by the first message waits for the end of the frame.
		/// </summary>
		static void Send(string message, Tuple<Collider, Collider> pair)
		{
			pair.Item1.gameObject.SendMessage(message, pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.gameObject.SendMessage(message, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		static List<Collider> ActiveColliders()
		{
			List<Collider> colliders = new List<Collider>();
			foreach (Object found in Object.FindObjectsOfType(typeof(Collider)))
			{
				colliders.Add((Collider)found);
			}
			return colliders;
		}
	}
}
