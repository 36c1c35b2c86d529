using UnityEngine;

/// <summary>
/// Main-menu controller. While a level loads it animates the loading label: "Loading",
/// "Loading.", "Loading..", "Loading..." and round again.
/// </summary>
public class MainMenuIPad : MonoBehaviour
{
	public TextMesh LoadingText;

	int mNumDotsActive = 0;
	int mMaxDots = 3;

	public void LoadingTextUpdate()
	{
		if (!LoadingText)
			return;

		mNumDotsActive++;
		if (mNumDotsActive > mMaxDots)
		{
			mNumDotsActive = 0;
		}

		LoadingText.text = "Loading" + new string('.', mNumDotsActive);
	}
}
