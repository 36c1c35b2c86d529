using UnityEngine;

/// <summary>
/// Marks a playing cue object. When its AudioSource stops, the cue goes back to the manager's
/// pool, which makes its object inactive.
/// </summary>
public class AudioSourceCue : MonoBehaviour
{
	public string CueName;

	void Update()
	{
		if (!audio.isPlaying)
		{
			AudioSourceCueManager.Singleton.DisableCue(gameObject);
		}
	}
}
