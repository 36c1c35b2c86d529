/// <summary>
/// Actions a cinematic step can take on objects, animations, scripts, sounds and materials.
/// </summary>
public enum CinematicControlType
{
    ObjectEnable,
    ObjectDisable,

    AnimationPlay,
    AnimationStop,

    ScriptCall,

    PlaySoundCue,

    AnimationReset,
    MaterialReset,
}
