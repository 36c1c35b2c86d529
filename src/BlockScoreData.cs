/*
 * Plain serializable records, each pairing a par value with a bonus multiplier and bonus points.
 */
using UnityEngine;

[System.Serializable]
public class TimeBonusData
{
	public float ParTime = 0f;
	public float BonusMult = 0f;
	public float BonusPoints = 0f;
}

[System.Serializable]
public class SurvivorBonusData
{
	public int SurvivorLostPar = 0;
	public float BonusMult = 0f;
	public float BonusPoints = 0f;
}
