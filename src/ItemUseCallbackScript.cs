/*
 * The first item use after the block starts runs the virtual Callback hook, deactivates
 * DisableAfterItemUsed objects, then activates EnableAfter objects and plays every Animation on
 * them and their children. BlockStartBody resets the flag for the next run.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Item Use Callback Script")]
public class ItemUseCallbackScript : BlockScript
{
	protected bool mCallbackCalled;
	
	public GameObject[] DisableAfterItemUsed;
	public GameObject[] EnableAfter;
	
	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();
		
		mCallbackCalled = false;
	}
	
	public override void ItemUsed(Item i)
	{
		base.ItemUsed (i);

		if (mCallbackCalled)
			return;

		mCallbackCalled = true;

		Callback ();

		foreach (GameObject go in DisableAfterItemUsed)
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

	protected virtual void Callback ()
	{

	}
}
