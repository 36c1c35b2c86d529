/*
 * Turns a captured ring of grid cells into an automatic sniper. UpdateBody polls the capture state
 * and keeps each CaptureLinkObject's visuals in step with its own cell. When every cell in
 * CaptureIndexes is captured, it swaps the linked objects, arms LinkedSniperBlocks and starts
 * CaptureCompleteCoroutine. The coroutine keeps shooting a random zombie tile with the Sniper00
 * item, never the same grid tile twice, until BlockStopBody clears mSnipersActive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CaptureLinkObject
{
	public int SurroundIndex;
	public string SurroundType;
	public bool EnableState;
	public GameObject[] LinkedDisableObjects;
	public GameObject[] LinkedEnableObjects;
	public AudioClip EnableClip;
	public string[] EnableCues;
	
	/// <summary>
	/// Switches to the captured layout: it hides LinkedDisableObjects, shows LinkedEnableObjects
	/// and plays their AudioSource, then requests each cue on the current block. Because of
	/// EnableState, repeat calls do nothing until LinkDisabled runs.
	/// </summary>
	public void LinkEnabled()
	{
		if(EnableState)
		{
			return;
		}
		
		foreach(GameObject obj in LinkedDisableObjects)
		{
			obj.SetActiveRecursively(false);
		}
		
		foreach(GameObject obj in LinkedEnableObjects)
		{
			obj.SetActiveRecursively(true);
			
			if(obj.audio != null)
			{
				obj.audio.Play();
			}
		}
		
		foreach(string cue in EnableCues)
		{
			AudioSourceCueManager.Singleton.GetCue(cue, GridManager.Singleton.CurrentBlock.gameObject);
		}
		
		EnableState = true;
	}
	
	/// <summary>
	/// Reverses the object toggles of LinkEnabled; it does not stop the sounds or cues started
	/// there.
	/// </summary>
	public void LinkDisabled()
	{
		if(EnableState == false)
		{
			return;
		}
		
		foreach(GameObject obj in LinkedDisableObjects)
		{
			obj.SetActiveRecursively(true);
		}
		
		foreach(GameObject obj in LinkedEnableObjects)
		{
			obj.SetActiveRecursively(false);
		}
		
		EnableState = false;
	}
	
	/// <summary>
	/// Setting EnableState first gets past the guard in LinkDisabled, so the uncaptured layout is
	/// applied whatever the previous state.
	/// </summary>
	public void ForceDisable()
	{
		EnableState = true;
		LinkDisabled();
	}
}

[AddComponentMenu("LevelScript/Sniper Block")]
public class SniperBlockScript : BlockScript
{
	public int[] CaptureIndexes;
	public CaptureLinkObject[] CaptureLinkObjects;
	public float InitialFireDelay = 0.25f;
	public float PerShotDelayMin = 0.1f;
	public float PerShotDelayMax = 0.2f;
	public bool StartEnabled = true;
	public GameObject[] DisableWithCaptureObjects;
	public GameObject[] EnableWithCapbureObjects;
	public SniperBlockScript[] LinkedSniperBlocks;
	
	bool mSniperFired;
	float mLastFireTime;
	List<Tile> mAttackedTiles;
	bool mSnipersActive;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		mSniperFired = false;
		mLastFireTime = 0.0f;
		mAttackedTiles = new List<Tile>(16);
		
		foreach(GameObject obj in EnableWithCapbureObjects)
		{
			obj.SetActiveRecursively(false);
		}
		
		foreach(GameObject obj in DisableWithCaptureObjects)
		{
			obj.SetActiveRecursively(true);
		}
		
		foreach(CaptureLinkObject link in CaptureLinkObjects)
		{
			link.ForceDisable();
		}
		
		// When a sniper block fires, it sets StartEnabled on its LinkedSniperBlocks, and that
		// value is applied here at their next block start.
		enabled = StartEnabled;
    }
    
    protected override void BlockStopBody()
    {
        base.BlockStopBody();
        mSnipersActive = false;
    }
    
    protected override void UpdateBody()
    {
		if(!mBlockActive)
		{
			return;
		}
    	
		if(CameraDolly.Singleton.Moving)
		{
			return;
		}
		
		if(mSniperFired)
		{
			return;
		}
		
        if(GridManager.Singleton.TileMoving)
        {
            return;
        }
		
		// Polls at most once per 0.05 seconds of level time. Since mLastFireTime starts at 0, the
		// first check happens 0.05 seconds into the level.
		if(mLastFireTime + 0.05f > Time.timeSinceLevelLoad)
		{
			return;
		}
		
		mLastFireTime = Time.timeSinceLevelLoad;
		
		bool surround = true;
		foreach(int i in CaptureIndexes)
		{
			bool cap = GridManager.Singleton.CurrentGrid.IsTileCaptured(i);
			if(cap == false)
			{
				surround = false;
			}
			
			// Each link is matched to the cell being checked by SurroundIndex, so it follows that
			// cell's captures and losses until the sniper fires.
			foreach(CaptureLinkObject link in CaptureLinkObjects)
			{
				if(link.SurroundIndex != i)
				{
					continue;
				}
				
				if(cap)
				{
					link.LinkEnabled();
				}
				else
				{
					link.LinkDisabled();
				}
			}
		}
		
		if(surround && !mSniperFired)
		{
			mSniperFired = true;
			foreach(GameObject obj in DisableWithCaptureObjects)
			{
				obj.SetActiveRecursively(false);
			}
			
			foreach(GameObject obj in EnableWithCapbureObjects)
			{
				obj.SetActiveRecursively(true);
			}
			
			foreach(SniperBlockScript script in LinkedSniperBlocks)
			{
				script.StartEnabled = true;
			}
			
			StartCoroutine(CaptureCompleteCoroutine());
		}
    }
	
	IEnumerator CaptureCompleteCoroutine()
	{
		// Set before the delay, so a stop during it (which clears the flag) holds.
		mSnipersActive = true;
		yield return new WaitForSeconds(InitialFireDelay);
		
		List<int> indexes = new List<int>(16);
		List<string> tileTypes = new List<string>(4);
		tileTypes.Add("ZombieTile");
		tileTypes.Add("ExplodaZombieTile");
		tileTypes.Add("SuperZombieTile");
		tileTypes.Add("WizardZombieTile");
		
		GridManager.Singleton.CurrentGrid.FindTiles(ref indexes, tileTypes);
		while(mSnipersActive)
		{
			// Walks the list backwards so RemoveAt does not shift entries still to be checked. It
			// drops empty cells, dead tiles, non-zombies and tiles already shot.
			for(int i = indexes.Count - 1; i >= 0 ; --i)
			{
				Tile t = GridManager.Singleton.CurrentGrid.GetTileAtIndex(indexes[i]);
				if(t == null)
				{
					indexes.RemoveAt(i);
				}
				else if(t.GetCurrentHealth() <= 0)
				{
					indexes.RemoveAt(i);
				}
				else if(t.Blueprint.IsZombie == false)
				{
					indexes.RemoveAt(i);
				}
				else if(mAttackedTiles.Contains(mGameGrid.GridTiles[indexes[i]]))
				{
					indexes.RemoveAt(i);
				}
			}
			
			if(indexes.Count == 0)
			{
				mSniperFired = true;
				GridManager.Singleton.CurrentGrid.FindTiles(ref indexes, tileTypes);
				yield return new WaitForSeconds(Random.Range(PerShotDelayMin, PerShotDelayMax));
			}
			else
			{
				// With ints, Random.Range excludes the upper bound, so any entry can be picked and
				// none past the end.
				int index = indexes[Random.Range(0, indexes.Count)];
				Item sniper = ItemManager.Singleton.GetItem(BlueprintManager.Singleton.GetItemBlueprint("Sniper00"));
				List<int> sniperIndex = new List<int>(1);
				sniperIndex.Add(index);
				sniper.UseItem(null, sniperIndex, false);
				indexes.Remove(index);
				// Recorded as the GridTiles entry at that index, which the pruning above compares
				// against to skip tiles already shot.
				mAttackedTiles.Add(mGameGrid.GridTiles[index]);
				GridManager.Singleton.CurrentGrid.FindTiles(ref indexes, tileTypes);
				
				yield return new WaitForSeconds(Random.Range(PerShotDelayMin, PerShotDelayMax));
			}
		}
	}
}
