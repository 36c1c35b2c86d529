/*
 * Kills a tile once its death animation finishes and freezes board drops while it waits.
 * DoEventBody raises the grid's DropFreezes count, then either kills at once when there are no
 * event animations or starts a coroutine that checks each frame until the clip stops. DoDeathEvent
 * lowers the count and kills the tile: by grid index before the callback if it is on the board, or
 * by reference after EndEvent if it is off the grid. InterruptEventBody lowers the count if the
 * death is cut short.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Tile/Tile Event/Death")]
public class DeathEvent : TileEvent
{
    public string[] DeathTypeStrings;

    public override string ToString()
    {
        return string.Format("[DeathEvent: ObjectName={0}]", name);
    }

    protected override void DoEventBody()
    {
        base.DoEventBody();

        // The base call may not have made this the active event; in that case nothing is frozen or
        // killed.
        if( TileObject.ActiveEvent != this ) { return; }

        if( TileObject.GameGrid != null )
        {
            TileObject.GameGrid.DropFreezes++;
        }

        // AlwaysAnimate keeps the clip advancing while the tile is offscreen, so the isPlaying
        // wait in CheckDeathEvent can end.
        animation.cullingType = AnimationCullingType.AlwaysAnimate;

        if( EventAnimations.Length == 0 )
        {
            DoDeathEvent();
        }
        else
        {
            StartCoroutine( CheckDeathEvent() );
        }
    }

    IEnumerator CheckDeathEvent()
    {
        while( animation.isPlaying )
        {
            yield return new WaitForEndOfFrame();
        }

        DoDeathEvent();
    }

    private void DoDeathEvent()
    {
        // This is checked again because the active event can change during the animation wait.
        if( TileObject.ActiveEvent != this ) return;

        // The tile's own board, taken before the callback may hand the tile back to the pool.
        GameGrid grid = TileObject.GameGrid;

        if( TileObject.GameGrid != null )
        {
            TileObject.GameGrid.DropFreezes--;
        }

        // A tile still on the board is killed by its index before the callback. A tile off the
        // grid (GridIndex below zero) is killed after EndEvent instead.
        if( TileObject.GridIndex >= 0 )
        {
            grid.KillTile( TileObject.GridIndex );
        }

        DoCallback();
        TileObject.ClearTileEvent( this );

        EndEvent();

        if( TileObject.GridIndex < 0 )
        {
            grid.KillTile( TileObject );
        }

   }

    protected override void InterruptEventBody()
    {
        base.InterruptEventBody();

        if( TileObject.GameGrid != null )
        {
            TileObject.GameGrid.DropFreezes--;
        }
    }
}
