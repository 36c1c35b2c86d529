/*
 * Runs a timed list of actions on its object during a camera transition. ResetControl restores the
 * pre-transition state and clears every entry's Complete flag. TransitionUpdate takes the time
 * elapsed so far and fires each entry once its delay is reached. Enabling the object broadcasts
 * ResetControl to its components, and the mEnabling flag stops that broadcast from resetting this
 * component partway through a run.
 */
using UnityEngine;

[AddComponentMenu("Transition/Camera Transition Control")]
public class CameraTransitionControl : MonoBehaviour
{
    public TransitionControlData[] ControlData;
    public bool PreTransitionEnabled = false;
    public bool PreTransitionAnimationEnabled = false;
    private bool mEnabling = false;

    public void ResetControl()
    {
        // Returns while this component is itself sending the enable broadcast; clearing Complete
        // at that point would let entries already fired in this run fire again on a later update.
        if (mEnabling)
            return;
        foreach (TransitionControlData data in ControlData)
        {
            data.Complete = false;
        }
        // Before the transition, the object's active state follows PreTransitionEnabled, and its
        // animation, if any, plays or stops according to PreTransitionAnimationEnabled.
        if (!PreTransitionEnabled)
        {
            if (gameObject.active)
                gameObject.SetActiveRecursively(false);
        }
        else if (!gameObject.active)
            gameObject.SetActiveRecursively(true);

        if (animation)
        {
            if (PreTransitionAnimationEnabled)
                animation.Play();
            else
                animation.Stop();
        }
    }

    public void TransitionUpdate(float delay)
    {
        foreach (TransitionControlData data in ControlData)
        {
            // delay is the total elapsed transition time, not a per-entry countdown. With a
            // ControlDelay of 0.5, calls at 0.3 do nothing, the first call at or past 0.5 fires
            // the entry, and later calls skip it because Complete is set before the action runs.
            if (delay >= data.ControlDelay && !data.Complete)
            {
                data.Complete = true;
                switch (data.ControlType)
                {
                    case TransitionControlType.AnimationPlay:
                        if (animation)
                            animation.Play();
                        break;

                    case TransitionControlType.AnimationStop:
                        if (animation)
                            animation.Stop();
                        break;

                    case TransitionControlType.ObjectEnable:
                        Debug.Log("Enabling object");
                        gameObject.SetActiveRecursively(true);
                        ParticleEmitter[] emitters = GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter emitter in emitters)
                        {
                            emitter.emit = true;
                            emitter.ClearParticles();
                        }

                        // Lets the other components on the object reset themselves once it is
                        // enabled again; this one skips the message.
                        mEnabling = true;
                        gameObject.SendMessage("ResetControl", SendMessageOptions.DontRequireReceiver);
                        mEnabling = false;
                        break;

                    case TransitionControlType.ObjectDisable:
                        gameObject.SetActiveRecursively(false);
                        break;

                    case TransitionControlType.ScriptCall:
                        gameObject.SendMessage(data.ScriptName, SendMessageOptions.DontRequireReceiver); 
                        break;
                }
            }
        }
    }
}
