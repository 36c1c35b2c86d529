using System;
using UnityEngine;
using System.Collections;

[AddComponentMenu("Tile/Tile Event/Health Trigger ROOT")]
public class HealthTriggerEvent : TileEvent
{
	public float PercentChance;
	public int HealthTriggerMax;
	public int HealthTriggerMin;
	
    override public string ToString()
    {
		return string.Format("HealthTriggerEvent: ObjectName={0}]", name);
    }
	
	protected override void StartBody ()
	{
        base.StartBody();
	}
	
    public bool TestEvent( float healthChange )
    {
        float targetHealth = TileObject.GetCurrentHealth();

		// This fires only when the current health is within the range from Min to Max inclusive.
		if( targetHealth > HealthTriggerMax || targetHealth < HealthTriggerMin )
		{
			return false;
		}
		
		// AdjustHealth passes the change it has just applied (negative for damage), so this is the
		// health before the hit, which must be at least HealthTriggerMax. For example, with Max 50,
		// a hit from 100 to 50 gives 50 - (-50) = 100 and goes on; one from 45 to 40 gives 45.
		if( targetHealth - healthChange < HealthTriggerMax )
		{
			return false;
		}
		
		// A chance of 1 or more always passes. For example, 0.3 passes about 30% of the time.
		if( PercentChance < 1.0f )
		{
			if( UnityEngine.Random.value > PercentChance )
			{
				return false;	
			}
		}
        return true;
    }

    protected virtual void DoHealthTriggerEvent()
    {
        if (TileObject.ActiveEvent != this) { return; }

        TileObject.ClearTileEvent(this);
        EndEvent();
    }

    protected override void DoEventBody()
    {
        base.DoEventBody();

        if (EventAnimations.Length == 0)
        {
            DoHealthTriggerEvent();
        }
        else
        {
            StartCoroutine(CheckHealthTriggerEvent());
        }
    }

    IEnumerator CheckHealthTriggerEvent()
    {
        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        DoHealthTriggerEvent();
    }
}
