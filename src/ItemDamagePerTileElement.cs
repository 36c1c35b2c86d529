/*
 * Damages a list of indexes by DamageAmount, using FirstDamageType on the first non-negative index
 * and OtherDamageType on the rest, and counts each DamageTile success as a zombie or survivor
 * kill. A single tile takes the first type, and block objects lose health directly.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Damage Per Tile Element")]
public class ItemDamagePerTileElement : ItemElement
{
	public float DamageAmount;
	public string FirstDamageType;
	public string OtherDamageType;

	public bool FaceFirstDamage;


	//LIST OF INDEXES
	public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		bool hit = false;
		Vector3 hitPos = Vector3.zero;
		foreach (int index in indexes)
		{
			if (index < 0)
			{
				continue;
			}
			
			if (hit == false)
			{
				hit = true;
				//store our first hit
				hitPos = Item.GameGrid.GetPositionFromIndex(index);
				if (Item.GameGrid.DamageTile(index, DamageAmount, FirstDamageType))
				{
					if (Item.GameGrid.GridTiles[index].Blueprint.IsZombie)
					{
						Item.NumZombieKills+=1;
					}
					else
					{
						Item.NumSurvivorKills+=1;
					}
				}
			}
			else if (Item.GameGrid.DamageTile(index, DamageAmount, OtherDamageType))
			{
				// Only tiles whose DamageTile returned true are rotated; e.g. indexes [-1, 5, 6]
				// damage 5 with the first type, then turn 6 toward 5 if 6 dies.
				if (FaceFirstDamage && Item.GameGrid.GridTiles[index].DamageCanRotate)
				{
					Item.GameGrid.GetTileAtIndex(index).transform.LookAt(hitPos);
				}
				
				if (Item.GameGrid.GridTiles[index].Blueprint.IsZombie)
				{
					Item.NumZombieKills+=1;
				}
				else
				{
					Item.NumSurvivorKills+=1;
				}
			}

			Item.ItemUsed = true;
		}
	}
	
	//TILE
	public override void ApplyElement(Tile t)
	{
		base.ApplyElement(t);
		
		Item.ItemUsed = true;
		if (Item.GameGrid.DamageTile(t, DamageAmount, FirstDamageType))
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
	
	//BLOCK OBJECT
	public override void ApplyElement(BlockObject obj)
	{
		base.ApplyElement(obj);
		obj.AdjustHealth(-1.0f * DamageAmount);

		Item.ItemUsed = true;
	}
}
