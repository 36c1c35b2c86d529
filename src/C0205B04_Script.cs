/*
 * Watches the tile at BossSpawnIndex and, once its health falls to zero or below, sends in Invader
 * and turns the boss cell and every BossWildcardIndexes cell into InvisibleWildcard tiles.
 * UpdateBody finds the tile and starts BossExitCoroutine once. The coroutine raises the grid's
 * DropFreezes, and UpdateBody lowers it again once Invader.EnterComplete, so the two steps form a
 * pair.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C0205B04_Script : BlockScript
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
    	// Polls every 0.1 seconds until the boss tile has no ActiveEvent, so the tiles are not
    	// replaced while an event is still playing on it.
    	yield return new WaitForSeconds(0.2f);
    	while(mBossTile.ActiveEvent != null)
		{
			yield return new WaitForSeconds(0.1f);
		}
    	
    	Invader.gameObject.SetActiveRecursively(true);
    	Invader.Activated = true;
    	Invader.ForcePlay();
    	
		mGameGrid.DropFreezes++;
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
    		// The tile is re-read every update until one is found. After that the reference stays
    		// fixed, so the later InvisibleWildcard replacement does not change which tile is
    		// watched.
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
    		mGameGrid.DropFreezes--;
    	}
    }
}
