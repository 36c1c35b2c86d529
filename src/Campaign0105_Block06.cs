/*
 * Unlocks AchievementId when the block completes, after the base handling; UnlockAchievement is
 * also public.
 */
using UnityEngine;

public class Campaign0105_Block06 : BlockScript
{
	public string AchievementId;
	
	public void UnlockAchievement()
	{
		AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
	}
	
	public override void BlockComplete()
	{
		base.BlockComplete();
		UnlockAchievement();
	}
}
