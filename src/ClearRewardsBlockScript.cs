/*
 * One second after its block starts, a coroutine asks the grid to take all rewards.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("LevelScript/Clear Rewards Block Script")]
public class ClearRewardsBlockScript : BlockScript 
{
	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();

		StartCoroutine (DoBlockAction ());
	}

	IEnumerator DoBlockAction ()
	{
		yield return new WaitForSeconds (1f);

		mGameGrid.TakeAllRewards ();
	}
}
