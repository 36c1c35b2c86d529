/*
 * Keeps a found-or-created singleton that tracks running timelines so they can all be halted at
 * once. Timelines register in BeginTimeline and unregister when they reach their end.
 * StopActiveTimelines calls StopTimeline on each registered one. Removing a timeline nulls its
 * slot for reuse; the array starts with 8 slots and grows by one only when every slot is taken.
 */
using UnityEngine;

public class CinematicManager: MonoBehaviour 
{
	private static CinematicManager	mInstance = null;
	
	public static CinematicManager Singleton
	{
		get
		{
			// If it has not been found, look for other instances
			if (!mInstance)
			{
				// The scene is searched first; a new container object is created only if no
				// instance exists.
				mInstance = FindObjectOfType(typeof (CinematicManager)) as CinematicManager;
			
				// If it has still not been found, create one
              if (!mInstance)
		 		{
		 			GameObject container = new GameObject();
		  			container.name = "CinematicManagerContainer";
		  			mInstance = container.AddComponent(typeof(CinematicManager)) as CinematicManager;
		 		}
			}
				
			// Return the instance
			return mInstance;
		}
	}

	CinematicTimelineObject[] mActiveTimelines;
	
	
	public void AddActiveTimeline(CinematicTimelineObject timeline)
	{
		if(mActiveTimelines == null)
		{
			mActiveTimelines = new CinematicTimelineObject[8];
		}
		
		for(int i = 0; i < mActiveTimelines.Length; i++)
		{
			if(mActiveTimelines[i] == null)
			{
				mActiveTimelines[i] = timeline;
				return;
			}
		}
		
		// no free slots!
		System.Array.Resize<CinematicTimelineObject>(ref mActiveTimelines, mActiveTimelines.Length + 1);
		// The slot added by the resize is the last one.
		mActiveTimelines[mActiveTimelines.Length-1] = timeline;
	}
	
	public void StopActiveTimelines()
	{
		if(mActiveTimelines == null)
			return;
		
		foreach(CinematicTimelineObject timeline in mActiveTimelines)
		{
			if(timeline == null) continue;
			
			timeline.StopTimeline();
		}
	}
	
	public void RemoveActiveTimeline(CinematicTimelineObject timeline)
	{
		if(mActiveTimelines == null)
		{
			return;
		}
		
		for(int i = 0; i < mActiveTimelines.Length; i++)
		{
			// Only the first matching slot is cleared, so a timeline added twice keeps its second
			// entry.
			if(mActiveTimelines[i] == timeline)
			{
				mActiveTimelines[i] = null;
				return;
			}
		}
	}
}
