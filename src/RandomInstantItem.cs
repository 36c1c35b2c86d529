/*
 * Item component passing no-argument and tile uses to the base Item unchanged.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Random instant item.
/// </summary>
[AddComponentMenu("Items/Random Instant Item")]
public class RandomInstantItem : Item
{
	public string[] TileTargetTypes;
	public float TilePercent;
	public int TileCount;
	
	public override bool UseItem()
	{
		return base.UseItem();
	}
	
	/// <summary>
	/// Returns false without acting, so this item cannot target a block object.
	/// </summary>
	public override bool UseItem(BlockObject blockObject)
	{
		return false;
	}
	
	public override bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		return base.UseItem(t, itemIndexes, usesCost);
	}
}
