/*
 * When the event's animation completes, and only while it is still the tile's active event, a
 * coroutine asks the grid for matching friend-type tiles. It drops a FallingExploda instant item
 * on each, 0.3 seconds apart. Ending the event returns the tile to idle.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Tile/Tile Event/TRex/TRex Pillaer Slam Event")]
public class TRex_PillarSlamEvent : TileEvent
{
	protected override void EventAnimationCompleteBody()
	{
		if (TileObject.ActiveEvent != this)
			return;
		
		base.EventAnimationCompleteBody();
		
		StartCoroutine(DropCoroutine());
	}
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
			
		TileObject.ReturnToIdle();
	}
	
	IEnumerator DropCoroutine()
	{
		List<int> indexes = new List<int>(8);
		TileObject.GameGrid.FindTiles(ref indexes, 3, GlobalData.DefaultFriendTypes);
		
		if (indexes.Count <= 0)
			yield break;
		
		foreach(int index in indexes)
		{
			PlayerStatus.Singleton.UseInstantItem(index, "FallingExploda", false);
			yield return new WaitForSeconds(0.3f);
		}
	}
}
