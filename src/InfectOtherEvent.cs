using UnityEngine;

/// <summary>
/// The infector's attack on a neighbour, run by TileInfection in place of the plain grid infection.
/// The infection happens when the clip ends; the infection cycle then starts over.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Infect Other Event")]
public class InfectOtherEvent : TileEvent
{
	// The side this event attacks; All means any side, told through RequestDirection.
	public InfectDirection InfectDirection;
	public string InfectDamageTypeOverride;
	
	InfectDirection mRequestDirection = InfectDirection.None;
	public InfectDirection RequestDirection { set { mRequestDirection = value; } }
	
	protected override void EventAnimationCompleteBody()
	{
		base.EventAnimationCompleteBody();
		
		DoInfectOtherEvent();
	}
	
	protected virtual void DoInfectOtherEvent()
	{
		InfectDirection direction = InfectDirection;
		if ( direction == InfectDirection.All )
		{
			direction = mRequestDirection;
		}
		
		// The override applies to this infection only, as in the subclasses.
		string damageTypeOverride = TileObject.TileInfection.InfectionDamageTypeOverride;
		if ( !string.IsNullOrEmpty( InfectDamageTypeOverride ) )
		{
			TileObject.TileInfection.InfectionDamageTypeOverride = InfectDamageTypeOverride;
		}
		
		// The cell may have emptied while the clip played; -1 then lets the grid drop the attempt.
		Tile target = TileObject.GameGrid.GetTileAtDirectionIndex( TileObject.GridIndex, direction );
		TileObject.GameGrid.InfectNeighbor( TileObject.TileInfection, direction, target != null ? target.GridIndex : -1 );
		
		TileObject.TileInfection.InfectionDamageTypeOverride = damageTypeOverride;
	}
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		TileObject.TileInfection.ResetInvasionTime();
		TileObject.ReturnToIdle();
	}
	
	protected override void InterruptEventBody()
	{
		base.InterruptEventBody();
		
		// Without a reset the due infection would start this event again at once.
		TileObject.TileInfection.ResetInvasionTime();
	}
}
