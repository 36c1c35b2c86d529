/*
 * Damages a tile or, when the hit would be lethal, replaces it with TileReplaceType, optionally
 * through a named tile event. List input is resolved to tiles and passed to the tile overload one
 * at a time.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Damage Replace Element")]
public class ItemDamageReplaceElement : ItemElement
{
	public float Damage;
	public string DamageType;
	public string TileReplaceType;
	
	public string TileReplaceEventName;
	public bool PlayReplaceEvent = false;

	//BLOCK OBJECT
	public override void ApplyElement(BlockObject obj)
	{
		base.ApplyElement(obj);
		obj.AdjustHealth(-1.0f * Damage);
	}
	
	//TILE
	public override void ApplyElement(Tile t)
	{
		base.ApplyElement(t);
		
		// The tile stays locked for the whole decision; the damage path unlocks it afterwards,
		// while the replace path leaves it locked.
		t.LockTile();
		// Lethal means current health is at most Damage, e.g. health 2 against Damage 3; tiles
		// with a negative grid index are only damaged.
		if (t.CurrentHealth <= Damage && t.GridIndex >= 0)
		{
			if (PlayReplaceEvent)
			{
				TileEvent te = t.GetEventByName(TileReplaceEventName);
				TileReplaceAfterEvent tra = te as TileReplaceAfterEvent;
				if (tra != null)
				{
					tra.TileReplaceDamageType = DamageType;
					tra.TileReplaceId = TileReplaceType;
				}
				
				if (te != null)
				{
					te.DoEvent();
					return;
				}
			}
			
			if (t.Blueprint.IsZombie)
			{
				Item.NumZombieKills++;
			}
			else
			{
				Item.NumSurvivorKills++;
			}
			
			Item.GameGrid.ReplaceTile(
						TileReplaceType,
						t.GridIndex,
						t,
						string.Empty,
						DamageType);


		}
		else
		{
			Item.GameGrid.DamageTile(t, Damage, DamageType);
			t.UnlockTile();
		}

	}	
	
	//LIST OF INDEXES
	public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		foreach (int index in indexes)
		{
			// Indexes off the board give no tile and are skipped.
			if (Item.GameGrid.GetTileAtIndex(index) != null)
			{
				ApplyElement(Item.GameGrid.GetTileAtIndex(index));
			}
		}
	}
}
