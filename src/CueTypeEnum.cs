/// <summary>
/// Five kinds of sound cue, from aggressive and attack to death and surround.
/// </summary>
public enum CueTypeEnum
{
    Aggressive,
    Attack,
    Damaged,
    Death,
    Surround
}
