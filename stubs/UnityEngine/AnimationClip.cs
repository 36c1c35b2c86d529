// Stand-in for the Unity engine (3.x API): AnimationClip.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// An animation asset: a name, a length in seconds and its events. There are no curves here.
	/// </summary>
	public class AnimationClip : Object
	{
		[SerializeField]
		float mLength;
		[SerializeField]
		float mFrameRate = 30f;
		[SerializeField]
		WrapMode mWrapMode = WrapMode.Default;
		List<AnimationEvent> mEvents = new List<AnimationEvent>();

		/// <summary>
		/// Seconds; settable so a placeholder clip can be given a length.
		/// </summary>
		public float length
		{
			get { return mLength; }
			set { mLength = value; }
		}

		public float frameRate
		{
			get { return mFrameRate; }
		}

		public WrapMode wrapMode
		{
			get { return mWrapMode; }
			set { mWrapMode = value; }
		}

		/// <summary>
		/// The events in time order, read by the Animation as it plays.
		/// </summary>
		internal List<AnimationEvent> Events
		{
			get { return mEvents; }
		}

		/// <summary>
		/// Adds the event after any others at the same time.
		/// </summary>
		public void AddEvent(AnimationEvent evt)
		{
			int index = mEvents.Count;
			while (index > 0 && mEvents[index - 1].time > evt.time)
			{
				index--;
			}
			mEvents.Insert(index, evt);
		}
	}
}
