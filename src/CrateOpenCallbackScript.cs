/*
 * On the first crate opened after the block starts, runs the virtual Callback hook and deactivates
 * DisableAfter objects. It then activates EnableAfter objects and plays every Animation on each of
 * them and their children. BlockStartBody clears the flag so the sequence can run again after a
 * restart.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Crate Open Callback Script")]
public class CrateOpenCallbackScript : BlockScript 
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
	
	public override void CrateOpened ()
	{
		base.CrateOpened ();
		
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

			Animation[] kids = go.GetComponentsInChildren<Animation> ();
			foreach (Animation child in kids)
			{
				child.Play ();
			}
		}
	}
}
