/*
 * Unlocks AchievementId three seconds after the first TileSurround that follows a block start.
 * Later surrounds are ignored until BlockStartBody clears mStarted again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Campaign0101_Block00 : BlockScript
{
	public string AchievementId;
	bool mStarted;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		
		mStarted = false;
    }
    
	public override void TileSurround(Tile t)
    {
        base.TileSurround(t);
		
		if(mStarted)
		{
			return;
		}
		
		mStarted = true;
		StartCoroutine(UnlockAchievement());
	}
	
	IEnumerator UnlockAchievement()
	{
		yield return new WaitForSeconds(3.0f);
		AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
	}
}
