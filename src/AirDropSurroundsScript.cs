/*
 * Block script type that adds nothing of its own to BlockScript.
 */
using UnityEngine;

public class AirDropSurroundsScript : BlockScript {

}
