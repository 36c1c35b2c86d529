/*
 * Fires a one-shot trigger when health reaches zero or below. A double touch, or a swipe of at
 * least the swipe distance, deals 100 damage, but not while the camera moves or when an item is
 * required. Firing runs the named block event, activates the main and sub invaders, swaps the
 * material, hides the linked objects and starts any timeline on this object. ResetObject undoes
 * the hiding, the swap and the latch.
 */
using UnityEngine;

[AddComponentMenu("Block Objects/Invading Object Trigger")]
public class InvadingObjectTrigger : BlockObject
{
    public InvadingObject Invader;
    public InvadingObject[] Invaders;
    public GameObject[] LinkedObjects;
    public string BlockObjectEventName;
    public Renderer Renderer;
    public Material SwapMaterial;

    private bool mActivated = false;
    /// <summary>
    /// Set only when a swap happens, so ResetObject restores a material only after one.
    /// </summary>
    private Material mStartMaterial;

    /// <summary>
    /// Re-enables every linked object, puts back the material the swap replaced and clears the
    /// one-shot latch so the trigger can fire again after a grid reset.
    /// </summary>
    public override void ResetObject(GameGrid grid)
    {
        base.ResetObject(grid);
        foreach (GameObject linked in LinkedObjects)
            linked.SetActiveRecursively(true);
        if (mStartMaterial != null)
            Renderer.sharedMaterial = mStartMaterial;
        mActivated = false;
    }

    public override void ObjectDoubleTouch()
    {
        base.ObjectDoubleTouch();
        Debug.Log("Double touch");
        if (CameraDolly.Singleton.Moving) return;
        if (RequiresItem)
            return;
        AdjustHealth(-100.0f);
    }

    public override void ObjectSwipe(Vector2 swipeVec)
    {
        base.ObjectSwipe(swipeVec);
        if (CameraDolly.Singleton.Moving) return;
        if (RequiresItem)
            return;
        // Squared lengths avoid a square root; a swipe of (3, 4) compares 25 against the
        // threshold.
        if (swipeVec.sqrMagnitude < GlobalData.SwipeDistanceSq)
            return;
        AdjustHealth(-100.0f);
    }

    public override void AdjustHealth(float adjustAmount)
    {
        base.AdjustHealth(adjustAmount);
        // The latch makes later damage do nothing until ResetObject clears it.
        if (!mActivated && CurrentHealth <= 0f)
        {
            if (!string.IsNullOrEmpty(BlockObjectEventName))
            {
                BlockObjectEvent blockEvent = GetEventByName(BlockObjectEventName);
                if (blockEvent != null)
                {
                    mDeathStarted = true;
                    blockEvent.DoEvent();
                }
            }
            mActivated = true;
            if (Invader != null)
                Invader.Activated = true;
            if (SwapMaterial != null && Renderer != null)
            {
                // Saved before overwriting, so ResetObject can put it back.
                mStartMaterial = Renderer.sharedMaterial;
                Renderer.sharedMaterial = SwapMaterial;
            }
            foreach (InvadingObject subInvader in Invaders)
                subInvader.Activated = true;
            foreach (GameObject linked in LinkedObjects)
                linked.SetActiveRecursively(false);
            CinematicTimelineObject timeline = GetComponent<CinematicTimelineObject>();
            if (timeline != null)
            {
                Debug.Log("Start timeline");
                timeline.BeginTimeline();
            }
        }
    }

    /// <summary>
    /// Activates and force-plays the invaders directly. It sets no latch and runs no event,
    /// material swap or timeline.
    /// </summary>
    public void ActivateInvader()
    {
        if (Invader != null)
        {
            Invader.Activated = true;
            Invader.ForcePlay();            
        }
        foreach (InvadingObject subInvader in Invaders)
        {
            subInvader.Activated = true;
            subInvader.ForcePlay();
        }
    }
}
