/*
 * Spawns a boss tile on demand and, once its health is zero or less, sends in Invader and turns
 * the boss and wildcard cells into InvisibleWildcard tiles. Nothing in UpdateBody runs until
 * SpawnBoss has been called. After that, UpdateBody starts BossExitCoroutine once, and three
 * seconds after the tiles are replaced the coroutine forces the invader to complete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class C0205B05_Script : BlockScript
{
	public string BossSpawnTileType;
	public int BossSpawnIndex;
	public string BossWildcardTileType;
	public int[] BossWildcardIndexes;
	
	public GameObject BossAttachObject;
	public InvadingObject Invader;
	
	public AnimationClip ExitAnimClip;
	public float ExitRotation;
	
	bool mSpawnComplete;
	bool mDeathStarted;
	bool mDeathComplete;
	Tile mBossTile;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
        mSpawnComplete = false;
        mDeathStarted = false;
        mDeathComplete = false;
        mBossTile = null;
    }
    
    /// <summary>
    /// Places BossSpawnTileType at BossSpawnIndex and BossWildcardTileType at each wildcard index,
    /// and caches the boss tile for the health check in UpdateBody. A second call replaces and
    /// re-caches the tiles without resetting the death flags.
    /// </summary>
    public void SpawnBoss()
    {
    	mGameGrid.ReplaceTile(BossSpawnTileType, BossSpawnIndex, null, string.Empty, string.Empty);
    	mBossTile = mGameGrid.GetTileAtIndex(BossSpawnIndex);
    	
    	foreach(int i in BossWildcardIndexes)
		{
			mGameGrid.ReplaceTile(BossWildcardTileType, i, null, string.Empty, string.Empty);
		}
		
		mSpawnComplete = true;
    }
    
    IEnumerator BossExitCoroutine()
    {
    	yield return new WaitForSeconds(0.2f);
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

		// ForceInvaderComplete is called three seconds after the invader is started, whatever its
		// progress.
		yield return new WaitForSeconds(3.0f);
		Debug.Log("Forcing complets");
		Invader.ForceInvaderComplete();
    }
    
    protected override void UpdateBody()
    {
    	base.UpdateBody();
    	
    	if(mSpawnComplete == false)
    	{
    		return;
    	}
    	
    	if(mBossTile.CurrentHealth > 0.0f)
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
