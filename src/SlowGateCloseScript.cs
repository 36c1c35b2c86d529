/*
 * Counts SurroundTime down only in frames where every CaptureIndexes tile is captured and neither
 * the camera nor any tile is moving. When the time runs out, it switches the grid to
 * NewVictoryCondition and turns off-map off.
 */
using UnityEngine;

public class SlowGateCloseScript : BlockScript
{
	public int[] CaptureIndexes;
	public float SurroundTime;
	public VictoryConditionEnum NewVictoryCondition;
	public VictoryConditionEnum StartVictoryCondition;
	
	float mRemainingTime;
	
    protected override void BlockStartBody()
    {
        base.BlockStartBody();
		mRemainingTime = SurroundTime;
		mGameGrid.VictoryCondition = StartVictoryCondition;
		mGameGrid.OffmapEnabled = true;
    }
	
    protected override void UpdateBody()
    {
		if(!mBlockActive)
		{
			return;
		}
    	
		if(CameraDolly.Singleton.Moving)
		{
			return;
		}
		
        if(GridManager.Singleton.TileMoving)
        {
            return;
        }
		
		if(mRemainingTime <= 0.0f)
		{
			return;
		}
		
		bool surround = true;
		foreach(int i in CaptureIndexes)
		{
			bool cap = GridManager.Singleton.CurrentGrid.IsTileCaptured(i);
			if(cap == false)
			{
				surround = false;
			}
		}
	
		if(surround)
		{
			// The timer pauses rather than resets when a capture is lost, so surrounds of 1 and 2
			// seconds together use up a SurroundTime of 3.
			mRemainingTime -= Time.deltaTime;
		}
		
		if(mRemainingTime <= 0.0f)
		{
			mGameGrid.VictoryCondition = NewVictoryCondition;
			mGameGrid.OffmapEnabled = false;
		}
    }
}
