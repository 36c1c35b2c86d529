/// <summary>
/// Three level kinds: campaign, skirmish and tutorial.
/// </summary>
public enum LevelTypeEnum
{
    Campaign,
    Skirmish,
    Tutorial,
}
