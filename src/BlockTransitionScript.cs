/*
 * StartBody hides every transition, after-transition and delay object. BlockStartBody then shows
 * TransitionObjects and resets the delay objects. While the camera dolly moves, UpdateBody counts
 * down each delay object and enables it when its delay reaches zero. On the first still frame it
 * hides TransitionObjects, shows the after-transition objects and plays their animations, and
 * fires the configured tile events.
 */
using UnityEngine;

[System.Serializable]
public class TileEventStart
{
	/// <summary>
	/// Names a tile event to fire on the tile at GridIndex once the camera stops.
	/// </summary>
	public int GridIndex;
	public string EventName;
}

[AddComponentMenu("LevelScript/Block Transition Script")]
public class BlockTransitionScript : BlockScript {

	// Blocks to transition
	public GameObject[] TransitionObjects;
	public GameObject[] EnableAfterTransitionObjects;

	// stuff in here should also be included in the regular transition object lists as well, this lets us transition things independently
	public TransitionDelayObject[] TransitionDelayObjects;

	public TileEventStart[] OnCameraCompleteTileEvents;

	/// <summary>
	/// Set once the post-camera step has run, so that step happens only once per block start.
	/// </summary>
	bool mDisableComplete;

	#region Inherited Methods
	
	protected override void StartBody ()
	{

		base.StartBody ();
		
		// disable
		foreach (GameObject go in TransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (false);
		}
		
		foreach (GameObject go in EnableAfterTransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (false);
		}

		// Delay objects start hidden with their full delay, so the countdown in UpdateBody begins
		// fresh.
		foreach (TransitionDelayObject go in TransitionDelayObjects)
		{
			if (go == null) continue;
			// ensure delay is happy
			go.RemainingDelay = go.EnableDelay;
			
			if (go.EnableObject != null)
				go.EnableObject.SetActiveRecursively (false);
			
			go.ObjectEnabled = false;
		}
		
	}
	
	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();

		// The block starts just before its camera move does.
		mDisableComplete = false;

		// enable
		foreach (GameObject go in TransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (true);
		}
		
		foreach (GameObject go in EnableAfterTransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (false);
		}
		
		foreach (TransitionDelayObject go in TransitionDelayObjects)
		{
			if (go == null) continue;
			// ensure delay is happy
			go.RemainingDelay = go.EnableDelay;
			
			if (go.EnableObject != null)
				go.EnableObject.SetActiveRecursively (false);
			
			go.ObjectEnabled = false;
		}

		
	}
	
	protected override void UpdateBody ()
	{
		base.UpdateBody ();
		
		// go through the delay objects and remove time
		if (CameraDolly.Singleton.Moving)
		{		
			foreach (TransitionDelayObject go in TransitionDelayObjects)
			{
				if (go == null) continue;
				if (go.ObjectEnabled)
					continue;
				
				// Delays only count down while the camera is moving. An object whose EnableDelay
				// outlasts the camera move stays hidden until a later move.
				go.RemainingDelay -= Time.deltaTime;
				
				if (go.RemainingDelay > 0f)
					continue;
				
				go.ObjectEnabled = true;
				
				// enable
				if (go.EnableObject != null)
				{
					go.EnableObject.SetActiveRecursively (true);
				}
			}
		}

		if (mDisableComplete)
			return;

		// If the camera is not moving on the first update after the block starts, the transition
		// finishes at once.
		if (CameraDolly.Singleton.Moving)
			return;

		mDisableComplete = true;

		// disable reg transition objects
		foreach (GameObject go in TransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (false);
		}

		// enable post transition
		foreach (GameObject go in EnableAfterTransitionObjects)
		{
			if (go == null) continue;
			go.SetActiveRecursively (true);

			if (go.animation != null)
				go.animation.Play ();

			Animation[] kids = go.GetComponentsInChildren<Animation> ();
			foreach (Animation child in kids)
			{
				child.Play ();
			}
		}

		foreach (TileEventStart tes in OnCameraCompleteTileEvents)
		{
			if (tes == null)
				continue;

			// Out-of-range indexes and empty tiles are skipped rather than indexed.
			if (tes.GridIndex < 0 || tes.GridIndex >= mGameGrid.GridCount || mGameGrid.GridTiles[tes.GridIndex] == null)
				continue;

			TileEvent te = mGameGrid.GridTiles[tes.GridIndex].GetEventByName (tes.EventName);

			if (te != null)
			{
				te.DoEvent ();
			}
		}
	}

	#endregion
}
