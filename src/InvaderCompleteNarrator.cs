/*
 * Shows the narrator text for four seconds whenever an invader finishes.
 */
using UnityEngine;

[AddComponentMenu("Narrator/Invader Complete")]
public class InvaderCompleteNarrator : NarratorScript
{	
	public override void InvaderFinished (InvadingObject invader)
	{
		base.InvaderFinished(invader);
		DoNarratorText();
	}
}
