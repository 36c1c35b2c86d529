/*
 * Defines surround event and test kinds, and a struct pairing a surround index with its type name.
 */
using System;

public enum SurroundEventEnum
{
    None,
    AddItem, //name = item prefab source, amount + 1
}

public enum SurroundTestType
{
    None,
    Damage,
    LevelObjective,
}

public struct SurroundData
{
    public int SurroundIndex;
    public String SurroundType;
}
