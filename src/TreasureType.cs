using UnityEngine;

/// <summary>
/// What a treasure chest gives.
/// </summary>
public enum TreasureType
{
    ItemReward,
    InstantItem,
    Empty,
    SpawnBlockObject
}
