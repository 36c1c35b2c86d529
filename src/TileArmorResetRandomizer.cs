using UnityEngine;
using System;

/// <summary>
/// TileArmorResetRandomizer can be used to reset the armor data on a given
/// tile to a random value.
/// </summary>
[AddComponentMenu("Tile/Tile Armor Reset Randomizer")]
public class TileArmorResetRandomizer : MonoBehaviour
{
	public bool ParticleManaged = false;
    public ArmorParticleData[] ArmorParticleDataSet;
    private Tile Tile = null;
    private ParticleEffect mParticleEffect;
    
	//initializers
    void Awake()
    {
        Tile = gameObject.GetComponent<Tile>();

        // Awake only warns; ResetTileComponent still dereferences Tile, so a missing Tile fails
        // there instead.
        if(!Tile)
        {
            Debug.LogWarning("No Tile found");
        }
    }

    /// <summary>
    /// Method will switch the Armor component to one of those
    /// defined in the Armor data set.
    /// </summary>
    public void ResetTileComponent()
    {
        //Do nothing if no ArmorDataSets are defined
        if (ArmorParticleDataSet.Length == 0)
        {
            return;
        }

        if (Tile.TileArmor == null)
        {
            Debug.LogError("Tile does not have TileArmor component - TileArmorResetRandomizer won't work - TileType = " + Tile.TileType);
            return;
        }
        
        //Select an ArmorData and apply it to the TileArmor component on this tile
        int index = UnityEngine.Random.Range(0, ArmorParticleDataSet.Length);
        Tile.TileArmor.ArmorDataSet = ArmorParticleDataSet[index].ArmorData;
        Tile.TileArmor.CurrentArmorData = ArmorParticleDataSet[index];

        //Do nothing if the tile's particles are managed.
        if (ParticleManaged)
        {
            return;
        }

        //Get the new particle effect
        if(mParticleEffect != null)
        {
            ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
        }

        mParticleEffect = ParticleEffectManager.Singleton.GetEffect(ArmorParticleDataSet[index].ParticleName, Tile);
    }
}
