/*
 * Once every CaptureIndexes cell is captured while the camera and tiles are still, plays the
 * configured surround animations and activates and force-plays each invader. It then sets
 * mActivated and disables itself, so this happens once per block start.
 */
using UnityEngine;

public class SurroundInvaderActivate : BlockScript
{
	public InvadingObject[] Invaders;
	public int[] CaptureIndexes;
	public ReinforcementBlockData[] SurroundAnimObjects;
	
	bool mActivated;
	
	protected override void BlockStartBody()
	{
		base.BlockStartBody();
		mActivated = false;
		enabled = true;
	}
	
    protected override void UpdateBody()
    {
		if(!mBlockActive || CameraDolly.Singleton.Moving || mActivated)
		{
			return;
		}
    	
        if(GridManager.Singleton.TileMoving)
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
		
		// This point is reached only while mActivated is false, so the test is true exactly when
		// all cells are captured.
		if(surround != mActivated)
		{
			foreach(ReinforcementBlockData data in SurroundAnimObjects)
			{
				if(surround == data.SurroundStatus)
				{
					Debug.Log("Do anim = " + data.AnimationName);
					// Plays the named clip when it is not the default clip; otherwise plays the
					// default only if it is not already running.
					if(data.DataObject.animation.clip.name != data.AnimationName)
					{
						data.DataObject.animation.Play(data.AnimationName);
					}
					else if(data.DataObject.animation.isPlaying == false)
					{
						data.DataObject.animation.Play();
					}
				}
			}
			
			mActivated = true;
			enabled = false;
			
			foreach(InvadingObject invader in Invaders)
			{
				invader.Activated = true;
				invader.ForcePlay();
			}
		}
    }
}
