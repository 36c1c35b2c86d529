/// <summary>
/// Bundles blueprint id, index, parent, effect, item type and flags for creating a tile.
/// </summary>
public struct TileCreationArgs
{
    public string BlueprintId;
    public int Index;
    public Tile Parent;
    public string TileReplaceEffect;
    public bool ReportKill;
    public string ItemType;
    public bool PlayEnterAnimation;
}
