/// <summary>
/// Kinds of damage that tile callbacks respond to.
/// </summary>
public enum DamageType
{
    Normal,
    CureSniper, //No Damage, but no response from tile, just play bullet sound

    Cure,
    Zombie, //Used by gun items applied to the tiles

    Molotov,
    Grenade,

    None,
}

/// <summary>
/// Called when a tile event finishes.
/// </summary>
public delegate void EventCompleteCallback();
