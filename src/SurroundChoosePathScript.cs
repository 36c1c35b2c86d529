/*
 * Lets the player pick a route by surrounding one of several cell groups. The first PathData whose
 * CaptureIndexes are all captured switches the grid to SwapVictoryType, rewrites GridManager's
 * block transitions from its SwapData, and plays its animations and cue. mActivated limits this to
 * one path per block start.
 */
using UnityEngine;

[System.Serializable]
public class TransitionSwapData
{
	public CameraTransitionGroup OriginalGroup;
	public CameraTransitionGroup SwapGroup;
}

[System.Serializable]
public class SurroundPathData
{
	public int[] CaptureIndexes;
	public TransitionSwapData[] SwapData;
	public GameObject[] AnimationPlayObjects;
	public string ActivateCue;
}

public class SurroundChoosePathScript : BlockScript
{
	public SurroundPathData[] PathData;
	public VictoryConditionEnum SwapVictoryType;
	public VictoryConditionEnum StartVictoryType;
	
	bool mActivated;
	
	protected override void BlockStartBody()
	{
		base.BlockStartBody();
		mGameGrid.VictoryCondition = StartVictoryType;
		mActivated = false;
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
		
		// Paths are tested in array order and the loop stops at the first surrounded one, so the
		// earlier path wins when two are complete in the same update.
		foreach(SurroundPathData path in PathData)
		{
			bool surround = true;
			foreach(int i in path.CaptureIndexes)
			{
				bool cap = GridManager.Singleton.CurrentGrid.IsTileCaptured(i);
				if(cap == false)
				{
					surround = false;
				}
			}
			
			if(surround)
			{
				mActivated = true;
				mGameGrid.VictoryCondition = SwapVictoryType;
				
				foreach(TransitionSwapData swapData in path.SwapData)
				{
					// For each pair, only the first slot holding OriginalGroup is replaced.
					for(int i = 0; i < GridManager.Singleton.BlockTransitions.Length; ++i)
					{
						if(GridManager.Singleton.BlockTransitions[i] == swapData.OriginalGroup)
						{
							Debug.Log("Swapping group");
							GridManager.Singleton.BlockTransitions[i] = swapData.SwapGroup;
							break;
						}	
					}
				}
				
				foreach(GameObject obj in path.AnimationPlayObjects)
				{
					obj.animation.Play();
				}
				
				if(string.IsNullOrEmpty(path.ActivateCue) == false)
				{
					AudioSourceCueManager.Singleton.GetCue(path.ActivateCue, mGameGrid.CampaignBlock.gameObject);
				}
				
				break;
			}
		}
    }
}
