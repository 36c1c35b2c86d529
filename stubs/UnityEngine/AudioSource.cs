// Stand-in for the Unity engine (3.x API): AudioSource.
namespace UnityEngine
{
	/// <summary>
	/// Plays clips silently: a played clip counts as playing for its length (scaled by pitch) unless it loops.
	/// With playOnAwake, its clip starts on the first frame its object runs, unless it was played before.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;

		bool mAwoken;
		bool mPlaying;
		float mTime;

		public bool isPlaying
		{
			get { return mPlaying; }
		}

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			mPlaying = true;
			mTime = 0f;
		}

		public void Stop()
		{
			mPlaying = false;
			mTime = 0f;
		}

		/// <summary>
		/// Plays the clip over whatever is playing, without changing clip or isPlaying.
		/// </summary>
		public void PlayOneShot(AudioClip clip)
		{
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (!mAwoken && playOnAwake && !mPlaying)
			{
				Play();
			}
			mAwoken = true;
			if (!mPlaying || loop)
			{
				return;
			}
			mTime += deltaTime * pitch;
			if (clip == null || mTime >= clip.length)
			{
				Stop();
			}
		}
	}
}
