/// <summary>
/// Names three sides a button can face: top, left or right.
/// </summary>
public enum ButtonOrientation
{
    Top,
    Left,
    Right,
}
