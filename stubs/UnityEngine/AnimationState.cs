// Stand-in for the Unity engine (3.x API): AnimationState.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// One clip inside an Animation: its play head and speed. Enabled means playing.
	/// </summary>
	public class AnimationState
	{
		AnimationClip mClip;
		float mTime;
		float mSpeed = 1f;
		bool mEnabled;
		WrapMode mWrapMode;

		/// <summary>
		/// True after a play or a jump of the play head: an event exactly at the current time still fires.
		/// </summary>
		internal bool mFresh;

		internal AnimationState(AnimationClip clip)
		{
			mClip = clip;
			mWrapMode = clip.wrapMode;
		}

		public float length
		{
			get { return mClip.length; }
		}

		public float time
		{
			get { return mTime; }
			set
			{
				mTime = value;
				mFresh = true;
			}
		}

		public float speed
		{
			get { return mSpeed; }
			set { mSpeed = value; }
		}

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (value && !mEnabled)
				{
					mFresh = true;
				}
				mEnabled = value;
			}
		}

		/// <summary>
		/// Moves the play head by <paramref name="delta"/> seconds and adds to <paramref name="fired"/> the
		/// clip's events it passes. A looping clip wraps (its events fire once a cycle); any other stops and
		/// rewinds at its length, except ClampForever, which stays playing at the end.
		/// </summary>
		internal void Advance(float delta, WrapMode defaultMode, List<AnimationEvent> fired)
		{
			WrapMode mode = mWrapMode == WrapMode.Default ? defaultMode : mWrapMode;
			float len = mClip.length;
			float from = mTime;
			float to = mTime + delta;
			bool inclusive = mFresh;
			mFresh = false;
			if ((mode == WrapMode.Loop || mode == WrapMode.PingPong) && len > 0f)
			{
				mTime = to;
				double cycle = Math.Floor(from / len);
				float localFrom = from - (float)(cycle * len);
				while (to - (float)(cycle * len) > len)
				{
					CollectEvents(localFrom, len, inclusive, fired);
					cycle += 1.0;
					localFrom = 0f;
					inclusive = true;
				}
				CollectEvents(localFrom, to - (float)(cycle * len), inclusive, fired);
				return;
			}
			CollectEvents(from, Math.Min(to, len), inclusive, fired);
			if (to < len || mode == WrapMode.ClampForever)
			{
				mTime = to;
			}
			else
			{
				Stop();
			}
		}

		void CollectEvents(float from, float to, bool inclusive, List<AnimationEvent> fired)
		{
			foreach (AnimationEvent evt in mClip.Events)
			{
				if ((evt.time > from || (inclusive && evt.time == from)) && evt.time <= to)
				{
					fired.Add(evt);
				}
			}
		}

		/// <summary>
		/// Stops and rewinds.
		/// </summary>
		internal void Stop()
		{
			mEnabled = false;
			mTime = 0f;
		}
	}
}
