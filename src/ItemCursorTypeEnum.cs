/// <summary>
/// Two item cursor modes: the default one and an instant one.
/// </summary>
public enum ItemCursorTypeEnum
{
    Default,
    Instant,
}
