// Stand-in for the EZ GUI plug-in: UIListButton.

/// <summary>
/// A button that is an item of a UIScrollList.
/// </summary>
public class UIListButton : UIButton
{
}
