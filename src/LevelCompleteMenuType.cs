/// <summary>
/// Which completion menu to show: chapter, act or survival complete.
/// </summary>
public enum LevelCompleteMenuType
{
    ChapterComplete,
    ActComplete,
    SurvivalComplete,
}
