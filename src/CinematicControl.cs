/*
 * Holds timed actions, each tagged with a timeline name and a delay, that run once on this object
 * when the matching timeline's clock reaches that delay. CinematicTimelineObject calls
 * ResetControl when a timeline begins, then TransitionUpdate every frame with its elapsed time.
 * Each entry's Complete flag stops it from firing again until the next reset. Actions play, stop
 * or rewind animation, enable or disable the object, send messages, or play sound cues.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CinematicControlData
{
	[SerializeField]
	public string	TimelineName;
	[SerializeField]
	public float		ControlDelay;
	[SerializeField]
	public CinematicControlType ControlType;
	[SerializeField]
	public string	DataString;
	/// <summary>
	/// Runtime-only flag: Unity does not serialize a private field without SerializeField, so it is
	/// not saved with the other settings.
	/// </summary>
	private bool mComplete;
	
	public bool Complete
	{
		get{return mComplete;}
		set{mComplete = value;}
	}
}

[AddComponentMenu("Cinematic/Cinematic Control %#v")]
public class CinematicControl : MonoBehaviour 
{
	[SerializeField]
	public CinematicControlData[]	ControlData;
	public bool PreCinematicEnabled = true;
	public bool PreCinematicAnimationEnabled = true;
	

	public void	ResetControl()
	{
		foreach(CinematicControlData data in ControlData)
		{
			data.Complete = false;
		}
		// Puts the object into its pre-cinematic active state before any timed action runs.
		if(PreCinematicEnabled == false)
		{
			if(gameObject.active)
			{
				gameObject.SetActiveRecursively(false);
			}
			
		}
		else
		{
			if(!gameObject.active)
			{
				gameObject.SetActiveRecursively(true);
			}
		}
		if(animation && animation.clip != null)
		{
			// Rewinds the default clip to its start, then plays or stops it depending on
			// PreCinematicAnimationEnabled.
			animation[animation.clip.name].time = 0;
			if(PreCinematicAnimationEnabled == true)
			{
				animation.Play();	
			}
			else
			{
				animation.Stop();	
			}
		}
		
	}
	
	/// <summary>
	/// Lets a clip that was just rewound to time zero run for one fixed step, then stops it.
	/// </summary>
	IEnumerator StopAnimAfterFrame(string clipName)
	{
		yield return new WaitForFixedUpdate();
		animation.Stop(clipName);	
	}
	
	public void	TransitionUpdate(string timelineName, float delay)
	{
		foreach(CinematicControlData data in ControlData)
		{
			if(timelineName != data.TimelineName) continue;
			
			// delay is the timeline's elapsed time. For example, with ControlDelay 2.0, a frame at
			// 1.9 does nothing, and a frame at 2.05 runs the action once and marks it Complete.
			if(delay >= data.ControlDelay && data.Complete == false)
			{
				data.Complete = true;
				switch(data.ControlType)
				{
					case CinematicControlType.AnimationPlay:
						if(animation)
						{
							// An empty DataString means the default clip; otherwise it names the
							// clip.
							if(data.DataString != string.Empty)
							{
								animation.Play(data.DataString);
							}
							else
							{
								animation.Play();
							}
						}
						break;
					case CinematicControlType.AnimationStop:
						if(animation)
						{
							animation.Stop();
						}
						break;
					case CinematicControlType.AnimationReset:
						if(animation)
						{
							if(data.DataString != string.Empty)
							{
								animation.Play(data.DataString);
								animation[data.DataString].time = 0;
								StartCoroutine(StopAnimAfterFrame(data.DataString));
							}
							else if(animation.clip)
							{
								animation.Play(animation.clip.name);
								animation[animation.clip.name].time = 0;
								StartCoroutine(StopAnimAfterFrame(animation.clip.name));
							}
						}
						break;
					case CinematicControlType.ObjectEnable:
						// Enabling restarts every child particle emitter with its particles
						// cleared, then sends ResetCinematicControl to scripts on this object if
						// any handle it.
						gameObject.SetActiveRecursively(true);
						ParticleEmitter[] emitterArray = GetComponentsInChildren<ParticleEmitter>();
						foreach(ParticleEmitter emitter in emitterArray)
						{
							emitter.emit = true;
							emitter.ClearParticles();
						}
						gameObject.SendMessage("ResetCinematicControl", SendMessageOptions.DontRequireReceiver);
						break;
					case CinematicControlType.ObjectDisable:
						gameObject.SetActiveRecursively(false);
						break;
					case CinematicControlType.ScriptCall:
						// DataString is the name of the method to call on this object's scripts.
						gameObject.SendMessage(data.DataString, SendMessageOptions.DontRequireReceiver);
						break;
					case CinematicControlType.PlaySoundCue:
						AudioSourceCueManager.Singleton.GetCue(data.DataString, gameObject);
						break;
					case CinematicControlType.MaterialReset:
						gameObject.SendMessage("MaterialReset", SendMessageOptions.DontRequireReceiver);
						break;
				}
			}
		}
	}
}
