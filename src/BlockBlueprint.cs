/*
 * Serializable data describing one grid block: its size and placement, win and loss rules, tile
 * spawn weights, starting and fixed tiles, and infectors that act from off the grid. The copy
 * constructor lets a new block start from an earlier block's rules and tile mix, while giving it
 * its own lists, a cleared global identity and an empty fixed-tile layout.
 */
using UnityEngine; 
using System;
using System.Collections.Generic;

[Serializable]
public class StartingItem
{
    public string ItemType;
    public int StartingQuantity;
}

[Serializable]
public class TileWeight
{
    public string TileType;
    public float Weight;
}

[Serializable]
public class StartingTile
{
    public string TileType;
    public int Count;
}

[Serializable]
public class InitialTilePosition
{
    public string TileType;
    public int Row;
    public int Column;
}

[Serializable]
public class GridActionData
{
    public string GridActionObject;
    public int StartMoves;
}

[Serializable]
public class OffmapInfectorData
{
    public string DamageType = "Zombie";
    public string TileReplaceType = "ZombieTile";
    public string OffmapInfectorName;
    public string TileType;
    public int Index;
    public Vector3 Offset;
    public Vector3 Rotation;
    public float MinTime;
    public float MaxTime;
    public int MinMoves;
    public int MaxMoves;
    public int RespawnMoves;
    public float RespawnTime;
    public float OverrideSpeed;
    public float OverrideTime;
    public AnimationClip IdleClip;
    public AnimationClip IdleToMoveClip;
    public AnimationClip BlockedIdle;
    public AnimationClip MoveClip;
    public AnimationClip AttackSuccessClip;
    public int AttackSuccessFrame;
    public AnimationClip AttackBlockedClip;
}

[Serializable]
public class BlockBlueprint
{
    /// <summary>
    /// The field initialisers set the defaults an empty blueprint starts with: an 8 by 8 grid
    /// placed at (-8, -2), a loss percent of 0.6 and a MaxInfectors of -1.
    /// </summary>
    public bool RegisterGlobalBlock = false;
    public string GlobalBlockName = string.Empty;
    public string LevelDesignNote = string.Empty;
    public int NumRows = 8;
    public int NumColumns = 8;
    public int GridPositionX = -8;
    public int GridPositionY = -2;
    public float LossPercent = 0.6f;
    public DefeatConditionEnum DefeatCondition;
    public VictoryConditionEnum VictoryCondition;
    public BlockCursorType CursorType;
    public List<int> VictoryIndexes;
    public List<string> VictoryTiles;
    public List<string> CaptureTileTypes;
    public List<string> DefendTileTypes;
    public string[] EnemyTileTypes;
    public int MaxInfectors = -1;
    public List<TileWeight> TileWeights = new List<TileWeight>();
    public List<StartingTile> StartingTiles = new List<StartingTile>();
    public List<InitialTilePosition> InitialTiles = new List<InitialTilePosition>();
    public List<OffmapInfectorData> OffmapInfectors = new List<OffmapInfectorData>();

    public BlockBlueprint() { }

    /// <summary>
    /// Copies loss percent, defeat and victory conditions and cursor type from prev, while clearing
    /// the global-block name and flag and setting MaxInfectors back to -1. Grid size and position
    /// are not copied, so they keep their defaults, and VictoryIndexes, VictoryTiles and
    /// EnemyTileTypes stay null. prev and its TileWeights, StartingTiles, DefendTileTypes and
    /// CaptureTileTypes must be non-null, because each one is enumerated.
    /// </summary>
    public BlockBlueprint(BlockBlueprint prev)
    {
        GlobalBlockName = string.Empty;
        RegisterGlobalBlock = false;
        LossPercent = prev.LossPercent;
        DefeatCondition = prev.DefeatCondition;
        VictoryCondition = prev.VictoryCondition;
        CursorType = prev.CursorType;
        MaxInfectors = -1;

        // Each entry is rebuilt as a new object, so later edits to this blueprint's weights or
        // starting tiles never reach prev.
        TileWeights = new List<TileWeight>();
        foreach (TileWeight weight in prev.TileWeights)
        {
            TileWeight newWeight = new TileWeight();
            newWeight.TileType = weight.TileType;
            newWeight.Weight = weight.Weight;
            TileWeights.Add(newWeight);
        }

        StartingTiles = new List<StartingTile>();
        foreach (StartingTile tile in prev.StartingTiles)
        {
            StartingTile newTile = new StartingTile();
            newTile.Count = tile.Count;
            newTile.TileType = tile.TileType;
            StartingTiles.Add(newTile);
        }

        // Fixed tile positions are not carried over, so the new block starts with none;
        // OffmapInfectors keeps its empty initial list.
        InitialTiles = new List<InitialTilePosition>();

        // These are new lists holding the same strings, so adding or removing types here leaves
        // prev's lists unchanged.
        DefendTileTypes = new List<string>();
        foreach(string tile in prev.DefendTileTypes)
        {
            DefendTileTypes.Add(tile);
        }

        CaptureTileTypes = new List<string>();
        foreach(string tile in prev.CaptureTileTypes)
        {
            CaptureTileTypes.Add(tile);
        }
    }
}
