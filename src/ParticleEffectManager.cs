/*
 * Pools particle effect instances by prefab name so that effects are reused instead of
 * instantiated each time they play. Awake fills a dictionary with deactivated copies of each
 * configured prefab. GetEffect and its overloads take an instance from the matching pool, or build
 * a fresh one when that pool is empty, and then activate it at a tile, object, position or
 * attachment point. SetEffectUnused deactivates an instance and returns it to its pool, so an
 * effect obtained through GetEffect should be handed back that way once it is finished.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ParticlePreloadData
{
	public ParticleEffect 	LoadParticle;
	public int		 		NumLoad;
}

[AddComponentMenu("Managers/Particle Effect Manager")]
public class ParticleEffectManager : MonoBehaviour
{
	#region statics
	
	private static ParticleEffectManager mInstance;
	
	/// <summary>
	/// Gets the singleton for a ParticleEffectManager
	/// </summary>
	/// <value>
	/// A <see cref="ParticleEffectManager"/>
	/// </value>
	public static ParticleEffectManager Singleton
	{
		get 
		{ 
			// Uses Unity's overloaded bool test, so a destroyed manager also counts as missing and
			// triggers a new scene search; the result stays null if none is found.
			if (!mInstance)
			{
				mInstance = FindObjectOfType(typeof(ParticleEffectManager)) as ParticleEffectManager;

				if (!mInstance)
					Debug.LogError("No Tile Manager setup in the scene. You need one of those things."); 
			}
			return mInstance; 
		}
	}

	#endregion

	#region variables

	public GameObject	ParticleAttachObject;
	
	public ParticlePreloadData[]	PreloadParticles;
	
	private Dictionary<string,List<ParticleEffect>>			mEffectDictionary;

    #endregion
	
	#region methods
	
	// Use this for initialization
	void Awake ()
	{
		mEffectDictionary = new Dictionary<string, List<ParticleEffect>>(PreloadParticles.Length);
		
		// setup the preloads
		foreach (ParticlePreloadData data in PreloadParticles)
		{
			if (data.LoadParticle == null)
				continue;
			
			// Capacity is twice the preload count, e.g. NumLoad 3 reserves room for 6 while only 3
			// instances are built now; NumLoad 0 builds none but still reserves 4.
			int numParticles = data.NumLoad * 2;
			
			if (numParticles == 0)
				numParticles = 4;

            List<ParticleEffect> particleList = new List<ParticleEffect>(numParticles);
			
			for(int i = 0; i < data.NumLoad; ++i)
			{
				ParticleEffect addEffect = BuildEffect(data.LoadParticle);
				particleList.Add(addEffect);
			}
            
			// Keyed by prefab name, so two entries that share a name leave only the later list in
			// the pool.
			mEffectDictionary[data.LoadParticle.name] = particleList;
		}
	}
	
	/// <summary>
	/// Builds the effect.
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	/// <param name='effectName'>
	/// Effect name.
	/// </param>
	private ParticleEffect BuildEffect(string effectName)
	{
		foreach (ParticlePreloadData data in PreloadParticles)
		{
			if (data == null || data.LoadParticle == null)
				continue;
			
			if (data.LoadParticle.name == effectName)
				return BuildEffect(data.LoadParticle);
		}
		
		return null;
	}
	
	/// <summary>
	/// Builds the effect.
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	/// <param name='effect'>
	/// Effect.
	/// </param>
	private ParticleEffect BuildEffect(ParticleEffect effect)
	{
		ParticleEffect returnValue = Instantiate(effect) as ParticleEffect;
		// Instantiate gives the copy a "(Clone)" suffix; restoring the prefab name keeps it
		// matching its pool key for GetEffect and SetEffectUnused.
		returnValue.name = effect.name;
		returnValue.Deactivate(ParticleAttachObject);
		return returnValue;
	}
	
	public ParticleEffect GetEffect(string effectName, Tile t)
	{
		ParticleEffect returnValue = GetEffect(effectName);
		if (returnValue == null)
			return null;
		
		returnValue.Activate(t);
		return returnValue;
	}
	
	public ParticleEffect GetEffect(string effectName, GameObject o)
	{
		ParticleEffect returnValue = GetEffect(effectName);
		if (returnValue == null)
			return null;

		returnValue.Activate(o);
		return returnValue;
	}
	
	public ParticleEffect GetEffect(string effectName, BlockObject o)
	{
		ParticleEffect returnValue = GetEffect(effectName);
		if (!returnValue)
			return null;

		returnValue.Activate(o);
		return returnValue;
	}

	public ParticleEffect GetEffect(string effectName, Tile t, Transform attachObject, Vector3 attachOffset) 
	{
		ParticleEffect returnValue = GetEffect(effectName);
		if (returnValue == null)
			return null;

		returnValue.Activate(t, attachObject, attachOffset);
		return returnValue; 
	}
	
	public ParticleEffect GetEffect(string effectName, Vector3 position, float duration)
	{
		ParticleEffect returnValue = GetEffect(effectName);
		if (returnValue == null)
			return null;

		returnValue.Activate(position, duration);
		return returnValue;
	}
	
	/// <summary>
	/// Gets the effect with the given name. Creates one if none are available.
	/// </summary>
	/// <returns>
	/// The effect.
	/// </returns>
	/// <param name='effectName'>
	/// Effect name.
	/// </param>
	public ParticleEffect GetEffect(string effectName)
	{
		// Takes the first pooled instance, and Remove then drops that same element. With no pool
		// or an empty one, a new instance is built instead, which is null when no preload entry
		// has that name, and each overload above passes that null on.
		if (mEffectDictionary.ContainsKey(effectName) && mEffectDictionary[effectName].Count > 0)
		{
			ParticleEffect returnValue = mEffectDictionary[effectName][0];
			
			if (!mEffectDictionary[effectName].Remove(returnValue))
				Debug.Log("Couldn't remove particle from dictionary");
			
			return returnValue;
		}
		else
		{
			Debug.Log("Must build effect - " + effectName);
			return BuildEffect(effectName);
		}
	}
	
	public void PlayEffectAtLocation(string effectName, Vector3 position, float duration)
	{
		ParticleEffect newEffect = GetEffect(effectName);
		if (null == newEffect)
			return;
		
		newEffect.Activate(position, duration);
	}
	
	public void PlayEffectAtLocation(string effectName, Vector3 position, float duration, Quaternion rotation)
    {
        ParticleEffect newEffect = GetEffect(effectName);
        if (null == newEffect)
            return;

        newEffect.Activate(position, duration, rotation);
    }
	
	/// <summary>
	/// Precondition: effect.name must be a pool key, which holds for instances this manager built
	/// from a non-null preload entry.
	/// </summary>
	public void SetEffectUnused(ParticleEffect effect)
	{
		effect.Deactivate(ParticleAttachObject);
		if (!mEffectDictionary.ContainsKey(effect.name))
			Debug.LogError("Dictionary doesn't have key for tile type - " + effect.name);
		
		mEffectDictionary[effect.name].Add(effect);
	}

    #endregion
}
