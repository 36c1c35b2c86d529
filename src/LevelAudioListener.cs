using UnityEngine;

/// <summary>
/// The scene's listener object, which music and interface cues are attached to.
/// </summary>
public class LevelAudioListener : MonoBehaviour
{
	private static LevelAudioListener mInstance;

	public static LevelAudioListener Singleton
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(LevelAudioListener)) as LevelAudioListener;
				if (!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "LevelAudioListenerContainer";
					mInstance = container.AddComponent(typeof(LevelAudioListener)) as LevelAudioListener;
				}
			}
			return mInstance;
		}
	}
}
