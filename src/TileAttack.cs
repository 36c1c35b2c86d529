using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// TileAttack is a tile component that can be attached to a tile
/// to give it the ability to attack other tiles in the given area.  This is used
/// primarily for virus infection areas.
/// </summary>
[AddComponentMenu("Tile/Tile Attack")]
public class TileAttack : MonoBehaviour 
{
    /// <summary>
    /// A string array containing tile types to attack - if this contains
    /// "All", then all tiles define those default rules and will be attacked.
    /// </summary>
    public List<string> AttackTileType;

    /// <summary>
    /// How often this tile will attack its neighbors
    /// </summary>
    public float AttackTime = -1;

    /// <summary>
    /// How much damage this tile will do when it attacks.
    /// </summary>
    public int AttackDamage = -1;

    /// <summary>
    /// The type of damage this tile does when it attacks.
    /// </summary>
    public string AttackDamageType = string.Empty;

    /// <summary>
    /// What percentage of the time we will attack across tile boundaries.
    /// </summary>
    public float AttackPercent = 1.0f;

    ///Current time until we can attack.
    private float mAttackTime;
    
    ///Tile component this attack belongs to.
    public Tile Tile;

    /// <summary>
    /// Component initialization.
    /// </summary>
    private void Start()
    {
        Tile = GetComponent<Tile>();
    }

    /// <summary>
    /// Resets the tile component to its default values when a new
    /// level is loaded.
    /// </summary>
    public void ResetTileComponent()
    {
        //set attack time
        mAttackTime = AttackTime;
    }

    /// <summary>
    /// Per frame updatecall.
    /// </summary>
    private void Update()
    {
        // If we're already dead, dont update
        if (Tile.GetCurrentHealth() <= 0)
        {
            return;
        }

        // A non-positive timer never counts down, so an AttackTime of zero or less, or a missing
        // reset, disables attacking.
        if (mAttackTime > 0)
        {
            mAttackTime -= Time.deltaTime;

            //attack time exceeded - lets attack our neighbors
            if (mAttackTime <= 0.0)
            {
                Tile.GameGrid.AttackNeighbors(this);
                // The timer restarts from AttackTime without carrying over the overshoot, so frame
                // length adds a small drift.
                mAttackTime = AttackTime;
            }
        }
    }


    /// <summary>
    /// This method is used to determine if this attacking tile
    /// can attack the given neighbor tile.
    /// </summary>
    /// <param name="target">Target tile neighbor we want to attack</param>
    /// <returns></returns>
    public bool TestAttack(Tile target)
    {
        //if the tile types don't match, we can't attack it
        if (!AttackTileType.Contains("All") && !AttackTileType.Contains(target.TileType))
        {
            return false;
        }


        // Random.value lies in [0, 1], so AttackPercent 1 attacks almost always and 0 never
        // attacks.
        var attackChance = UnityEngine.Random.value;

        //if we pass our random %test, we will attack - otherwise we wont
        if (attackChance < AttackPercent)
        {
            return true;
        }

        return false;
    }


}
