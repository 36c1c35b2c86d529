/*
 * A ground-pound event that, after a delay, infects a random share of the board's friend tiles.
 * DoEventBody starts the EventDamage coroutine only when this is the active event. After
 * EventDamageTime seconds the coroutine checks that again, collects the friend indexes and infects
 * ReplacePercent of them with the types from EventData. The tile returns to idle when the event
 * ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GorillaGroundPoundEvent : TileEvent 
{
   	private GorillaGroundPoundEventData mEventData;
	public GorillaGroundPoundEventData EventData 
    { 
		get { return mEventData; }
		set { mEventData = value; }
	}
	/// <summary>
	/// Seconds to wait after the event starts before the damage is applied.
	/// </summary>
	public float EventDamageTime = 0.0f;

	protected override void DoEventBody () 
		{
        base.DoEventBody();

        if( TileObject.ActiveEvent != this ) { return; }
		
		StartCoroutine( EventDamage() );
	}

    protected override void EndEventBody()
    {
        base.EndEventBody();
        TileObject.ReturnToIdle();
    }

	IEnumerator EventDamage()
	{
		yield return new WaitForSeconds( EventDamageTime );
		
		// The event may have been interrupted or replaced during the wait.
		if( TileObject.ActiveEvent != this ) { yield break; }

        List<int> indexes = new List<int>(64);
		TileObject.GameGrid.FindTiles( ref indexes, GlobalData.DefaultFriendTypes );
		
		// EventData must be set before the delay ends. The loop compares an int with this float,
		// so a fraction rounds up: 0.25 of 10 friends is 2.5, i runs 0, 1 and 2, and three tiles
		// are infected. With no friends nothing happens.
		float numToReplace = EventData.ReplacePercent * (float)indexes.Count;
		List<int> usedIndexes = new List<int>( indexes.Count );
		
		for(int i = 0; i < numToReplace; i++)
		{
			int replaceIndex = -1;
			// Starting at -1 forces at least one draw, and drawing again until the index is unused
			// infects each tile only once.
			while( replaceIndex < 0 || usedIndexes.Contains(replaceIndex) )
			{
				replaceIndex = indexes[ Random.Range( 0, indexes.Count ) ];
			}
			
			TileObject.GameGrid.InfectTile( replaceIndex, 100.0f, EventData.GroundPoundDamageType,
										   EventData.GroundPoundReplaceType );
			usedIndexes.Add( replaceIndex );
		}
		
	}
}
