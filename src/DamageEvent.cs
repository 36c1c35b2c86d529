/*
 * A tile event that returns the tile to idle when it ends. With FreezeBoard set, it also holds a
 * board drop freeze while it runs: DoEventBody raises the grid's DropFreezes count, and
 * EndEventBody or InterruptEventBody lowers it again.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/Damage Event")]
public class DamageEvent : TileEvent
{
    public string[] DamageTypes;
    public bool FreezeBoard = false;

    public override string ToString()
    {
        return string.Format("[DamageEvent: ObjectName={0}]", name);
    }

    protected override void DoEventBody()
    {
        base.DoEventBody();

        if( FreezeBoard )
        {
            // The decrement in EndEventBody or InterruptEventBody balances this increment, so the
            // count goes back to its earlier value.
            TileObject.GameGrid.DropFreezes++;
        }
    }

    protected override void EndEventBody()
    {
        base.EndEventBody();
        TileObject.ReturnToIdle();
        
        if( FreezeBoard )
        {
            TileObject.GameGrid.DropFreezes--;
        }

    }

    protected override void InterruptEventBody()
    {
        base.InterruptEventBody();
        if( FreezeBoard )
        {
            TileObject.GameGrid.DropFreezes--;
        }
    }
    
}
