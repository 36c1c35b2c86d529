// Stand-in for the Unity engine (3.x API): MonoBehaviour, the base of the game's scripts.
using System.Collections;

namespace UnityEngine
{
	/// <summary>
	/// A script. The engine finds its messages (Awake, OnEnable, Start, Update, ...) by name.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		/// <summary>
		/// OnEnable was sent and OnDisable not yet: the script takes part in the frame.
		/// </summary>
		internal bool mRunning;

		#region Coroutines
		/// <summary>
		/// Runs the routine up to its first yield now and resumes it as its yields allow.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Coroutine.Start(this, routine, null);
		}

		/// <summary>
		/// Starts the named method as a coroutine; only these can be stopped by StopCoroutine(name).
		/// </summary>
		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Messages.Invoke(this, methodName, value) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Coroutine.Start(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Coroutine.Stop(this, methodName);
		}
		#endregion

		#region Life cycle
		/// <summary>
		/// Sends Awake the first time the script's object is live (unless awakes are held back while a
		/// scene or a copy is being built), then OnEnable.
		/// </summary>
		internal void TryAwake()
		{
			if (mAwoken || !gameObject.IsLive || EngineHost.mHoldAwake > 0)
			{
				return;
			}
			mAwoken = true;
			Messages.Send(this, "Awake", null);
			Refresh();
		}

		/// <summary>
		/// Sends OnEnable or OnDisable when the script starts or stops taking part in the frame.
		/// </summary>
		internal void Refresh()
		{
			bool run = mAwoken && !mDestroyed && enabled && gameObject.IsLive;
			if (run == mRunning)
			{
				return;
			}
			mRunning = run;
			Messages.Send(this, run ? "OnEnable" : "OnDisable", null);
		}

		internal override void EnabledChanged()
		{
			Refresh();
		}

		internal override void DestroyNow()
		{
			if (mDestroyed)
			{
				return;
			}
			if (mRunning)
			{
				mRunning = false;
				Messages.Send(this, "OnDisable", null);
			}
			Coroutine.StopAll(this);
			if (mAwoken)
			{
				Messages.Send(this, "OnDestroy", null);
			}
			base.DestroyNow();
		}
		#endregion
	}
}
