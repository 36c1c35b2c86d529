/// <summary>
/// Ways a level can be lost: enemy percentage, defended target, items, or script.
/// </summary>
public enum DefeatConditionEnum
{
    EnemyPercent,
    DefendTarget,
    OutOfItems,
    Scripted,
}
