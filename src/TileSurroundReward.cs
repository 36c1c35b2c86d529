/*
 * Holds an item reward name for a tile and has no behavior of its own.
 */
using UnityEngine;

public class TileSurroundReward : MonoBehaviour {

    public string ItemReward;

}
