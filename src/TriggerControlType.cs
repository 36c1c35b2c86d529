/// <summary>
/// Actions that a trigger control event can perform.
/// </summary>
public enum TriggerControlType
{
    ObjectEnable,
    ObjectDisable,

    AnimationPlay,
    AnimationStop,

    MoveTo,

    ScriptCall,
}
