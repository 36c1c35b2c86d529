/*
 * Runs a scripted cure-and-reinfect sequence on the tile at GridIndex by chaining tile event
 * callbacks. When the zombie's CureSniper_DeathEvent fires, the cell becomes a CivTile that plays
 * SniperCureGetUp and then SniperCureInfected. After ZombieInfectDelay, a SuperZombieTile is
 * placed on top and plays SniperCureRise while it is scaled up. When that event completes,
 * AchievementId is unlocked and an event victory is reported, after CompleteDelay if one is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("LevelScript/Sniper Cure")]
public class SniperCureScript : BlockScript
{
	public int GridIndex;
	public float ZombieInfectDelay;
	public Vector3 ZombieScaleStart;
	public Vector3 ZombieScaleEnd;
	public float ZombieScaleDelay;
	
	bool mScriptSequenceComplete;
	public GameObject[] EnableAfterTransitionObjects;
	public float CompleteDelay;
	public string AchievementId;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		Tile t = mGameGrid.GetTileAtIndex(GridIndex);
		Debug.Log("TileType = " + t.TileType);
		TileEvent ev = t.GetEventByName("CureSniper_DeathEvent");
		ev.Callback = ZombieDestroyed;
		mScriptSequenceComplete = false;
		foreach(GameObject obj in EnableAfterTransitionObjects)
		{
			obj.SetActiveRecursively(false);
		}
    }
	
	void ZombieDestroyed()
	{
		// Each step clears its own callback before moving on, so the same event cannot start the
		// sequence a second time.
		TileEvent ev = mGameGrid.GetTileAtIndex(GridIndex).GetEventByName("CureSniper_DeathEvent");
		ev.Callback = null;
		mGameGrid.ReplaceTile("CivTile", GridIndex, null, string.Empty, string.Empty);
		
		Tile t = mGameGrid.GetTileAtIndex(GridIndex);
		TileEvent sniperCureEv = t.GetEventByName("SniperCureGetUp");
		sniperCureEv.DoEvent();
		sniperCureEv.Callback = EnterAnimationComplete;
	}
	
	void EnterAnimationComplete()
	{
		StartCoroutine(EnterAnimationCompleteCoroutine());
	}
	
	IEnumerator EnterAnimationCompleteCoroutine()
	{
		// Waiting for the end of the frame lets the rest run after the GetUp callback that started
		// this coroutine has returned.
		yield return new WaitForEndOfFrame();
		
		Tile t = mGameGrid.GetTileAtIndex(GridIndex);
		TileEvent oldEv = t.GetEventByName("SniperCureGetUp");
		oldEv.Callback = null;
		
		TileEvent ev = t.GetEventByName("SniperCureInfected");
		ev.Callback = InfectedAnimationComplete;
		ev.DoEvent();
		yield return new WaitForSeconds(ZombieInfectDelay);
		
		Tile zTile = TileManager.Singleton.GetTile("SuperZombieTile", mGameGrid);
		zTile.gameObject.transform.position = t.gameObject.transform.position;
		TileEvent zEv = zTile.GetEventByName("SniperCureRise");
		zEv.Callback = ZombieInfectComplete;
		zEv.DoEvent();
		
		if(ZombieScaleDelay > 0.0f)
		{
			yield return new WaitForSeconds(ZombieScaleDelay);
		}
		
		Animation anim = zTile.GetComponentInChildren<Animation>();
		string clipName = zEv.EventAnimations[0].name;
		float clipLength = anim[clipName].length;
		while(mScriptSequenceComplete == false)
		{
			// Progress over the part of the clip after ZombieScaleDelay: with a clip length of 2,
			// a delay of 0.5 and a clip time of 1.25, percent is 0.75 / 1.5 = 0.5. Vector3.Lerp
			// clamps it to 0..1, so earlier times give ZombieScaleStart.
			float percent = (anim[clipName].time - ZombieScaleDelay) / (clipLength - ZombieScaleDelay);
			anim.gameObject.transform.localScale = Vector3.Lerp(ZombieScaleStart, ZombieScaleEnd, percent);
			yield return new WaitForSeconds(0.05f);
		}
	}
	
	void InfectedAnimationComplete()
	{
	}
	
	void ZombieInfectComplete()
	{
		mScriptSequenceComplete = true;
		foreach(GameObject obj in EnableAfterTransitionObjects)
		{
			obj.SetActiveRecursively(true);
		}
		
		AnimationManager.Singleton.PauseAll(mGameGrid);
		
		AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
		
		// A CompleteDelay of zero or less reports victory at once; otherwise
		// BlockCompleteCoroutine waits that many seconds first.
		if(CompleteDelay <= 0.0f)
		{
			VictoryDefeatStatus.Singleton.ReportEventVictory();
		}
		else
		{
			StartCoroutine(BlockCompleteCoroutine());
		}
	}
	
	IEnumerator BlockCompleteCoroutine()
	{
		yield return new WaitForSeconds(CompleteDelay);
		
		VictoryDefeatStatus.Singleton.ReportEventVictory();
	}
	
    protected override void BlockStopBody()
    {
        base.BlockStopBody();
    }
}
