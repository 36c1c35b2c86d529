using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Tile states; the N, S, E and W suffixes give the direction of a struggle.
/// </summary>
public enum TileState
{
    Idle,
    StruggleAttackN,
    StruggleAttackS,
    StruggleAttackE,
    StruggleAttackW,
    StruggleResistN,
    StruggleResistS,
    StruggleResistE,
    StruggleResistW,
    Cower,
    TileEvent,      //A tile event is initiated which will destroy or spawn a new tile and remove this one
    Death,
    None,           //Not set
}

/// <summary>
/// The source of a tile move, used for the callbacks that follow it.
/// </summary>
public enum TileMoveType
{
    None,
    PlayerMove,     //Done by player in the beginning
    ItemExplode,    //Explosive type items
    MatchExplode,   //Victory condition explode
    EventMove,      //For script move destroyed tiles
    GridUpdate,     //Callback for moves after a move from the above types
    Outbreak,
    GridStart,
    TileAttack,
    Infection,      //Pattern of events is now random
}
