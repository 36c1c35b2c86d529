/*
 * Sets this object's audio volume from the enemy defeat ratio, easing toward the target by at most
 * MaxVolumeChange per frame.
 */
using UnityEngine;

public class ZombieAmbient : MonoBehaviour
{
	public float MinVolume;
	
	public float MaxVolume;

	public float MaxVolumeChange;
	
	private float mCurrentVolume;
	
	// Use this for initialization
	void Start ()
	{
		mCurrentVolume = MinVolume;
	}
	
	// Update is called once per frame
	void Update ()
	{
		float enemyPercent = VictoryDefeatStatus.Singleton.GetEnemyDefeatPercent ();
		
		// With Min 0.2, Max 1 and a ratio of 0.5, the target volume is 0.6.
		float newVolume = (MaxVolume - MinVolume) * enemyPercent + MinVolume;

		if (newVolume != mCurrentVolume) {
			if (Mathf.Abs (newVolume - mCurrentVolume) < MaxVolumeChange) {
				mCurrentVolume = newVolume;
			} else if (newVolume > mCurrentVolume) {
				mCurrentVolume += MaxVolumeChange;
			} else {
				mCurrentVolume -= MaxVolumeChange;
			}

			audio.volume = mCurrentVolume;
		}
	}
}
