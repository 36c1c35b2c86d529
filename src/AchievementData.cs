/*
 * Serializable record holding one achievement's ids, name, description, type and required amount.
 */
using UnityEngine;

[System.Serializable]
public class AchievementData
{
	public string AchievementId;
	public string OpenFeintId;
	public string AchievementName;
	public string AchievementDesc;
	public AchievementType AchievementType;
	public float AchievementRequiredAmount;
}
