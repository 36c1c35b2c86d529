/// <summary>
/// Actions that a transition control event can perform.
/// </summary>
public enum TransitionControlType
{
    ObjectEnable,
    ObjectDisable,

    AnimationPlay,
    AnimationStop,

    ScriptCall,
}
