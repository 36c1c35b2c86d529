/*
 * Gives a wizard tile a shield effect that comes and goes. Once the camera dolly stops, Update
 * disables itself and, for a tile on the grid, starts a timer that waits a random time and plays
 * the cast clip and cue, after which EndShieldCast takes the particle effect named by the armor
 * data and switches to shielded idles. Using the tile re-enables Update, restores unshielded idles
 * and returns the effect to the manager. Damage schedules the effect's return after a delay chosen
 * by damage type, and a non-lethal hit sets non-single-kill points and zero infection moves.
 */
using System.Collections;
using UnityEngine;

public class WizardZombieTile : TileCallbackObject
{
    ParticleEffect mParticleEffect;
    public WizardDamageTime[] ParticleDropTimes;

    public AnimationClip[] NoShieldIdles;
    public AnimationClip[] ShieldIdles;
    public string ShieldCastCue;
    public AnimationClip ShieldCastClip;
    public float ShieldCastMin;
    public float ShieldCastMax;


    void Update()
    {
        // Waits until the camera stops; disabling the component afterwards means the shield timer
        // starts once per enable rather than every frame.
        if(CameraDolly.Singleton.Moving) return;
        this.enabled = false;

        // A negative grid index skips the timer, so that tile never casts a shield.
        if (TileObject.GridIndex >= 0) StartCoroutine(ShieldTimerCoroutine());
    }

    IEnumerator ShieldTimerCoroutine()
    {
        // The float overload of Random.Range picks a wait between ShieldCastMin and ShieldCastMax,
        // e.g. 3 and 6 may give 4.2 seconds.
        yield return new WaitForSeconds(Random.Range(ShieldCastMin, ShieldCastMax));

        if(ShieldCastClip != null)
        {
            if(!string.IsNullOrEmpty(ShieldCastCue))
            {
                AudioSourceCueManager.Singleton.GetCue(ShieldCastCue, gameObject);
            }
            // Without a cast clip the shield goes up straight after the wait.
            TileObject.PlayAnimation(ShieldCastClip, EndShieldCast);
        }
        else
        {
            EndShieldCast();
        }
    }

    public void EndShieldCast()
    {
        // A tile killed while casting gets no shield.
        if(TileObject.CurrentHealth <= 0) return;

        if (mParticleEffect != null)
        {
            Debug.LogWarning("Wizard had shield when cast ended. Hmmmm.");
            return;
        }
        TileArmor armor = GetComponent<TileArmor>();
        // The effect name is read from the current armor data of the TileArmor on the same object,
        // and the effect is attached to this tile.
        mParticleEffect = ParticleEffectManager.Singleton.GetEffect(armor.CurrentArmorData.ParticleName, TileObject);
        TileObject.IdleAnimationClips = ShieldIdles;
        TileObject.ReturnToIdle();
    }

    public override void OnUsedCallback()
    {
        base.OnUsedCallback();
        // Re-enabling Update starts a fresh shield timer once the camera is still, which is how
        // the shield cycle repeats.
        this.enabled = true;
        TileObject.IdleAnimationClips = NoShieldIdles;
        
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
        // Only forgets the reference, so a later OnUsedCallback or OnKilledCoroutine does not hand
        // the same effect back again.
        mParticleEffect = null;
    }

    public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
    {
        base.OnDamagedCallback(attacker, amount, damageType);

        bool dropStarted = false;
        // Between 0 and 30 health exclusive, e.g. 25, the first ParticleDropTimes entry listing
        // this damage type schedules the shield drop, and the flag ends both loops.
        if(TileObject.CurrentHealth > 0 && TileObject.CurrentHealth < 30)
        {
            foreach(WizardDamageTime wdt in ParticleDropTimes)
            {
                foreach(string type in wdt.DamageTypes)
                {
                    if(type == damageType)
                    {
                        StartCoroutine(OnKilledCoroutine(wdt.DropShieldTime));
                        dropStarted = true;
                        break;
                    }
                }
                if(dropStarted) break;
            }
        }

        // On death the first matching entry's DropShieldTime is used; with no match a zero delay
        // returns the effect at once.
        if(TileObject.CurrentHealth <= 0)
        {
            foreach (WizardDamageTime wdt in ParticleDropTimes)
            {
                foreach (string type in wdt.DamageTypes)
                {
                    if (type == damageType)
                    {
                        StartCoroutine(OnKilledCoroutine(wdt.DropShieldTime));
                        return;
                    }
                }
            }

            StartCoroutine(OnKilledCoroutine(0));
        }else
        {
            // Runs for every non-lethal hit, including ones above 30 health.
            TileObject.OverridePoints = TileObject.Blueprint.NonSingleKillPoints;
            TileObject.TileInfection.SetInfectionMoves(0);
        }
    }

    IEnumerator OnKilledCoroutine(float time)
    {
        // A zero or negative delay returns the effect during StartCoroutine itself, since a
        // coroutine runs up to its first yield when started.
        if(time <= 0)
        {
            if(mParticleEffect != null)
            {
                ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
                mParticleEffect = null;
            }
            yield break;
        }else
        {
            yield return new WaitForSeconds(time);
            // Checked again after the wait because using the tile meanwhile may already have
            // returned and cleared the effect.
            if(mParticleEffect != null)
            {
                ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
                mParticleEffect = null;
            }
        }
        
    }
}
