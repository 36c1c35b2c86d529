/*
 * Replaces the grid's DefaultTileWeights with NewTileWeights once the camera dolly stops moving.
 * When ChangeOnInvaderFinish is set, it also replaces them each time an invader finishes.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LevelScript/Tile Weights Change Script")]
public class TileWeightsChangeScript : BlockScript
{
	public List<TileWeight> NewTileWeights;
	public bool ChangeOnInvaderFinish;
	public bool ChangeAfterCameraFinish;
	
	protected override void UpdateBody()
	{
		base.UpdateBody();
		// Clearing enabled only affects later frames; the camera check below still runs in this
		// call.
		if(!ChangeAfterCameraFinish)
		{
			enabled = false;
		}
		
		if(CameraDolly.Singleton.Moving == false)
		{
			enabled = false;
			mGameGrid.DefaultTileWeights = NewTileWeights;
		}
	}
	
	public override void InvaderFinished (InvadingObject invader)
	{
		base.InvaderFinished(invader);
		
		if(ChangeOnInvaderFinish)
		{
			mGameGrid.DefaultTileWeights = NewTileWeights;
		}
	}
}
