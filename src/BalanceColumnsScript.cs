/*
 * After each board drop, collects the free invisible tiles and the movable character tiles. When a
 * filled row number is below the highest open row number, it swaps movable tiles into the free
 * slots. A tile's row is its grid index divided by the column count. Active lets another script
 * switch balancing on or off. BlockStartBody must run before BoardDropComplete, because it creates
 * the lists.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LevelScript/Balance Columns")]
public class BalanceColumnsScript : BlockScript 
{

	public List<int> LeaveEmptyIndexes;

	private List<int> mEmptyIndexes;
	private List<int> mMoveableIndexes;

	private int mHighestFilledRow = -1;
	private int mHighestOpenRow = -1;
	private int mLowestOpenRow = 8;	// ugg hard coded
	private int mLowestFilledRow = 8;

	private bool mActive = true;
	public bool Active
	{
		get { return mActive; }
		set { mActive = value; }
	}

	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();

		mEmptyIndexes = new List<int> (mGameGrid.GridTiles.Length - LeaveEmptyIndexes.Count);
		mMoveableIndexes = new List<int> (mGameGrid.GridCount - mEmptyIndexes.Capacity);
	}

	public override void BoardDropComplete ()
	{
		base.BoardDropComplete ();

		if (!Active)
		{
			return;
		}

		// get values
		mHighestOpenRow = -1;
		mHighestFilledRow = -1;
		// Starting at NumberOfRows, one past any real row, means the first tile found in any row
		// sets the minimum.
		mLowestOpenRow = mGameGrid.NumberOfRows;
		mLowestFilledRow = mGameGrid.NumberOfRows;
		mEmptyIndexes.Clear ();
		mMoveableIndexes.Clear ();

		foreach (Tile tile in mGameGrid.GridTiles)
		{
			if (tile == null)
				continue;

			int r = tile.GridIndex / mGameGrid.NumberOfColumns;

			// Invisible tiles are candidate empty slots unless they are listed in
			// LeaveEmptyIndexes or reserved by the grid.
			if (tile.TileType == "InvisibleWildcard" || tile.TileType == "InvisibleNonWildcard")
			{
				if (LeaveEmptyIndexes.Contains (tile.GridIndex))
					continue;
				if (mGameGrid.IndexReserved (tile.GridIndex))
					continue;

				if (r < mLowestOpenRow)
					mLowestOpenRow = r;
				if (r > mHighestOpenRow)
					mHighestOpenRow = r;


				mEmptyIndexes.Add (tile.GridIndex);
			}
			else if (tile.TileType == "CopTile" || tile.TileType == "CivTile" ||
					tile.TileType == "ScienceTile" || tile.TileType == "SoldierTile" ||
					tile.TileType == "HazmatTile")
			{
				// Tiles with an active event or a lock are never moved, but they still widen the
				// filled row range.
				if (tile.ActiveEvent == null && !tile.IsLocked)
					mMoveableIndexes.Add (tile.GridIndex);

				if (r > mHighestFilledRow)
					mHighestFilledRow = r;
				if (r < mLowestFilledRow)
					mLowestFilledRow = r;
			}
		}
		
		bool shouldBalance = false;

		// lowest filled must be higher up than the highest open
		if (mLowestFilledRow < mHighestOpenRow && mHighestOpenRow > 0)
		{
			shouldBalance = true;

		}

		if (!shouldBalance || mMoveableIndexes.Count == 0 || mEmptyIndexes.Count == 0)
		{
			return;
		}

		// all the tiles are accounted for
		// now pair each movable with an empty index
		// each time a pair is made we can remove both from list
		while (true)
		{

			// swap the tiles
			mGameGrid.SwapTiles (mMoveableIndexes [0], mEmptyIndexes [mEmptyIndexes.Count - 1],
				TileMoveType.GridUpdate);
			
			// remove from lists
			mMoveableIndexes.RemoveAt (0);
			mEmptyIndexes.RemoveAt (mEmptyIndexes.Count - 1);
			
			if (mMoveableIndexes.Count == 0 || mEmptyIndexes.Count == 0)
				break;
			
			// Each pass pairs the first movable with the last empty. Pairing stops once the next
			// movable is no longer in both an earlier row and an earlier index than the next
			// empty.
			int movableRow = mMoveableIndexes [0] / mGameGrid.NumberOfColumns;
			int tileRow = mEmptyIndexes [mEmptyIndexes.Count - 1] / mGameGrid.NumberOfColumns;
			
			if (movableRow >= tileRow)
				break;
			
			if (mMoveableIndexes [0] >= mEmptyIndexes [mEmptyIndexes.Count - 1])
				break;
		}
	}
}
