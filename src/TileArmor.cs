using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Specifies an ArmorData object - this defines what armor a 
/// tile has against a certain damage type.
/// </summary>
[System.Serializable]
public class ArmorData
{
    /// <summary>
    /// An array of damage types that this ArmorData object applies to.
    /// For example, if we want plasma and toxins to do 1/10 damage, then:
    /// DamageType[0] = ...Plasma...
    /// DamageType[1] = ...Toxin...
    /// </summary>
    public string[] DamageTypes;

    /// <summary>
    /// The damage multiplier to the input damage value when the damage type is found in the DamageTypes array.
    /// Say for example your avatar takes damage for Plasma, Toxin, and Electric for 10 damage.
    /// Set DamageMult to .1 and your avatar will only take 1 point of damage from Plasma, Toxin, and Electric.
    /// </summary>
    public float DamageMult;
}

/// <summary>
/// This class will allow us to pair an ArmorData with a particle name.
/// </summary>
[System.Serializable]
public class ArmorParticleData
{
    /// <summary>
    /// List of armor data objects that are applied to a single TileArmor component.
    /// </summary>
    public ArmorData[] ArmorData;

    /// <summary>
    /// The name of the particle effect to be applied to the tile if
    /// the armor is activated.
    /// </summary>
    public string ParticleName;
}

/// <summary>
/// This tile component lets you define custom damage for any damage type
/// on all tiles.
/// </summary>
[AddComponentMenu("Tile/Tile Armor")]
public class TileArmor : MonoBehaviour
{
    /// <summary>
    /// Kept alongside ArmorDataSet so the chosen set's particle name stays reachable; the
    /// randomizers always assign both together.
    /// </summary>
    private ArmorParticleData mCurrentArmorData;
    public ArmorData[] ArmorDataSet;

    /// <summary>
    /// Get / set property for current armor data
    /// </summary>
    public ArmorParticleData CurrentArmorData
    {
        get { return mCurrentArmorData; }
        set { mCurrentArmorData = value; }
    }
	
	/// <summary>
	/// This method will compute a new damage value based on this tile's
    /// ArmorData settings.  The typical use case is for the given tile
    /// to modify the damage coming into it based on source damage type. 
	/// </summary>
	/// <param name="baseDamage">Input base value of the damage</param>
	/// <param name="damageType">Input damage type to use for values</param>
	/// <returns>
	/// Output damage, modified by the ArmorData for the given damage type
	/// </returns>
	public float GetDamage(float baseDamage, string damageType)
	{
		// The first ArmorData whose DamageTypes contains the type wins, so order in ArmorDataSet
		// matters when a type is listed twice.
		foreach(ArmorData it in ArmorDataSet)
		{
			foreach(string damageIt in it.DamageTypes)
			{
				if(damageType == damageIt)
				{
					// Example: baseDamage 10 with DamageMult 0.1 returns 1; a multiplier above 1
					// increases damage.
					return baseDamage * it.DamageMult;
				}
			}
		}
		// A type listed in no entry passes through unchanged, so an empty ArmorDataSet leaves all
		// damage as given.
		return baseDamage;
	}
}
