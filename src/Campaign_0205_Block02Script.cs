/*
 * Tracks the tile at BossSpawnIndex. When its health is zero or below, BossExitCoroutine is
 * started once: it activates and force-plays Invader, then replaces the boss cell and each
 * BossWildcardIndexes cell with InvisibleWildcard. mDeathComplete is set once Invader reports
 * EnterComplete. BlockStartBody clears all state for each new block start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Campaign_0205_Block02Script : BlockScript
{
	public int BossSpawnIndex;
	public int[] BossWildcardIndexes;
	
	public GameObject BossAttachObject;
	public InvadingObject Invader;
	
	public AnimationClip ExitAnimClip;
	public float ExitRotation;
	
	bool mBossFound;
	bool mDeathStarted;
	bool mDeathComplete;
	Tile mBossTile;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
        mBossFound = false;
        mDeathStarted = false;
        mDeathComplete = false;
        mBossTile = null;
    }
    
    IEnumerator BossExitCoroutine()
    {
    	yield return new WaitForSeconds(0.2f);
    	// The replacement waits until no event is active on the boss tile, checked every 0.1
    	// seconds.
    	while(mBossTile.ActiveEvent != null)
		{
			yield return new WaitForSeconds(0.1f);
		}
    	
    	Invader.gameObject.SetActiveRecursively(true);
    	Invader.Activated = true;
    	Invader.ForcePlay();
    	
    	// The block's own grid, even when another block is current once the wait is over.
		mGameGrid.ReplaceTile("InvisibleWildcard", BossSpawnIndex, null, string.Empty, string.Empty);
		
		foreach(int i in BossWildcardIndexes)
		{
			mGameGrid.ReplaceTile("InvisibleWildcard", i, null, string.Empty, string.Empty);
		}
    }
    
    protected override void UpdateBody()
    {
    	base.UpdateBody();
    	
    	if(mBossFound == false)
    	{
    		// Looked up every update only until a tile is found, so the reference keeps pointing
    		// at the original boss tile after its cell is replaced.
    		mBossTile = mGameGrid.GetTileAtIndex(BossSpawnIndex);
    	}
    	
    	if(mBossFound == false && mBossTile != null)
    	{
    		mBossFound = true;
    	}
    	
    	// Nothing happens until a tile is found at BossSpawnIndex.
    	if(mBossTile == null || mBossTile.CurrentHealth > 0.0f)
    	{
    		return;
    	}
    	
    	if(mDeathStarted == false)
    	{
    		StartCoroutine(BossExitCoroutine());
    		mDeathStarted = true;
    	}
    	
    	if(mDeathComplete == false && Invader.EnterComplete)
    	{
    		mDeathComplete = true;
    	}
    }
}
