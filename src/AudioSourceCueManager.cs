using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays named sound cues. Each cue is an AudioClip in Cues, named by the clip's name. A playing
/// cue is a pooled object holding an AudioSource and an AudioSourceCue; it goes back to the pool,
/// inactive, when its clip ends or DisableCue is called.
/// </summary>
public class AudioSourceCueManager : MonoBehaviour
{
	public AudioClip[] Cues = new AudioClip[0];

	private List<AudioSourceCue> mCuePool = new List<AudioSourceCue>();

	private static AudioSourceCueManager mInstance;

	public static AudioSourceCueManager Singleton
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(AudioSourceCueManager)) as AudioSourceCueManager;
				if (!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "AudioSourceCueManagerContainer";
					mInstance = container.AddComponent(typeof(AudioSourceCueManager)) as AudioSourceCueManager;
				}
			}
			return mInstance;
		}
	}

	/// <summary>
	/// Plays the cue at a point in the world. Null for an unknown cue.
	/// </summary>
	public GameObject GetCue(string cue, Vector3 pos)
	{
		GameObject cueObject = StartCue(cue, null);
		if (cueObject != null)
		{
			cueObject.transform.position = pos;
		}

		return cueObject;
	}

	public GameObject GetCue(string cue, GameObject attachTo)
	{
		return GetCue(cue, attachTo, false);
	}

	/// <summary>
	/// Plays the cue parented to attachTo. With onlyOne, a cue of that name that is still playing
	/// is returned instead of starting another (used for music, stingers and board sounds).
	/// Null for an unknown cue.
	/// </summary>
	public GameObject GetCue(string cue, GameObject attachTo, bool onlyOne)
	{
		if (onlyOne)
		{
			foreach (AudioSourceCue playing in mCuePool)
			{
				if (playing != null && playing.gameObject.active && playing.CueName == cue)
				{
					return playing.gameObject;
				}
			}
		}

		return StartCue(cue, attachTo.transform);
	}

	/// <summary>
	/// Stops the cue and returns it to the pool.
	/// </summary>
	public void DisableCue(GameObject cue)
	{
		cue.audio.Stop();
		cue.transform.parent = transform;
		cue.SetActiveRecursively(false);
	}

	/// <summary>
	/// Takes an inactive cue object from the pool, or builds one, and starts the clip on it.
	/// Null for an unknown cue.
	/// </summary>
	private GameObject StartCue(string cue, Transform parent)
	{
		AudioClip clip = null;
		foreach (AudioClip c in Cues)
		{
			if (c != null && c.name == cue)
			{
				clip = c;
				break;
			}
		}

		if (clip == null)
		{
			Debug.LogWarning("Unknown audio cue - " + cue);
			return null;
		}

		AudioSourceCue cueSource = null;
		foreach (AudioSourceCue pooled in mCuePool)
		{
			// Cues destroyed with the object they were attached to are skipped.
			if (pooled != null && !pooled.gameObject.active)
			{
				cueSource = pooled;
				break;
			}
		}

		if (cueSource == null)
		{
			GameObject cueObject = new GameObject();
			cueObject.AddComponent(typeof(AudioSource));
			cueSource = cueObject.AddComponent(typeof(AudioSourceCue)) as AudioSourceCue;
			mCuePool.Add(cueSource);
		}

		cueSource.gameObject.name = "Cue_" + cue;
		cueSource.CueName = cue;
		cueSource.transform.parent = (parent != null) ? parent : transform;
		cueSource.transform.localPosition = Vector3.zero;
		cueSource.gameObject.SetActiveRecursively(true);
		cueSource.audio.clip = clip;
		cueSource.audio.Play();

		return cueSource.gameObject;
	}
}
