/*
 * Swaps OriginalGroup for SwapGroup in GridManager.BlockTransitions when an invader finishes and
 * ChangeOnInvaderFinish is set. ResetTransitions swaps it back.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Transition Change Script")]
public class TransitionChangeScript : BlockScript
{
	public CameraTransitionGroup OriginalGroup;
	public CameraTransitionGroup SwapGroup;
	public bool ChangeOnInvaderFinish;
	
	public override void InvaderFinished (InvadingObject invader)
	{
		base.InvaderFinished(invader);
		
		if(ChangeOnInvaderFinish)
		{
			// Only the first matching slot changes, so if OriginalGroup is listed twice its later
			// entries stay. ResetTransitions likewise restores only the first SwapGroup slot it
			// finds.
			for(int i = 0; i < GridManager.Singleton.BlockTransitions.Length; ++i)
			{
				if(GridManager.Singleton.BlockTransitions[i] == OriginalGroup)
				{
					Debug.Log("Swapping group");
					GridManager.Singleton.BlockTransitions[i] = SwapGroup;
					break;
				}	
			}
		}
	}
	
	public void ResetTransitions()
	{
		for(int i = 0; i < GridManager.Singleton.BlockTransitions.Length; ++i)
		{
			if(GridManager.Singleton.BlockTransitions[i] == SwapGroup)
			{
				Debug.Log("Resetting group");
				GridManager.Singleton.BlockTransitions[i] = OriginalGroup;
				break;
			}	
		}
	}
}
