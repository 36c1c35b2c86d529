/*
 * Gives a wizard tile a shield effect that is cast once per use and taken away by hits. Update
 * waits until the camera dolly stops, then disables itself and starts a timer that plays the cast
 * clip and calls EndShieldCast to show the armor particle. Each hit looks up a drop time for its
 * damage type. A living wizard loses the effect for that long and then regains it; a killed one
 * loses it after that delay. OnUsedCallback re-enables Update and releases any leftover effect.
 */
using UnityEngine;
using System.Collections;

public class GorillaWizardComponent : TileCallbackObject
{
	private ParticleEffect mParticleEffect;
	
	public WizardDamageTime[] ParticleDropTimes;
	
	public string ShildCastCue;
	public AnimationClip ShieldCastClip;
	public float ShieldCastMin;
	public float ShieldCastMax;
	
	void Update()
	{
		if (CameraDolly.Singleton.Moving)
			return;
		
		// Disabling here means the timer starts only once per use.
		enabled = false;
		StartCoroutine(ShieldTimerCoroutine());
	}
	
	IEnumerator ShieldTimerCoroutine()
	{
		// The wait is a random time between ShieldCastMin and ShieldCastMax seconds.
		yield return new WaitForSeconds(Random.Range(ShieldCastMin, ShieldCastMax));
		
		if (ShieldCastClip != null)
		{
			if (!string.IsNullOrEmpty(ShildCastCue))
			{
				AudioSourceCueManager.Singleton.GetCue(ShildCastCue, gameObject);
			}
			
			// If the clip cannot be played, the shield is still raised at once.
			if (!TileObject.PlayAnimation(ShieldCastClip, EndShieldCast))
			{
				EndShieldCast();
			}
		}
		else
		{
			EndShieldCast();
		}
	}
	
	public void EndShieldCast()
	{
		if (TileObject.CurrentHealth <= 0f)
			return;
		
		// A shield already raised by a hit during the cast is kept.
		TileArmor tileArmor = GetComponent<TileArmor>();
		if (tileArmor && mParticleEffect == null)
		{
			mParticleEffect = ParticleEffectManager.Singleton.GetEffect(tileArmor.CurrentArmorData.ParticleName, TileObject);
		}
		
		TileObject.ReturnToIdle();
		
	}
	
	public override void OnUsedCallback()
	{
		base.OnUsedCallback();
		
		enabled = true;
		
		if (mParticleEffect != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
			mParticleEffect = null;
		}
	}
	
	/// <summary>
	/// The tile going unused hands its child effects, the shield among them, back to the pool.
	/// </summary>
	void TileSetUnused()
	{
		mParticleEffect = null;
	}
	
	public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
	{
		base.OnDamagedCallback(attacker, amount, damageType);
		
		// The first WizardDamageTime that lists the damage type sets the delay. An unlisted type
		// leaves it at 0, which takes the immediate path in both coroutines.
		float dropTime = 0f;
		bool found = false;
		foreach(WizardDamageTime wizTime in ParticleDropTimes)
		{
			foreach(string type in wizTime.DamageTypes)
			{
				if (type == damageType)
				{
					dropTime = wizTime.DropShieldTime;
					found = true;
					break;
				}
			}
			
			if (found)
				break;
		}
		
		if (TileObject.CurrentHealth > 0f)
		{
			StartCoroutine(OnDamagedCoroutine(dropTime));
		}
		else
		{
			StartCoroutine(OnKilledCoroutine(dropTime));
		}
	}
	
	IEnumerator OnDamagedCoroutine(float time)
	{
		// A zero delay swaps the effect for a fresh one straight away, so the shield stays up.
		if (time <= 0f)
		{
			if (mParticleEffect != null)
			{
				ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
			}
			
			TileArmor tileArmor = GetComponent<TileArmor>();
			mParticleEffect = ParticleEffectManager.Singleton.GetEffect(tileArmor.CurrentArmorData.ParticleName, TileObject);
			
			yield break;
		}
		
		if (mParticleEffect != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
			mParticleEffect = null;
		}
		
		yield return new WaitForSeconds(time);
		
		// Health is checked again after the wait, so a wizard killed meanwhile does not regain its
		// effect, nor does one whose shield came back meanwhile get a second.
		if (TileObject.CurrentHealth <= 0f || mParticleEffect != null)
			yield break;
		
		TileArmor armor = GetComponent<TileArmor>();
		mParticleEffect = ParticleEffectManager.Singleton.GetEffect(armor.CurrentArmorData.ParticleName, TileObject);
	}
	
	/// <summary>
	/// With a positive delay, the effect stays visible on the dead wizard until the wait ends.
	/// </summary>
	IEnumerator OnKilledCoroutine(float time)
	{
		if (time <= 0f)
		{
			if (mParticleEffect != null)
			{
				ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
				mParticleEffect = null;
			}
			
			yield break;
		}
		
		yield return new WaitForSeconds(time);
		
		if (mParticleEffect != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
			mParticleEffect = null;
		}	
	}
}

[System.Serializable]
public class WizardDamageTime
{
	public string[] DamageTypes;
	public float DropShieldTime;
}
