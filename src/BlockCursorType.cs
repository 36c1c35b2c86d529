/*
 * Two cursor modes for blocks: moving tiles, or using items only.
 */
using UnityEngine;

public enum BlockCursorType
{
    TileMove,

    ItemOnly,
}
