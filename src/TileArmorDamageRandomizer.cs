using UnityEngine;
using System;

/// <summary>
/// Use TileArmorDamageRandomizer to randomize the armor of a given tile
/// based on a damage type.
/// </summary>
[AddComponentMenu("Tile/Tile Armor Damage Randomizer")]
public class TileArmorDamageRandomizer : TileCallbackObject
{
	public bool ParticleManaged = false;
	public ArmorParticleData[] ArmorParticleDataSet;
    private ParticleEffect mParticleEffect;
	
	/// <summary>
	/// Method will switch the Armor component to one of those
	/// defined in the Armor data set.
	/// </summary>
    private void RandomArmorSelect()
    {
        //Do nothing if no ArmorDataSets are defined
        if (ArmorParticleDataSet.Length == 0)
        {
            return;
        }

        if (TileObject.TileArmor == null)
        {
            Debug.LogError("Tile does not have TileArmor component - TileArmorResetRandomizer won't work - TileType = " + TileObject.TileType);
            return;
        }

        //Selecte an ArmorData
        int index = UnityEngine.Random.Range(0, ArmorParticleDataSet.Length);
        // The armor array and its owning entry are assigned together so GetDamage and
        // CurrentArmorData always describe the same choice.
        TileObject.TileArmor.ArmorDataSet = ArmorParticleDataSet[index].ArmorData;
        TileObject.TileArmor.CurrentArmorData = ArmorParticleDataSet[index];

		Debug.Log("Tile Armor selected");

        //Get the new particle effect
        if (mParticleEffect != null)
        {
            // The previous effect is released before the managed check, so switching to managed
            // particles still frees the old one.
            ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
        }

        //Do nothing else if the tile's particles are managed.
        if (ParticleManaged)
        {
            return;
        }

        // Random.Range with int bounds excludes the maximum, so index always falls inside
        // ArmorParticleDataSet.
        mParticleEffect = ParticleEffectManager.Singleton.GetEffect(ArmorParticleDataSet[index].ParticleName, TileObject);
    }

    /// <summary>
    /// Callback for tile used - we want to randomly select Armor for the tile.
    /// </summary>
    public override void OnUsedCallback()
    {
        base.OnUsedCallback();
        // Every use of the tile picks a fresh armor set.
        RandomArmorSelect();
    }

    /// <summary>
    /// Callback for when a tile is damaged - we want to switch its armor type if it's
    /// still alive and has such an option.
    /// </summary>
    /// <param name="attacker"></param>
    /// <param name="amount"></param>
    /// <param name="damageType"></param>
    public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
    {
		base.OnDamagedCallback(attacker, amount, damageType);
		
        //Only switch the armor if the tile's still alive
        if (TileObject.CurrentHealth > 0.0f)
        {
            RandomArmorSelect();
        }
    }
}
