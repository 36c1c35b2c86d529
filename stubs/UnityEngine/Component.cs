// Stand-in for the Unity engine (3.x API): Component, the base of everything attached to a GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A part of a GameObject. Most members forward to the GameObject.
	/// </summary>
	public class Component : Object
	{
		/// <summary>
		/// Every live component, in the order they were added.
		/// </summary>
		internal static List<Component> mAll = new List<Component>();

		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return mGameObject.transform; }
		}

		public override string name
		{
			get { return mGameObject.name; }
			set { mGameObject.name = value; }
		}

		public string tag
		{
			get { return mGameObject.tag; }
		}

		#region Components
		public Component GetComponent(Type type)
		{
			return mGameObject.GetComponent(type);
		}

		public T GetComponent<T>() where T : Component
		{
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>() where T : Component
		{
			return mGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return mGameObject.GetComponentsInChildren<T>();
		}
		#endregion

		#region Messages
		public void SendMessage(string methodName)
		{
			mGameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			mGameObject.SendMessage(methodName, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			mGameObject.SendMessage(methodName, value, options);
		}
		#endregion

		#region Shortcuts
		public Animation animation
		{
			get { return mGameObject.animation; }
		}

		public AudioSource audio
		{
			get { return mGameObject.audio; }
		}

		public Collider collider
		{
			get { return mGameObject.collider; }
		}

		public GUIText guiText
		{
			get { return mGameObject.guiText; }
		}

		public ParticleEmitter particleEmitter
		{
			get { return mGameObject.particleEmitter; }
		}

		public Renderer renderer
		{
			get { return mGameObject.renderer; }
		}

		public Rigidbody rigidbody
		{
			get { return mGameObject.rigidbody; }
		}
		#endregion

		/// <summary>
		/// Called by the engine once a frame, after the coroutines, on every enabled component of an
		/// active object. Engine components (Animation, AudioSource...) advance their state here.
		/// </summary>
		internal virtual void EngineUpdate(float deltaTime)
		{
		}

		/// <summary>
		/// Removes the component from its GameObject and marks it dead.
		/// </summary>
		internal override void DestroyNow()
		{
			if (mDestroyed)
			{
				return;
			}
			mDestroyed = true;
			mGameObject.mComponents.Remove(this);
			mAll.Remove(this);
		}
	}
}
