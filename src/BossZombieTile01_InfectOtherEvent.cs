/*
 * Infects the grid cell stored in InfectIndex, which the boss sets before queuing this event,
 * rather than a plain neighbour. It acts only while it is the tile's active event. Any
 * InfectDamageTypeOverride applies to that one infection before the previous override is restored.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/Boss Zombie 01/Infect Other Event")]
public class BossZombieTile01_InfectOtherEvent : InfectOtherEvent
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
