// Stand-in for the Unity engine (3.x API): UnityEngine.Object, the base of every engine object and asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null and converts to false.
	/// </summary>
	public class Object
	{
		private string mName = string.Empty;
		internal bool mDestroyed;

		public virtual string name
		{
			get { return mName; }
			set { mName = value; }
		}

		#region Null semantics
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.mDestroyed;
			bool bNull = (object)b == null || b.mDestroyed;
			if (aNull || bNull)
			{
				return aNull && bNull;
			}
			return (object)a == (object)b;
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object exists)
		{
			return (object)exists != null && !exists.mDestroyed;
		}
		#endregion

		#region Creation and destruction
		/// <summary>
		/// Copies a GameObject (with its hierarchy), a component (with its GameObject's hierarchy) or an asset.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			return InstanceCopier.Copy(original);
		}

		/// <summary>
		/// Destroys the object at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		/// <summary>
		/// Destroys the object at the end of the frame in which t seconds of game time have passed.
		/// </summary>
		public static void Destroy(Object obj, float t)
		{
			if (obj == null)
			{
				return;
			}
			EngineHost.QueueDestroy(obj, Time.time + t);
		}

		/// <summary>
		/// Runs the destroy callbacks and marks the object dead. GameObject and Component refine it.
		/// </summary>
		internal virtual void DestroyNow()
		{
			mDestroyed = true;
		}

		/// <summary>
		/// Keeps the root of the target's hierarchy through level loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			Component component = target as Component;
			GameObject go = component != null ? component.gameObject : target as GameObject;
			if (go != null)
			{
				go.transform.root.gameObject.mKeepOnLoad = true;
			}
		}
		#endregion

		#region Finding
		/// <summary>
		/// The first GameObject or component of the type on an active object of the scene, or null.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjects(type, true);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			return FindObjects(type, false);
		}

		private static Object[] FindObjects(Type type, bool firstOnly)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in GameObject.mAll)
			{
				if (!go.active || go.mDestroyed || go.InPrefab)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					found.Add(go);
				}
				foreach (Component c in go.mComponents)
				{
					if (type.IsInstanceOfType(c))
					{
						found.Add(c);
					}
				}
				if (firstOnly && found.Count > 0)
				{
					break;
				}
			}
			return found.ToArray();
		}
		#endregion
	}
}
