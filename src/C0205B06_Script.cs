/*
 * Waits for a tile at BossSpawnIndex and, once its health falls to zero or below, starts
 * BossExitCoroutine a single time. The coroutine activates Invader and fills the boss cell and
 * every BossWildcardIndexes cell with InvisibleWildcard tiles. BlockStartBody resets all the
 * flags, so each block start watches afresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C0205B06_Script : BlockScript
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
    	// After a 0.2 second pause, waits in 0.1 second steps for the boss tile's ActiveEvent to
    	// clear before touching the grid.
    	while(mBossTile.ActiveEvent != null)
		{
			yield return new WaitForSeconds(0.1f);
		}
    	
    	Invader.gameObject.SetActiveRecursively(true);
    	Invader.Activated = true;
    	Invader.ForcePlay();
    	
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
    		// Once a tile is found this stops being re-read, so the InvisibleWildcard written to
    		// the same index later does not replace the watched tile.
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
