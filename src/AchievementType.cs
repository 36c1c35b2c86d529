/// <summary>
/// Lists the kinds of achievement: a custom kind, kill, item-use, event, infection and survivor
/// counts, and single actions.
/// </summary>
public enum AchievementType
{
    Custom,

    TotalKills,
    BlockKills,
    SingleSurround,

    TotalItemUse,
    BlockItemUse,

    ItemKillsSingle,
    ItemKillsBlock,
    ItemKillsTotal,

    TotalEvents,
    BlockEvents,

    InfectionSingleBlock,
    InfectionTotal,

    SurvivorKillsTotal,

    KillZombie,
    KillSurvivor,
    UseItem,
}
