using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item Replace Element")]
public class ItemReplaceElement : ItemElement
{
public string TileReplaceType;
	public string TileReplaceEventName;
	public bool PlayReplaceEvent = false;
	
	public string[] AllowedReplaceTiles;

	//TILE
	public override void ApplyElement(Tile t)
	{
		base.ApplyElement(t);

		if (t.GridIndex < 0)
		{
			return;
		}
		
		// An empty AllowedReplaceTiles list allows every tile type.
		if (AllowedReplaceTiles.Length > 0)
		{
			bool canReplace = false;
			foreach (string types in AllowedReplaceTiles)
			{
				if (t.TileType == types)
				{
					canReplace = true;
					break;
				}
			}
			if (!canReplace)
			{
				return;
			}
		}
		
		if (PlayReplaceEvent)
		{
			TileEvent te = t.GetEventByName(TileReplaceEventName);
			if (te != null)
			{
				te.DoEvent();
				return;
			}
		}
		// Kills are counted before replacing, while the tile still holds its original blueprint.
		if (t.Blueprint.IsZombie)
		{
			Item.NumZombieKills++;
		}
		else
		{
			Item.NumSurvivorKills++;
		}
		
		//force replace - the second string is now the Id of the tile to replace with
		Item.GameGrid.ReplaceTile(
							TileReplaceType,
							t.GridIndex,
							t,
							string.Empty,
							TileReplaceType);
	}

	//LIST OF INDEXES
	public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		foreach (int index in indexes)
		{
			// Indexes off the board give no tile and are skipped.
			if (Item.GameGrid.GetTileAtIndex(index) != null)
			{
				ApplyElement(Item.GameGrid.GetTileAtIndex(index));
			}
		}
	}
}
