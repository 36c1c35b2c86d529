/// <summary>
/// Conditions under which a level counts as won.
/// </summary>
public enum VictoryConditionEnum
{
    EnemyCleared, //Normal clear all tiles on grid
    OffmapAndEnemyCleared, //Clear all tiles on grid and all items in holding area
    CaptureTarget, //Grab a tile with a moved target condition applied
    TilesPlaced, //Mark a number of tiles to be moved to a location, ignore all other tiles
    TilesPlacedEnemyCleared, //Same, but clear all non-target tiles as well
    Scripted, //Won't end on a certain condition, will only check it you use the event for it
}
