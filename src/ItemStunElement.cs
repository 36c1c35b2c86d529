using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Stuns each target through its StunEvent named StunType; tiles without one are skipped.
/// </summary>
[AddComponentMenu("Items/Item Stun Element")]
public class ItemStunElement : ItemElement
{
	public float StunDuration;
	public int StunMoves;
	public string StunType;
	
	//LIST OF INDEXES
	public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		
		foreach (int index in indexes)
		{
			// A cell left empty by a kill while the drop is held, or one off the board, has no tile.
			Tile t = Item.GameGrid.GetTileAtIndex(index);
			StunEvent te = t == null ? null : t.GetEventByName(StunType) as StunEvent;
			if (te == null)
			{
				continue;
			}
			
			// StunMoves takes precedence; with both zero the event keeps its own settings.
			if (StunMoves > 0)
			{
				te.StunMoves = StunMoves;
			}
			else if (StunDuration > 0.0f)
			{
				te.StunDuration = StunDuration;
			}
			
			te.DoEvent();
		}
	}
	
	//TILE
	public override void ApplyElement(Tile t)
	{
		base.ApplyElement(t);
	}

}
