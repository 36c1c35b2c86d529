/*
 * Serializable description of one item type: its menu button, its cursor blueprints, and how it
 * infects tiles, with the damage, damage type and replacement tile it applies and the lists of
 * tile types it infects or excludes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ItemBlueprint
{
    public string ItemType;
    public string ItemName;
    public GameObject ItemMenuButton;
    public ItemCursorTypeEnum ItemCursorType;
    public string CursorBlueprint;
    public string InvalidCursorBlueprint;
    public ReplacementMethod InfectMethod;
    public float InfectDamage;
    public string InfectDamageType;
    public string InfectReplaceTileType;
    public List<string> TileInfectTypes = new List<string>();
    public List<string> TileInfectExclusions = new List<string>();
}
