// Stand-in for the EZ GUI plug-in: UIButton.
using UnityEngine;

/// <summary>
/// A clickable button. A click (here <see cref="Press"/>) calls <see cref="methodToInvoke"/> on
/// <see cref="scriptWithMethodToInvoke"/> and the value-changed delegate.
/// </summary>
public class UIButton : MonoBehaviour, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";

	EZValueChangedDelegate mChangeDelegate;

	public void SetValueChangedDelegate(EZValueChangedDelegate del)
	{
		mChangeDelegate = del;
	}

	/// <summary>
	/// Does what the plug-in does when the button is clicked; the host calls it.
	/// </summary>
	public void Press()
	{
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.SendMessage(methodToInvoke);
		}
		if (mChangeDelegate != null)
		{
			mChangeDelegate(this);
		}
	}
}
