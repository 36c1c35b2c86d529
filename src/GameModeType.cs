/// <summary>
/// Two game modes: the campaign and the survivor base.
/// </summary>
public enum GameModeType
{
    Campaign,
    SurvivorBase
}
