/// <summary>
/// Infection directions: none, one of four sides, or all of them.
/// </summary>
public enum InfectDirection
{
    None,

    Up,
    Down,
    Left,
    Right,

    All,
}
