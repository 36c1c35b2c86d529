using UnityEngine;

/// <summary>
/// Fires once when every capture tile is captured, playing matching animations and stopping off-map
/// attackers inside the check colliders.
/// </summary>
public class Campaign0302_Block07 : BlockScript
{
    public int[] CaptureIndexes; // The tiles the player needs to capture
    public ReinforcementBlockData[] SurroundAnimObjects; // The data about which anims to play and their relative status
    public Collider[] CheckColliders; // The colliders to determine if we allow off map aggression to continue

    private bool mActivated; // Marked true once we are surrounded and handled input once

    protected override void BlockStartBody() {
        base.BlockStartBody();

        mActivated = false;

        enabled = true;
    }

    protected override void UpdateBody() {
        // don't execute this code when this block is not activated or we have already been activated
        if (!mBlockActive || CameraDolly.Singleton.Moving || mActivated) {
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
                // One uncaptured tile is enough; an empty CaptureIndexes counts as surrounded.
                surrounded = false;
            }
        }

        // We have changed surrounded status
        if (surrounded != mActivated) {
            // Loop through our data and see what animations match this surround status. If so, play them.
            foreach (ReinforcementBlockData data in SurroundAnimObjects) {
                if (surrounded == data.SurroundStatus) {
                    // Plays the named clip when it differs from the default clip; otherwise
                    // restarts the default only if it is not already playing.
                    if (data.DataObject.animation.clip.name != data.AnimationName) {
                        data.DataObject.animation.Play(data.AnimationName);
                    } else if (!data.DataObject.animation.isPlaying) {
                        data.DataObject.animation.Play();
                    }
                }
            }

            // We have handled our surrounding
            mActivated = true;

            // now turn off all the input to this script
            enabled = false;

            // Turn off the offmap attackers inside our check colliders
            foreach (Tile offMap in mGameGrid.OffmapAttackers) {
                bool turnOff = false;
                foreach (Collider check in CheckColliders) {
                    // An attacker is stopped if its position lies in any one of the check
                    // colliders.
                    if (check.bounds.Contains(offMap.gameObject.transform.position)) {
                        turnOff = true;
                        break;
                    }
                }

                if (turnOff) {
                    TileOffmapAggression offMapAggro = offMap.GetComponent<TileOffmapAggression>();
                    if (offMapAggro) {
                        Debug.Log("stopping offmap aggressionerist");
                        offMapAggro.ForceStop();
                    }
                }
            }
        }
    }
}
