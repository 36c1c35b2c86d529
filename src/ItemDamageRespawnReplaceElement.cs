/*
 * Damages tiles and, when a hit will be lethal, queues a respawn of TileReplaceType at the tile's
 * grid index, optionally also reserving that index. Kills are counted when DamageTile succeeds,
 * and list input is checked index by index before each tile is handled.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Damage Respawn Replace Element")]
public class ItemDamageRespawnReplaceElement : ItemElement
{
	public float Damage;
	public string DamageType;
	public string TileReplaceType;
	public bool ReserveIndexes = false;
	public bool ForceDamageOverInfection = false;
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
		
		// The respawn is queued before damage is applied, so it is judged on health as it was
		// before this hit.
		if (t.CurrentHealth <= Damage && t.GridIndex >= 0)
		{
			Item.GameGrid.AddRespawnTile(t.GridIndex, TileReplaceType);
			
			if (ReserveIndexes)
			{
				Item.GameGrid.AddReserveIndex(t.GridIndex);
			}
		}
		// With ForceDamageOverInfection, a tile already at zero health that is running an
		// InfectedByEvent has that event cleared and its last damage type overwritten instead of
		// being damaged again, so no kill is counted for it.
		if (ForceDamageOverInfection &&
			t.CurrentHealth <= 0.0f &&
			t.ActiveEvent != null &&
			t.ActiveEvent is InfectedByEvent)
		{
			t.ClearTileEvent(null);
			t.ClearDeathEventStarted();
			t.LastDamageType = DamageType;
		}
		else if (Item.GameGrid.DamageTile(t, Damage, DamageType))
		{
			if (t.Blueprint.IsZombie)
			{
				Item.NumZombieKills++;
			}
			else
			{
				Item.NumSurvivorKills++;
			}
		}
	}	
	
	//LIST OF INDEXES
	public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		foreach (int index in indexes)
		{
            if (Item.GameGrid == null)
            {
                Debug.LogError("How is this GameGrid null");
                continue;
            }
            // Indexes outside the tile array are logged and skipped instead of throwing.
            if (index < 0 || index >= Item.GameGrid.GridTiles.Length)
            {
                Debug.LogError("How is this index set - " + index);
                continue;
            }
            if (Item.GameGrid.GridTiles[index] == null)
            {
                Debug.LogError("How is this null");
                continue;
            }
			
			if (Item.GameGrid.GridTiles[index] != null)
			{
				ApplyElement(Item.GameGrid.GridTiles[index]);
			}
		}
	}
}
