using System;
using UnityEngine;

/// <summary>
/// One ground-pound stage of a boss: the GorillaGroundPoundEvent to run when health falls to
/// HealthLevel, the idle that follows, and the share of friendly tiles the pound infects.
/// </summary>
[Serializable]
public class GorillaGroundPoundEventData
{
	public string AttackName;
	public float HealthLevel;
	public AnimationClip NewIdleAnimation;
	// Fraction of the friendly tiles, e.g. 0.25 for a quarter.
	public float ReplacePercent;
	public string GroundPoundDamageType;
	public string GroundPoundReplaceType;
}
