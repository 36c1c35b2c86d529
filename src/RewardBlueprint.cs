/*
 * Holds a reward's spawn names and the conditions for earning it. TestReward draws one random
 * value per call and walks the condition sets in order. A set is tried only when the value is at
 * most its RewardPercent, and it passes when all its conditions hold. The first set that passes
 * returns true.
 */
#define USER_DEBUG
using System;
using UnityEngine;

[Serializable]
public class SpawnCondition
{
	public string	SurvivorSurroundType;
	
	public string	ZombieSurroundType;
	public int		ZombieSurroundCount;
	
	public string	ComboType;
	public int		ComboCount;
}

[Serializable]
public class SpawnConditionSet
{
	public SpawnCondition[]	Conditions;
	public float	RewardPercent;
}

[AddComponentMenu("GameObjects/Reward")]
public class RewardBlueprint : MonoBehaviour
{
	public string	RewardName;
	public string	InstantItemName;
	public string	TileSpawnName;
	
	public string	BlockObjectSpawnName;
	public string[]	BlockObjectsSpawn;
	
	public SpawnConditionSet[]	ConditionSets;
	
	public int RewardPriority;

	public bool TestReward(ScoreEvent ev)
	{
		// One draw is shared by all sets; for example, 0.3 skips a set with RewardPercent 0.2 but
		// tries one with 0.5.
		float randomValue = UnityEngine.Random.Range(0.0f, 1.0f);
		
		foreach(SpawnConditionSet set in ConditionSets)
		{
			if(randomValue > set.RewardPercent){continue;}
			
			bool valid = true;
			
			foreach(SpawnCondition condition in set.Conditions)
			{
				// A blank ZombieSurroundType compares the total surrounded; a named type compares
				// only that type's count.
				if(	condition.ZombieSurroundCount > 0 &&
					condition.ZombieSurroundType == string.Empty &&
					ev.TotalSurrounded < condition.ZombieSurroundCount)
				{
					valid = false;
					break;
				}
				
				if(	condition.ZombieSurroundCount > 0 &&
					condition.ZombieSurroundType != string.Empty &&
					ev.GetSurroundCount(condition.ZombieSurroundType) < condition.ZombieSurroundCount)
				{
					valid = false;
					break;
				}

				if(	condition.SurvivorSurroundType != string.Empty &&
					ev.GetSurrounderCount(condition.SurvivorSurroundType) <= 0)
				{
					valid = false;
					break;
				}

				// For "Cascade" and "Trap", a positive ComboCount only turns on the move-type
				// check; the count itself is compared only for "Combo".
				if(	condition.ComboCount > 0 &&
					condition.ComboType == "Combo" &&
					ev.GroupsSurrounded < condition.ComboCount)
				{
					valid = false;
					break;
				}
				
				if(	condition.ComboCount > 0 &&
					condition.ComboType == "Cascade" &&
					ev.MoveType != TileMoveType.MatchExplode)
				{
					valid = false;
					break;
				}

				if(	condition.ComboCount > 0 &&
					condition.ComboType == "Trap" &&
					ev.MoveType != TileMoveType.GridUpdate)
				{
					valid = false;
					break;
				}
			}
			
			// A set with no conditions passes as soon as its percent check passes.
			if(valid == true){return true;}
		}
		
		return false;
    }
}
