/*
 * When its block starts, a coroutine waits two seconds, clears the player's items if ClearAllItems
 * is set, and then gives the player the item for each name in AddItems. A name with no blueprint
 * logs an error and is skipped.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("LevelScript/Add Item Block Script")]
public class AddItemScript : BlockScript
{

	// Blocks give players items
	public bool ClearAllItems;

	public string[] AddItems;

	#region Inherited Methods

	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();
		StartCoroutine (GiveItems ());
	}
	
	IEnumerator GiveItems ()
	{

		yield return new WaitForSeconds (2f);

		if (ClearAllItems)
		{
			PlayerStatus.Singleton.ClearItems ();
		}

		foreach (string item in AddItems)
		{
			ItemBlueprint bp = BlueprintManager.Singleton.GetItemBlueprint (item);

			if (bp == null)
			{
				Debug.LogError ("Could not find item - " + item);
				continue;
			}

			PlayerStatus.Singleton.AddItem (bp);
		}
	
	}
	
	#endregion
}
