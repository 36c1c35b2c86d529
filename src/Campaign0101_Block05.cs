/*
 * Sets the grid's defeat condition to StartDefeatCondition at block start. On every finished
 * invader it switches to UpdateDefeatCondition and requests the AchievementId unlock.
 */
using UnityEngine;

public class Campaign0101_Block05 : BlockScript
{
	public DefeatConditionEnum StartDefeatCondition;
	public DefeatConditionEnum UpdateDefeatCondition;
	public string AchievementId;

    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		mGameGrid.DefeatCondition = StartDefeatCondition;
    }
	
	public override void InvaderFinished(InvadingObject invader)
	{
		base.InvaderFinished(invader);
		mGameGrid.DefeatCondition = UpdateDefeatCondition;
		AchievementManager.Singleton.UnlockOnetimeAchievement(AchievementId);
	}
}
