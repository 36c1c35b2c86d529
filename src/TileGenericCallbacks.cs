/// <summary>
/// Callback types: a plain one, and one taking a tile, amount and damage type.
/// </summary>
public delegate void TileCallback();
public delegate void TileDamageCallback(Tile tile, float val, string damageType);
