// Stand-in for the EZ GUI plug-in: EZValueChangedDelegate.

/// <summary>
/// Called with the control when it is pressed (its value changes).
/// </summary>
public delegate void EZValueChangedDelegate(IUIObject obj);
