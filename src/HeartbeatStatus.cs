using UnityEngine;

/// <summary>
/// Moves pitch and volume toward targets that scale with the enemy defeat percent.
/// </summary>
public class HeartbeatStatus : MonoBehaviour
{
	public float MinPitch;
	public float MaxPitch;
	public float MinVolume;
	public float MaxVolume;


	public float MaxPitchChange;
	public float MaxVolumeChange;
	
	private float mCurrentPitch;
	private float mCurrentVolume;
	
    void Start ()
	{
		mCurrentPitch = MinPitch;
		mCurrentVolume = MinVolume;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Silenced at game end or in debug mode; current values stay, so rising resumes from
		// there.
		if ( GridManager.Singleton.GameEnd || PlayerStatus.Singleton.DebugMode ) {
			audio.volume = 0;
			return;
		}
		
		// Linear blend: with MinPitch 1, MaxPitch 2 and 0.5 defeat, the target is 1.5.
		float targetPitch = (MaxPitch - MinPitch) * VictoryDefeatStatus.Singleton.GetEnemyDefeatPercent() + MinPitch;
		float targetVolume = (MaxVolume - MinVolume) * VictoryDefeatStatus.Singleton.GetEnemyDefeatPercent() + MinVolume;

		// Pitch
		if (targetPitch != mCurrentPitch)
		{
			// Change is capped at MaxPitchChange per frame, not per second, so speed follows frame
			// rate.
			if (Mathf.Abs(targetPitch - mCurrentPitch) < MaxPitchChange)
			{
				mCurrentPitch = targetPitch;
			}
			else if (targetPitch > mCurrentPitch)
			{
				mCurrentPitch += MaxPitchChange;
			}
			else
			{
				mCurrentPitch -= MaxPitchChange;
			}
		}
		// Pitch and volume are given each frame, so the source starts at the minimums and gets its
		// volume back after a silence.
		audio.pitch = mCurrentPitch;
		
		// Volume
		if (targetVolume != mCurrentVolume)
		{
			if (Mathf.Abs(targetVolume - mCurrentVolume) < MaxVolumeChange)
			{
				mCurrentVolume = targetVolume;
			}
			else if (targetVolume > mCurrentVolume)
			{
				mCurrentVolume += MaxVolumeChange;
			}
			else
			{
				mCurrentVolume -= MaxVolumeChange;
			}
		}
		audio.volume = mCurrentVolume;
	}
}
