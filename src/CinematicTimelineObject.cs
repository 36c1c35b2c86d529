/*
 * Runs a per-frame clock that drives each listed CinematicControl under this object's name, and
 * shuts itself off once the clock reaches the largest matching delay. BeginTimeline resets the
 * controls, finds that maximum, fires zero-delay entries, and registers with the manager.
 */
using UnityEngine;

[AddComponentMenu("Cinematic/Timeline Object")]
public class CinematicTimelineObject: MonoBehaviour 
{
	public CinematicControl[] Controls;
	
	private float mCurrentTime = 0;
	private float mMaximumTime = -1.0f;
	
	void Awake()
	{
		// Starts disabled so Update does not tick until BeginTimeline runs.
		enabled = false;
	}
	
	public void StopTimeline()
	{
		enabled = false;
		mCurrentTime = mMaximumTime + 1;
	}
	
	public void BeginTimeline()
	{
		// Starting at -1 means that with no matching entries, the first Update ends the timeline.
		// With delays 0, 1.5 and 3, the maximum becomes 3.
		mMaximumTime = -1.0f;
		mCurrentTime = 0.0f;
		enabled = true;
		
		CinematicManager.Singleton.AddActiveTimeline(this);
		foreach(CinematicControl control in Controls)
		{
			if(control == null) continue;
			
			control.ResetControl();
			foreach(CinematicControlData data in control.ControlData)
			{
				if(data.TimelineName != name) continue;
				
				if(data.ControlDelay > mMaximumTime)
				{
					mMaximumTime = data.ControlDelay;
				}
			}
			control.TransitionUpdate(name, 0.0f);
		}
	}
	
	
	void Update() 
	{
		mCurrentTime += Time.deltaTime;
		foreach(CinematicControl control in Controls)
		{
			if(control == null) continue;
			
			control.TransitionUpdate(name, mCurrentTime);
		}
		
		if(mCurrentTime >= mMaximumTime)
		{
			enabled = false;
			CinematicManager.Singleton.RemoveActiveTimeline(this);
		}
			
	}
}
