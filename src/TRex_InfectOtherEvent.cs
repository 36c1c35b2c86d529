/*
 * Infects the grid cell in InfectIndex, set by the boss before queuing, instead of a plain
 * neighbour. It runs only as the tile's active event and restores the previous damage type
 * override after applying its own.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/TRex/TRex Infect Other Event")]
public class TRex_InfectOtherEvent : InfectOtherEvent
{
	public int InfectIndex;
	
	protected override void DoInfectOtherEvent()
	{
		if (TileObject.ActiveEvent != this)
			return;
		
		string damageTypeOverride = TileObject.TileInfection.InfectionDamageTypeOverride;
		
		if (!string.IsNullOrEmpty(InfectDamageTypeOverride))
		{
			TileObject.TileInfection.InfectionDamageTypeOverride = InfectDamageTypeOverride;
		}
		
		TileObject.TileInfection.InfectDirection = InfectDirection;
		TileObject.GameGrid.InfectNeighbor(TileObject.TileInfection, InfectDirection, InfectIndex);
		
		TileObject.TileInfection.InfectionDamageTypeOverride = damageTypeOverride;
	}
}
