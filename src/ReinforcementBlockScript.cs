/*
 * Needs a BalanceColumnsScript on the same object. At block start it turns balancing on and swaps
 * the grid's default tile weights for ReplaceWeights. When the all-captured state of
 * CaptureIndexes changes, it plays the matching BlockData animations and cues. On full capture it
 * restores the old weights, turns balancing off and kills eligible InvisibleWildcard tiles; losing
 * the capture reapplies ReplaceWeights and balancing.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// SurroundStatus true plays this entry when all indexes become captured; false plays it when that
/// state is lost.
/// </summary>
[System.Serializable]
public class ReinforcementBlockData
{
	public bool SurroundStatus;
	public GameObject DataObject;
	public string AnimationName;
	public string CueName;
}

[AddComponentMenu("LevelScript/Reinforcement Block Script")]
[RequireComponent (typeof(BalanceColumnsScript))]
public class ReinforcementBlockScript : BlockScript {

	// settings
	public List<int> LeaveEmptyIndexes;
	public int[] CaptureIndexes;

	public ReinforcementBlockData[] BlockData;

	public List<TileWeight> ReplaceWeights;

	List<TileWeight> mStartWeights;
	bool mAllCaptured;

	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();
		
		BalanceColumnsScript balance = GetComponent <BalanceColumnsScript>();
		balance.Active = true;

		// start building weights
		mStartWeights = mGameGrid.DefaultTileWeights;
		// The previous weights are kept in mStartWeights so that full capture can restore them.
		mGameGrid.DefaultTileWeights = ReplaceWeights;
	}

	public override void BoardDropComplete ()
	{
		base.BoardDropComplete ();
	}

	protected override void UpdateBody ()
	{
		
		if (!mBlockActive || CameraDolly.Singleton.Moving)
		{
			return;
		}
		
		// wait for current moves to process
		if (GridManager.Singleton.TileMoving)
			return;
		
		bool allCaptured = true;
		
		// complete when all are captured
		foreach (int testIndex in CaptureIndexes)
		{
			bool captured = GridManager.Singleton.CurrentGrid.IsTileCaptured (testIndex);
			
			if (!captured)
			{
				allCaptured = false;
			}
		}

		// Acts only on frames where the combined state flips, so animations, cues and kills happen
		// once per change.
		if (allCaptured != mAllCaptured)
		{
			foreach (ReinforcementBlockData blockData in BlockData)
			{
				if (allCaptured == blockData.SurroundStatus)
				{
					Debug.Log ("Do anim = " + blockData.AnimationName);
					// A clip other than the default is played by name each time; the default clip
					// is restarted only when not already playing.
					if (blockData.DataObject.animation.clip.name != blockData.AnimationName)
					{
						blockData.DataObject.animation.Play (blockData.AnimationName);
					}
					else if (!blockData.DataObject.animation.isPlaying)
					{
						blockData.DataObject.animation.Play ();
					}

					if (!string.IsNullOrEmpty (blockData.CueName))
						AudioSourceCueManager.Singleton.GetCue (blockData.CueName, blockData.DataObject);
				}
			}

			BalanceColumnsScript balance = GetComponent <BalanceColumnsScript>();
			if (allCaptured)
			{
				// restore default
				mGameGrid.DefaultTileWeights = mStartWeights; 
				balance.Active = false;

				// kill all the crates that can be killed
				foreach (Tile tile in mGameGrid.GridTiles)
				{
					if (tile == null)
						continue;

					if (mGameGrid.IndexReserved (tile.GridIndex))
						continue;

					if (LeaveEmptyIndexes.Contains (tile.GridIndex))
						continue;
					
					if (tile.TileType == "InvisibleWildcard")
					{
						mGameGrid.KillTile (tile);
					}
				}
			}
			else
			{
				mGameGrid.DefaultTileWeights = ReplaceWeights;
				balance.Active = true;
			}
		}

		mAllCaptured = allCaptured;
	}
}
