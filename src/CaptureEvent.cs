/*
 * A tile event that adds no behavior of its own to TileEvent and is listed in the component menu
 * as Capture.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Event/Capture")]
public class CaptureEvent : TileEvent
{

}
