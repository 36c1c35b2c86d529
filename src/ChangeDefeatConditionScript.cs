/*
 * Whenever any invader finishes, sets the grid's defeat condition to NewDefeatCondition, whichever
 * invader it was.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Change Defeat Condition Script")]
public class ChangeDefeatConditionScript : BlockScript {

	public DefeatConditionEnum NewDefeatCondition;
	public bool ChangeAfterInvader;


	#region Interface Methods

	public override void InvaderFinished (InvadingObject invader)
	{
		base.InvaderFinished (invader);

		mGameGrid.DefeatCondition = NewDefeatCondition;
	}

	#endregion
}
