// Stand-in for the Unity engine (3.x API): GameObject, with the 3.x per-object `active` flag.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An object of the scene: a Transform and a list of components. As in 3.x, `active` belongs to the
	/// object alone: an inactive parent does not stop an active child.
	/// </summary>
	public sealed class GameObject : Object
	{
		/// <summary>
		/// Every live GameObject, scene and prefab, in creation order.
		/// </summary>
		internal static List<GameObject> mAll = new List<GameObject>();

		internal List<Component> mComponents = new List<Component>();
		internal bool mKeepOnLoad;
		internal bool mIsPrefab;
		private Transform mTransform;
		private bool mActive = true;
		private string mTag = "Untagged";

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			mTransform = new Transform();
			Attach(mTransform);
			mAll.Add(this);
		}

		#region Properties
		public Transform transform
		{
			get { return mTransform; }
		}

		/// <summary>
		/// The object itself, as on a component.
		/// </summary>
		public GameObject gameObject
		{
			get { return this; }
		}

		public string tag
		{
			get { return mTag; }
			set { mTag = value; }
		}

		/// <summary>
		/// Whether this object runs. Activating wakes its scripts (Awake, OnEnable); deactivating sends
		/// OnDisable and stops their coroutines.
		/// </summary>
		public bool active
		{
			get { return mActive; }
			set
			{
				if (mActive == value)
				{
					return;
				}
				mActive = value;
				foreach (Component c in mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						if (!value)
						{
							Coroutine.StopAll(mb);
						}
						mb.TryAwake();
						mb.Refresh();
					}
				}
			}
		}

		/// <summary>
		/// True for objects under a prefab root made by EngineHost.CreatePrefab: they never run.
		/// </summary>
		internal bool InPrefab
		{
			get { return mTransform.root.gameObject.mIsPrefab; }
		}

		/// <summary>
		/// Active and in the scene: its enabled scripts get their messages.
		/// </summary>
		internal bool IsLive
		{
			get { return mActive && !mDestroyed && !InPrefab; }
		}
		#endregion

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				child.gameObject.SetActiveRecursively(state);
			}
		}

		#region Components
		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
				{
					AddComponent(require.m_Type0);
				}
			}
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				mb.TryAwake();
			}
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		/// <summary>
		/// Adds a component without running any of its messages.
		/// </summary>
		internal void Attach(Component c)
		{
			c.mGameObject = this;
			mComponents.Add(c);
			Component.mAll.Add(c);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		public T GetComponent<T>() where T : Component
		{
			return (T)GetComponent(typeof(T));
		}

		public T[] GetComponents<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T)
				{
					found.Add((T)c);
				}
			}
			return found.ToArray();
		}

		/// <summary>
		/// The first component of the type on this object or below it, on active objects only.
		/// </summary>
		public T GetComponentInChildren<T>() where T : Component
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
		{
			List<T> found = new List<T>();
			CollectInChildren<T>(found, includeInactive);
			return found.ToArray();
		}

		private void CollectInChildren<T>(List<T> found, bool includeInactive) where T : Component
		{
			if (includeInactive || mActive)
			{
				found.AddRange(GetComponents<T>());
			}
			foreach (Transform child in mTransform.mChildren)
			{
				child.gameObject.CollectInChildren<T>(found, includeInactive);
			}
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName)
		{
			SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			SendMessage(methodName, null, options);
		}

		/// <summary>
		/// Calls the method on every script of this object that has it, disabled ones too. Inactive
		/// objects get no messages.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (IsLive)
			{
				foreach (Component c in mComponents.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && !mb.mDestroyed && Messages.Send(mb, methodName, value))
					{
						received = true;
					}
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}
		#endregion

		#region Shortcuts
		public Animation animation
		{
			get { return GetComponent<Animation>(); }
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Collider collider
		{
			get { return GetComponent<Collider>(); }
		}

		public GUIText guiText
		{
			get { return GetComponent<GUIText>(); }
		}

		public ParticleEmitter particleEmitter
		{
			get { return GetComponent<ParticleEmitter>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}

		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}
		#endregion

		/// <summary>
		/// Destroys the children, then this object: OnDisable and OnDestroy for its scripts.
		/// </summary>
		internal override void DestroyNow()
		{
			if (mDestroyed)
			{
				return;
			}
			foreach (Transform child in mTransform.mChildren.ToArray())
			{
				child.gameObject.DestroyNow();
			}
			foreach (Component c in mComponents.ToArray())
			{
				c.DestroyNow();
			}
			mTransform.Reparent(null, false);
			mDestroyed = true;
			mAll.Remove(this);
		}
	}
}
