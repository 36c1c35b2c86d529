/*
 * Damages an item's targets by DamageAmount: block objects lose health directly, while tiles go
 * through the grid's DamageTile with DamageType. Each DamageTile call that returns true counts as
 * a zombie or survivor kill on the owning item.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Damage Element")]
public class ItemDamageElement : ItemElement
{
    public float DamageAmount;
    public string DamageType;

    //BLOCK OBJECT
    public override void ApplyElement(BlockObject obj)
    {
        base.ApplyElement(obj);
        obj.AdjustHealth(-1.0f * DamageAmount);

        // A block hit always counts as a use, and no kill is recorded.
        Item.ItemUsed = true;
    }
    
    //LIST OF INDEXES
    public override void ApplyElement(List<int> indexes)
    {
        base.ApplyElement(indexes);
        foreach (int index in indexes)
        {
            if (index < 0)
            {
                continue;
            }
            
            if (Item.GameGrid.DamageTile(index, DamageAmount, DamageType))
            {
                // The tile is read from the grid after DamageTile, so the kill is classed by
                // whatever occupies the index after the damage.
                if (Item.GameGrid.GridTiles[index].Blueprint.IsZombie)
                {
                    Item.NumZombieKills++;
                }
                else
                {
                    Item.NumSurvivorKills++;
                }
            }
            

            // Set for every non-negative index, even one whose tile survived.
            Item.ItemUsed = true;
        }
    }
    
    //TILE
    public override void ApplyElement(Tile t)
    {
        base.ApplyElement(t);
        
        Item.ItemUsed = true;
        if (Item.GameGrid.DamageTile(t, DamageAmount, DamageType))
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
}
