using UnityEngine;

/// <summary>
/// Conversion of an infected tile: once the clip has played, the tile is replaced by
/// InfectEnterType. An interrupted conversion replaces nothing.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Infected By Event")]
public class InfectedByEvent : TileEvent
{
	// The infection damage type this event answers.
	public string InfectionTypeString;
	
	Tile mParent;
	public Tile Parent { set { mParent = value; } }
	
	string mInfectEnterType;
	public string InfectEnterType { set { mInfectEnterType = value; } }
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		// The infector, when there is one, is the new tile's parent, so its TileEnterEvent plays.
		TileObject.GameGrid.ReplaceTile( mInfectEnterType, TileObject.GridIndex, mParent, string.Empty );
	}
}
