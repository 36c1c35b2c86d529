/*
 * Offers a public method that unlocks AchievementId through AchievementManager.
 */
using UnityEngine;

public class Campaign0201_Block07 : BlockScript
{
	public string AchievementId;
	
	public void UnlockAchievement()
	{
		AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
	}
}
