using UnityEngine;

public class NarratorScript : BlockScript
{
	public string NarratorText;
	
	/// <summary>
	/// Has no body, so callers currently show nothing.
	/// </summary>
	protected void DoNarratorText()
	{
	}
}
