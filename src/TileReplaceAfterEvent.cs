using UnityEngine;

/// <summary>
/// Plays its clip and then replaces the tile by TileReplaceId, as the item would have done at
/// once. The item sets both fields; events run by name alone keep the inspector values.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Tile Replace After Event")]
public class TileReplaceAfterEvent : TileEvent
{
	public string TileReplaceDamageType;
	public string TileReplaceId;
	
	protected override void DoEventBody()
	{
		base.DoEventBody();
		
		// As a stun does, it keeps the tile from attacking, whose attack would cut it short.
		if ( TileObject.TileInfection != null )
		{
			TileObject.TileInfection.InfectionPaused = true;
		}
	}
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		TileObject.GameGrid.ReplaceTile( TileReplaceId, TileObject.GridIndex, TileObject, string.Empty, TileReplaceDamageType );
	}
}
