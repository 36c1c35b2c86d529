/// <summary>
/// How a replacement is chosen: not at all, at random, or by cursor selection.
/// </summary>
public enum ReplacementMethod
{
    None,
    Random,
    CursorSelect,
}
