using UnityEngine;

/// <summary>
/// A surrounder's reaction toward the enemy it helped surround. All is the fallback used when no
/// event faces the enemy's side.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Surround Event")]
public class SurroundEvent : TileEvent
{
	public InfectDirection SurroundDirection;
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		TileObject.ReturnToIdle();
	}
}
