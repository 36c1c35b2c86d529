/*
 * Counts player actions down until the countdown runs out. It then picks a random unused index
 * from GridIndexes, asks the grid to perform ActionName there, and rolls a new countdown from the
 * repeat range. An index is marked used when the action succeeds, or when it fails on an
 * InvisibleWildcard tile. Once every index is used, further actions are ignored.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("LevelScript/BlockLocationUseActionScript")]
public class BlockLocationUseActionScript : BlockScript {

	public int[] GridIndexes;
	public int FirstActionMin;
	public int FirstActionMax;
	public int RepeatActionMin;
	public int RepeatActionMax;
	public string ActionName;

	List<int> mUsedIndexes;

	int mActionCountdown;

	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();

		if (mUsedIndexes == null)
		{
			mUsedIndexes = new List<int> (GridIndexes.Length);
		}
		else
		{
			mUsedIndexes.Clear ();
		}

		// Random.Range with int arguments excludes the max, so FirstActionMax itself is never
		// rolled.
		mActionCountdown = Random.Range (FirstActionMin, FirstActionMax);

	}

	public override void PlayerAction (int startCount, int numActions)
	{
		base.PlayerAction (startCount, numActions);

		if (mUsedIndexes.Count == GridIndexes.Length)
			return;

		mActionCountdown -= numActions;

		if (mActionCountdown > 0)
			return;

		mActionCountdown = Random.Range (RepeatActionMin, RepeatActionMax);

		int rolledIndex = -1;

		while (rolledIndex < 0 || mUsedIndexes.Contains (rolledIndex))
		{
			rolledIndex = GridIndexes [Random.Range (0, GridIndexes.Length)];
		}

		if (mGameGrid.DoGridAction (ActionName, rolledIndex))
		{
			mUsedIndexes.Add (rolledIndex);
		}
		else
		{
			// we want to remove the heart tiles as well
			Tile t = mGameGrid.GridTiles[rolledIndex];
			if (t.TileType == "InvisibleWildcard")
			{
				mUsedIndexes.Add (rolledIndex);
			}
		}
	}
}
