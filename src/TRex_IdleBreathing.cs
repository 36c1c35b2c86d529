/*
 * Plays a randomly chosen breathing cue on a living tile, waiting BreathingDelay seconds after
 * each cue stops before picking another. Using the tile starts a cue at once, and damage that
 * leaves health at zero or below disables the current cue.
 */
using UnityEngine;

public class TRex_IdleBreathing : TileCallbackObject
{
    GameObject mCurrentCue;

    public string[] BreathingCues;
    public float BreathingDelay;
    float mCurrentDelay;

    public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
    {
        base.OnDamagedCallback(attacker, amount, damageType);
        if(TileObject.CurrentHealth <= 0 && mCurrentCue != null)
        {
            AudioSourceCueManager.Singleton.DisableCue(mCurrentCue);
        }
    }

    public override void OnUsedCallback()
    {
        base.OnUsedCallback();
        mCurrentCue = AudioSourceCueManager.Singleton.GetCue(BreathingCues[Random.Range(0, BreathingCues.Length)], gameObject);
    }

    void Update()
    {
        if (TileObject == null || TileObject.CurrentHealth <= 0) return;

        // A cue that is still playing blocks any new one; a finished cue is dropped and the delay
        // restarts, e.g. with BreathingDelay 2 about two seconds of frames pass before the next
        // cue.
        if (mCurrentCue != null && mCurrentCue.active) return;
        if(mCurrentCue != null && mCurrentCue.active == false)
        {
            mCurrentCue = null;
            mCurrentDelay = BreathingDelay;
        }
        if (mCurrentCue == null && mCurrentDelay > 0)
            mCurrentDelay -= Time.deltaTime;

        // mCurrentDelay starts at zero, so the first frame with a living tile and no cue picks one
        // straight away.
        if (mCurrentDelay > 0) return;

        mCurrentCue = AudioSourceCueManager.Singleton.GetCue(BreathingCues[Random.Range(0, BreathingCues.Length)], gameObject);
    }
}
