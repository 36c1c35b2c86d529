/*
 * Serializable upgrade trees for items: each tree names its root upgrades and holds all of its
 * upgrades, each with a replacement item type, starting-amount and cost changes, and a list of
 * costs by type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ItemUpgradeCost
{
    public string CostType;
    public long UpgradeCost;
}

[Serializable]
public class ItemUpgradeBlueprint
{
    public string UpgradeName;
    public string UpgradeType;
    public string UpgradeUnlock;
    public string ItemTypeReplace;
    public int StartingAmountBoost = 0;
    public int ItemCostReduction = 0;
    public string UpgradeDescription;
    public List<ItemUpgradeCost> UpgradeCosts = new List<ItemUpgradeCost>();
}

[Serializable]
public class ItemUpgradeTreeBlueprint
{
    public string ItemTree;
    public string Class;
    public string StartingItemBlueprint;
    public string UpgradeIcon;
    public List<string> RootUpgrades;
    public List<ItemUpgradeBlueprint> Upgrades;

    /// <summary>
    /// Linear search that returns the first upgrade whose name equals s exactly (case-sensitive),
    /// or null when none matches; Upgrades must be non-null.
    /// </summary>
    public ItemUpgradeBlueprint GetUpgrade(string s)
    {
        foreach (ItemUpgradeBlueprint upgrade in Upgrades)
        {
            if (upgrade.UpgradeName == s)
                return upgrade;
        }
        return null;
    }
}
