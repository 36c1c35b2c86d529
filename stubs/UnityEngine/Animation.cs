// Stand-in for the Unity engine (3.x API): Animation.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Plays clips on its object: each frame the playing states advance with scaled time, the clip events
	/// they pass are sent to the object, and a clip that does not loop stops at its end. Nothing is posed.
	/// </summary>
	public class Animation : Behaviour
	{
		/// <summary>
		/// The default clip, played by Play().
		/// </summary>
		public AnimationClip clip;
		public WrapMode wrapMode = WrapMode.Default;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;

		/// <summary>
		/// The clips as listed in the inspector and added by AddClip; kept by Instantiate.
		/// </summary>
		[SerializeField]
		List<AnimationClip> mClips = new List<AnimationClip>();

		/// <summary>
		/// States by name, built on first use from the clip list and the default clip.
		/// </summary>
		Dictionary<string, AnimationState> mStates;

		Dictionary<string, AnimationState> States
		{
			get
			{
				if (mStates == null)
				{
					mStates = new Dictionary<string, AnimationState>();
					foreach (AnimationClip c in mClips)
					{
						if (c != null && !mStates.ContainsKey(c.name))
						{
							mStates[c.name] = new AnimationState(c);
						}
					}
				}
				if (clip != null && !mStates.ContainsKey(clip.name))
				{
					mStates[clip.name] = new AnimationState(clip);
				}
				return mStates;
			}
		}

		/// <summary>
		/// The state of that name, or null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				States.TryGetValue(name, out state);
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in States.Values)
				{
					if (state.enabled)
					{
						return true;
					}
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = this[name];
			return state != null && state.enabled;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			mClips.Add(clip);
			States[newName] = new AnimationState(clip);
		}

		#region Play and stop
		/// <summary>
		/// Plays the default clip.
		/// </summary>
		public bool Play()
		{
			if (clip == null)
			{
				return false;
			}
			return Play(clip.name);
		}

		/// <summary>
		/// Stops the other states and plays this one; a state already playing goes on from where it is.
		/// </summary>
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in States.Values)
			{
				if (other != state && other.enabled)
				{
					other.Stop();
				}
			}
			state.enabled = true;
			return true;
		}

		/// <summary>
		/// Stops and rewinds every state.
		/// </summary>
		public void Stop()
		{
			foreach (AnimationState state in States.Values)
			{
				state.Stop();
			}
		}

		public void Stop(string name)
		{
			AnimationState state = this[name];
			if (state != null)
			{
				state.Stop();
			}
		}
		#endregion

		/// <summary>
		/// Advances the playing states by the scaled frame time, then sends the events they passed.
		/// </summary>
		internal override void EngineUpdate(float deltaTime)
		{
			if (mStates == null)
			{
				return;
			}
			List<AnimationEvent> fired = new List<AnimationEvent>();
			foreach (AnimationState state in new List<AnimationState>(mStates.Values))
			{
				if (state.enabled && state.speed != 0f)
				{
					state.Advance(deltaTime * state.speed, wrapMode, fired);
				}
			}
			foreach (AnimationEvent evt in fired)
			{
				gameObject.SendMessage(evt.functionName, evt.messageOptions);
			}
		}
	}
}
