/*
 * Reacts to the first TileSurround after each block start. It calls the virtual Callback for
 * subclasses, then hides DisableAfterSurroundObjects and shows EnableAfterSurroundObjects, playing
 * every Animation under each shown object. BlockStartBody restores the opposite layout and clears
 * the flag.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Surround Callback Script")]
public class SurroundCallbackScript : BlockScript
{
	protected bool mCallbackCalled;
	public GameObject[] DisableAfterSurroundObjects;
	public GameObject[] EnableAfterSurroundObjects;
	
    public override void TileSurround(Tile t)
    {
        base.TileSurround(t);
		if(mCallbackCalled)
		{
			return;
		}
		
		mCallbackCalled = true;
		Callback();
		
		foreach(GameObject obj in DisableAfterSurroundObjects)
		{
			// Null entries are skipped in every loop here, so empty inspector slots are allowed.
			if(obj == null)
			{
				continue;
			}
			
			obj.SetActiveRecursively(false);
		}
		
		foreach(GameObject obj in EnableAfterSurroundObjects)
		{
			if(obj == null)
			{
				continue;
			}
			
			obj.SetActiveRecursively(true);
			
			Animation[] anims = obj.GetComponentsInChildren<Animation>();
			foreach(Animation anim in anims)
			{
				anim.Play();
			}
		}
    }
	
	protected virtual void Callback()
	{
	}
	
	protected override void BlockStartBody()
	{
		base.StartBody();
		mCallbackCalled = false;
		
		foreach(GameObject obj in DisableAfterSurroundObjects)
		{
			if(obj == null)
			{
				continue;
			}
			
			obj.SetActiveRecursively(true);
		}
		
		foreach(GameObject obj in EnableAfterSurroundObjects)
		{
			if(obj == null)
			{
				continue;
			}
			
			obj.SetActiveRecursively(false);
		}
	}
}
