using UnityEngine;

/// <summary>
/// Turns on and triggers the fountain once every capture tile has been captured.
/// </summary>
public class FountainStartBlockThing : BlockScript
{
    public int[] CaptureIndexes; // The tiles the player needs to capture
    public GameObject FountainObject; // The fountain that needs to blast stuff

    private bool mActivated; // Marked true once we are surrounded and handled input once

    protected override void BlockStartBody() {
        base.BlockStartBody();

        mActivated = false;

        enabled = true;

        // Kept inactive so the fountain is hidden until the surround completes.
        FountainObject.SetActiveRecursively(false);
    }

    protected override void UpdateBody() {
        // don't execute this code when this block is not activated or we have already been activated
        if (!mBlockActive || CameraDolly.Singleton.Moving || mActivated) {
            // Skips while the camera or a tile is moving so captures are read from a settled grid.
            return;
        } else if (GridManager.Singleton.TileMoving) {
            return;
        }

        // Assume we are surrounded until proven otherwise
        bool surrounded = true;

        // Check to see if we are surrounded
        foreach (int index in CaptureIndexes) {
            bool captured = GridManager.Singleton.CurrentGrid.IsTileCaptured(index);
            if (!captured) {
                surrounded = false;
            }
        }

        // We have changed surrounded status
        if (surrounded != mActivated) {
            // We have handled our surrounding
            mActivated = true;

            // now turn off all the input to this script
            enabled = false;

            // turn on the fountain object
            FountainObject.SetActiveRecursively(true);
            // The object must be active before this message so its receiver can respond.
            FountainObject.SendMessage("TriggerFountain");
        }
    }
}
