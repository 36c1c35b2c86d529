/*
 * Serializable record pairing an achievement id with its matching OpenFeint id string.
 */
using System;

[Serializable]
public class OpenFeintAchievementData 
{		
	public string 			AchievementId;
	public string			OpenFeintId;
	
	public OpenFeintAchievementData()
	{ }
}
