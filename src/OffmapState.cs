/// <summary>
/// States an offmap element can be in, from idle and moving to blocked or swinging.
/// </summary>
public enum OffmapState
{
    Idle,
    Transition,
    Moving,
    Blocked,
    Swinging
}
