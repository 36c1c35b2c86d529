/// <summary>
/// Actions an invader step can take on objects, animations or scripts.
/// </summary>
public enum InvaderControlType
{
    ObjectEnable,
    ObjectDisable,

    AnimationPlay,
    AnimationStop,

    Script,
}
