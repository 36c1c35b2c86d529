/*
 * Fires a projectile item at tiles of the current grid picked by type, either as a percentage of
 * them or as a fixed count.
 */
using UnityEngine;

[AddComponentMenu("Items/Random Projectile Item")]
public class RandomProjectileItem : ProjectileItem
{
    public string[]	TileTargetTypes;
    public float    TilePercent;
    public int		TileCount;

    public override bool UseItem (bool usesCost)
    {
        if(Blueprint == null)
        {
            return false;
        }

        if(TileCount <= 0 && TilePercent <= 0.0f )
        {
            return false;
        }

        GameGrid = GridManager.Singleton.CurrentGrid;

        mLocalIndexes.Clear();

        // TilePercent takes precedence when both it and TileCount are positive.
        if(TilePercent > 0.0f)
        {
            GameGrid.FindTiles(ref mLocalIndexes, TilePercent, TileTargetTypes);
        }
        else if(TileCount > 0)
        {
            GameGrid.FindTiles(ref mLocalIndexes, TileCount, TileTargetTypes);
        }
        else
        {
            Debug.LogWarning("Need to have a TilePercent or TileCount greater than 0");
            return false;
        }

        // An empty search returns false before the shared UseItem overload runs.
        if(mLocalIndexes.Count == 0)
        {
            return false;
        }

        return UseItem(null, mLocalIndexes, usesCost);
    }
}
