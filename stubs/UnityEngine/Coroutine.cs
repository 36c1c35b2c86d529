// Stand-in for the Unity engine (3.x API): Coroutine, and the engine's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A running coroutine of a script. Another coroutine can yield it to wait for its end.
	/// </summary>
	public sealed class Coroutine : YieldInstruction
	{
		/// <summary>
		/// The points of the frame at which a waiting coroutine can resume.
		/// </summary>
		internal enum Phase
		{
			Update,
			FixedUpdate,
			EndOfFrame
		}

		private static List<Coroutine> mAll = new List<Coroutine>();

		private MonoBehaviour mOwner;
		private IEnumerator mRoutine;
		private string mMethodName;
		private bool mDone;
		private Phase mPhase;
		private int mWaitFrame;
		private float mWaitUntil;
		private object mWaitOn;

		private Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			mOwner = owner;
			mRoutine = routine;
			mMethodName = methodName;
		}

		#region Scheduler
		/// <summary>
		/// Starts a coroutine and runs it up to its first yield. A script on an inactive object can't
		/// start one.
		/// </summary>
		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (!owner.gameObject.IsLive)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(owner, routine, methodName);
			mAll.Add(c);
			c.Advance();
			return c;
		}

		/// <summary>
		/// Resumes every coroutine whose wait ends at this point of the frame.
		/// </summary>
		internal static void Run(Phase phase)
		{
			foreach (Coroutine c in mAll.ToArray())
			{
				if (!c.mDone && c.IsReady(phase))
				{
					c.Advance();
				}
			}
		}

		internal static void Stop(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine c in mAll.ToArray())
			{
				if (c.mOwner == owner && c.mMethodName == methodName)
				{
					c.Finish(false);
				}
			}
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in mAll.ToArray())
			{
				if ((object)c.mOwner == (object)owner)
				{
					c.Finish(false);
				}
			}
		}

		internal static void Clear()
		{
			mAll.Clear();
		}
		#endregion

		private bool IsReady(Phase phase)
		{
			if (phase != mPhase)
			{
				return false;
			}
			if (phase != Phase.Update)
			{
				return true;
			}
			if (mWaitOn != null)
			{
				Coroutine c = mWaitOn as Coroutine;
				AsyncOperation op = mWaitOn as AsyncOperation;
				WWW www = mWaitOn as WWW;
				return (c != null && c.mDone) || (op != null && op.isDone) || (www != null && www.isDone);
			}
			return EngineHost.mFrame > mWaitFrame && Time.time >= mWaitUntil;
		}

		/// <summary>
		/// Runs the routine to its next yield and records what it waits on. Null, a number or anything
		/// else unknown waits for the next frame.
		/// </summary>
		private void Advance()
		{
			bool more;
			try
			{
				more = mRoutine.MoveNext();
			}
			catch (Exception e)
			{
				EngineHost.ReportException(e);
				more = false;
			}
			if (!more)
			{
				Finish(true);
				return;
			}
			object current = mRoutine.Current;
			mPhase = Phase.Update;
			mWaitFrame = EngineHost.mFrame;
			mWaitUntil = 0f;
			mWaitOn = null;
			if (current is WaitForSeconds)
			{
				mWaitUntil = Time.time + ((WaitForSeconds)current).mSeconds;
			}
			else if (current is WaitForFixedUpdate)
			{
				mPhase = Phase.FixedUpdate;
			}
			else if (current is WaitForEndOfFrame)
			{
				mPhase = Phase.EndOfFrame;
			}
			else if (current is IEnumerator)
			{
				current = Start(mOwner, (IEnumerator)current, null);
			}
			if (current is AsyncOperation || current is WWW || (current is Coroutine && !((Coroutine)current).mDone))
			{
				mWaitOn = current;
			}
		}

		/// <summary>
		/// Ends the coroutine. When it ran to its end, the coroutines waiting on it resume at once;
		/// when it was stopped, they resume at the next update.
		/// </summary>
		private void Finish(bool completed)
		{
			if (mDone)
			{
				return;
			}
			mDone = true;
			mAll.Remove(this);
			if (!completed)
			{
				return;
			}
			foreach (Coroutine c in mAll.ToArray())
			{
				if (c.mWaitOn == this && !c.mDone)
				{
					c.Advance();
				}
			}
		}
	}
}
