/*
 * When the invader that finishes is TriggeringObject, sets StartActivated on every object in
 * ActivateObjects. Any other invader finishing changes nothing here.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Linked Block Invader Activate Script")]
public class LinkedBlockInvaderActivateScript : BlockScript {

	public InvadingObject TriggeringObject;
	public InvadingObject[] ActivateObjects;

	#region Interface Methods

	public override void InvaderFinished (InvadingObject invader)
	{
		base.InvaderFinished (invader);

		if (invader == TriggeringObject)
		{
			foreach (InvadingObject activateObject in ActivateObjects)
			{
				activateObject.StartActivated = true;
			}
		}
	}

	#endregion
}
