using UnityEngine;

public class NarratorScript : BlockScript
{
	public string NarratorText;
	
	/// <summary>
	/// Seconds the text stays on screen.
	/// </summary>
	private const float TextTime = 4f;
	private float mTextEndTime = -1f;
	
	/// <summary>
	/// Shows NarratorText as a plain GUI label for TextTime seconds.
	/// </summary>
	protected void DoNarratorText()
	{
		mTextEndTime = Time.time + TextTime;
	}
	
	void OnGUI()
	{
		if(Time.time < mTextEndTime)
		{
			GUILayout.Label(NarratorText);
		}
	}
}
