/*
 * Removes a tile when its seconds or moves run out, or when its parent tile leaves the grid or
 * dies. ResetTileComponent loads the running counters; Update counts seconds and
 * UpdatePlayerActions counts moves. On expiry the tile is replaced or killed, an optional item is
 * used at its grid index, and children are told through ParentDied.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tile/Tile Lifetime")]
public class TileLifetime : MonoBehaviour 
{
    public float Lifetime = -1;
    /// <summary>
    /// Running counters, loaded from the public values in ResetTileComponent; a value of zero or
    /// less in the public field disables that limit.
    /// </summary>
    private float mLifetime = -1;

    public int LifetimeMoves = -1;
    private int mLifetimeMoves = -1;

    private Tile Tile = null;
    private Tile mParentTile = null;
    private List<Tile> mChildrenTiles = null;

    public string LifetimeTileReplace = string.Empty;
    public string LifetimeTileReplaceEffect = string.Empty;

    /// <summary>
    /// Set once cleanup has run so Update does nothing more until the next reset.
    /// </summary>
    private bool mTileReplaced = false;

    public string LifetimeInstantItem = string.Empty;

    public bool LifetimeTiedToParent = false;

    public Tile ParentTile
    {
        get { return mParentTile; }
        set { mParentTile = value; }
    }

    public void AddChild(Tile t)
    {
        if (mChildrenTiles == null)
        {
            // Created on the first AddChild only, so the null checks below cover tiles without
            // children.
            mChildrenTiles = new List<Tile>(16);
        }
        
        mChildrenTiles.Add(t);
    }

    public float GetLifetime()
    {
        return mLifetime;
    }

    public void SetLifetime(float val)
    {
        mLifetime = val;
    }
    
    public int GetLifetimeMoves()
    {
        return mLifetimeMoves;
    }

    public void SetLifetimeMoves(int val)
    {
        mLifetimeMoves = val;
    }

    void Start()
    {
        Tile = GetComponent<Tile>();
    }

    public void ResetTileComponent()
    {
        mLifetime = Lifetime;
        mLifetimeMoves = LifetimeMoves;
        if (mChildrenTiles != null)
        {
            mChildrenTiles.Clear();
        }
        mTileReplaced = false;
    }
    
    void Update()
    {
        if (mTileReplaced)
        {
            return;
        }

        // If we're already dead, don't test lifetime
        if (Tile.GetCurrentHealth() <= 0)
        {
            return;
        }

        if (GridManager.Singleton.CanGridUpdate() == false)
        {
            return;
        }

        if (mLifetime > 0)
        {
            mLifetime -= Time.deltaTime;
        }
        
        // If we have a parent
        bool doTileCleanup = false;
        // With a parent set, only the parent's state matters and this tile's own time and move
        // limits are ignored.
        if (mParentTile != null)
        {
            // Parent is dead
            if (ParentTile.GridIndex == -1 || ParentTile.CurrentHealth <= 0 )
            {
                doTileCleanup = true;
            }
        }
        else
        {
            // For example, Lifetime 3 counts mLifetime from 3 to 0 or below over about three
            // seconds of updates, then triggers cleanup.
            if (Lifetime > 0 && mLifetime <= 0)
            {
		        doTileCleanup = true;
            }

            // For example, LifetimeMoves 5 with three calls to UpdatePlayerActions(2) goes 5, 3,
            // 1, -1 and triggers cleanup here.
            if (LifetimeMoves > 0 && mLifetimeMoves <= 0  )
            {
                doTileCleanup = true;
            }
        }

        if (doTileCleanup)
        {
            if (LifetimeTileReplace != string.Empty)
            {
                Tile.GameGrid.ReplaceTile(LifetimeTileReplace, Tile.GridIndex, Tile, LifetimeTileReplaceEffect);
            }
            else
            {
                Tile.GameGrid.KillTile(Tile.GridIndex);
            }
            
            if (LifetimeInstantItem != string.Empty)
            {
                ItemManager.Singleton.GetItem(LifetimeInstantItem).UseItem(Tile.GridIndex);
            }

            if (mChildrenTiles != null)
            {
                foreach (Tile t in mChildrenTiles)
                {
                    // Each child goes through the same replace-or-kill path as this tile.
                    t.TileLifetime.ParentDied();
                }
            }

            mTileReplaced = true;
        }
	}

    /// <summary>
    /// Same replace-or-kill and instant item as the Update cleanup, without notifying this tile's
    /// own children, then flags the tile so Update stops.
    /// </summary>
    public void ParentDied()
    {
        if (LifetimeTileReplace != string.Empty)
        {
            Tile.GameGrid.ReplaceTile(LifetimeTileReplace, Tile.GridIndex, Tile, LifetimeTileReplaceEffect);
        }
        else
        {
            Tile.GameGrid.KillTile(Tile.GridIndex);
        }

        if (LifetimeInstantItem != string.Empty)
        {
            ItemManager.Singleton.GetItem(LifetimeInstantItem).UseItem(Tile.GridIndex);
        }

        mTileReplaced = true;
    }

    public void UpdatePlayerActions(int numActions)
    {
        //Decrement the life time if we are counting down by moves.
        if (mLifetimeMoves > 0)
        {
            // Can drop below zero when numActions exceeds the remaining moves; the check in Update
            // uses zero or less.
            mLifetimeMoves -= numActions;
        }
    }
}
