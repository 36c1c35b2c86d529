using UnityEngine;

/// <summary>
/// Entry clip of a tile that replaced another one, chosen by Tile.ReportParent from the parent's
/// tile type ("all" for any) and, when EnterTileDamageTypes is set, its last damage type.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Tile Enter Event")]
public class TileEnterEvent : TileEvent
{
	public string[] EnterTileDamageTypes;
	public string[] EnterTileTypes;
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		TileObject.ReturnToIdle();
	}
}
