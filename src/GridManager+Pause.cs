/*
 * Holds the pause flag that PauseGame and UnpauseGame set alongside Time.timeScale.
 */
using UnityEngine;

public partial class GridManager : MonoBehaviour {
    private bool mGamePaused;
}
