/*
 * Serializable settings for one tile type: how it matches, scores and moves, its health, whether
 * it starts locked, and what happens when it is surrounded, including the damage dealt and an
 * event with its string. The defaults give 100 health, 100 surround damage and no points.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class TileBlueprint
{
    public string MatchType = string.Empty;
    public int NumBuildAtLoad = 0;
    public bool AnimateOnlyIfVisible = true;
    public bool PlayerCanMove = true;
    public bool IsZombie = false;
    public int Points = 0;
    public int NonSingleKillPoints = 0;
    public bool RewardOnSurround = false;
    public bool MatchWildCard = false;
    public bool SpawnAtGridSpot = false;
    public string InvalidCursor = string.Empty;
    public bool TileStartsLocked = false;

    public float MaximumHealth = 100.0f;
    public float StartingHealth = 100.0f;

    public bool DamageWhenSurrounded;

    public float SurroundDamage = 100.0f;
    public string SurroundDamageType = "SurvivorSurround";
    public SurroundEventEnum EventWhenSurrounded;
    public string SurroundEventString;

    public List<string> DamageImmunities;
    public bool CanBeDamaged = false;
    public bool CanBeReplaced;
}
