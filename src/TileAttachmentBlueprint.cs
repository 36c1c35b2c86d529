/*
 * Serializable settings for one kind of tile attachment: where its assets live, how many to
 * prebuild at load, whether it moves with its tile, its place and death cues, its lifetime with an
 * instant item, and its depth.
 */
using UnityEngine;
using System;

[Serializable]
public class TileAttachmentBlueprint
{
    public string TileAttachmentType;
    public string AssetDirectory = string.Empty;
    public int NumBuildAtLoad = 0;
    public bool MoveWithTile = false;
    public string PlaceCue;
    public string DeathCue;
    public float Lifetime = 0.0f;
    public string LifetimeInstantItem;
    public float Depth;
}
