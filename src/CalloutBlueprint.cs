/*
 * Inspector component holding a callout's type, effect name and duration, cue and sort order, plus
 * kill goals that each pair a tile type with a minimum and maximum kill count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CalloutTask
{
    public string DestroyTile;
    public int MinKilled;
    public int MaxKilled;
}

[AddComponentMenu("Blueprint/Callout Blueprint")]
public class CalloutBlueprint : MonoBehaviour
{
    public string CalloutType = string.Empty;
    public string EffectName = string.Empty;
    public float EffectDuration = 0.0f;
    public List<CalloutTask> KillGoals = new List<CalloutTask>();
    public string CalloutCue;
    public int SortLevel = 0;
}
