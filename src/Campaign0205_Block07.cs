/*
 * Unlocks AchievementId once the base BlockComplete handling for this block has run.
 */
using UnityEngine;

public class Campaign0205_Block07 : BlockScript
{
	public string AchievementId;
	
    public override void BlockComplete()
    {
        base.BlockComplete();
        
        AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
    }
}
