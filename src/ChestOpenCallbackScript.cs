/*
 * On the first chest opened after the block starts, runs the virtual Callback hook for subclasses,
 * then deactivates DisableAfter objects and activates EnableAfter objects. Later chest openings do
 * nothing until BlockStartBody resets the flag.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Chest Open Callback Script")]
public class ChestOpenCallbackScript : BlockScript 
{

	protected bool mCallbackCalled;
	
	public GameObject[] DisableAfter;
	public GameObject[] EnableAfter;
	
	// This should be virtual and override in any level script which derives from this...
	protected virtual void Callback ()
	{	
	}
	
	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();
		
		mCallbackCalled = false;
	}
	
	public override void ChestOpened ()
	{
		base.ChestOpened ();
		
		if (mCallbackCalled)
			return;
		
		mCallbackCalled = true;
		
		Callback ();
		
		foreach (GameObject go in DisableAfter)
		{
			if (go == null)
				continue;

			go.SetActiveRecursively(false);
		}
		
		foreach (GameObject go in EnableAfter)
		{
			if (go == null)
				continue;
		
			go.SetActiveRecursively(true);
		}
	}
}
