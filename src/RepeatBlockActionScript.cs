/*
 * Runs the grid action ActionName after a random number of player actions, then again after each
 * further random count, up to MaxActions times.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Repeat Block Action")]
public class RepeatBlockActionScript : BlockScript
{
	public int FirstActionMin;
	public int FirstActionMax;
	public int RepeatActionMin;
	public int RepeatActionMax;
	public string ActionName;
	/// <summary>
	/// Zero or below means no limit: the early return requires MaxActions above zero, and
	/// mRemainingActions is only decremented while it is positive.
	/// </summary>
	public int MaxActions = -1;
	
	private int mActionCountdown;
	private int mRemainingActions;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		// With ints, Random.Range excludes the maximum, so FirstActionMin 3 and FirstActionMax 6
		// give a count of 3, 4 or 5.
		mActionCountdown = Random.Range(FirstActionMin, FirstActionMax);
		mRemainingActions = MaxActions;
    }
	
	public override void PlayerAction(int startCount, int numActions)
	{
		base.PlayerAction(startCount, numActions);
		
		if(MaxActions > 0 && mRemainingActions <= 0)
		{
			return;
		}
		
		mActionCountdown -= numActions;
		
		if(mActionCountdown > 0)
		{
			return;
		}
		
		if(mRemainingActions > 0)
		{
			--mRemainingActions;
		}
		
		mActionCountdown = Random.Range(RepeatActionMin, RepeatActionMax);
		mGameGrid.DoGridAction(ActionName);
	}
}
