/*
 * Drives the scene changes of a camera transition: objects hidden at the start, objects shown
 * during the move (some after a delay), delayed animations, timed controls, and objects shown when
 * the move ends. Awake hides the during and after objects and turns the component off. StartEvent
 * turns it on, resets every timer and applies the start state. Update advances time and delays
 * only while the camera dolly is moving. EndEvent hides the during objects, shows the after
 * objects and starts their animations.
 */
using UnityEngine;
using System;

[Serializable]
public class TransitionDelayObject
{
    public GameObject EnableObject;
    public float EnableDelay = 0.0f;
    private float mRemainingDelay = 0.0f;
    private bool mObjectEnabled = false;

    public float RemainingDelay
    {
        get { return mRemainingDelay; }
        set { mRemainingDelay = value; }
    }

    public bool ObjectEnabled
    {
        get { return mObjectEnabled; }
        set { mObjectEnabled = value; }
    }
}

[Serializable]
public class TransitionDisableDelayObject
{
    public GameObject DisableObject;
    public float DisableDelay = 0.0f;
    private float mRemainingDelay = 0.0f;
    private bool mObjectDisabled = false;

    public float RemainingDelay
    {
        get { return mRemainingDelay; }
        set { mRemainingDelay = value; }
    }

    public bool ObjectDisabled
    {
        get { return mObjectDisabled; }
        set { mObjectDisabled = value; }
    }
}

[Serializable]
public class TransitionAnimationDelayObject
{
    public Animation AnimationToEnable;
    public AnimationClip ClipToPlay;
    public float EnableDelay;
    private float mRemainingDelay = 0.0f;
    private bool mObjectEnabled = false;

    public float RemainingDelay
    {
        get { return mRemainingDelay; }
        set { mRemainingDelay = value; }
    }

    public bool ObjectEnabled
    {
        get { return mObjectEnabled; }
        set { mObjectEnabled = value; }
    }
}

[AddComponentMenu("Transition/Camera Transition Event")]
public class CameraTransitionEvent : MonoBehaviour
{
    public GameObject[] DisableObjects;
    public TransitionDisableDelayObject[] DisableDelayObjects;
    public GameObject[] DuringTransitionObjects;
    public TransitionDelayObject[] DuringTransitionDelayObjects;
    public TransitionAnimationDelayObject[] DuringTransitionAnimationEnable;
    public CameraTransitionControl[] DuringTransitionControls;
    public GameObject[] EnableAfterTransitionObjects;

    /// <summary>
    /// Seconds the dolly has been moving since StartEvent; every CameraTransitionControl receives
    /// this as its elapsed time.
    /// </summary>
    private float mTransitionTime = 0.0f;

    void Awake()
    {
        // The component stays off until StartEvent, so Update does no work before a transition
        // begins.
        enabled = false;
        foreach (GameObject delayObject in DuringTransitionObjects)
        {
            delayObject.SetActiveRecursively(false);
        }
        foreach (GameObject enableObject in EnableAfterTransitionObjects)
        {
            enableObject.SetActiveRecursively(false);
        }
        foreach(TransitionDelayObject obj in DuringTransitionDelayObjects)
        {
            if (obj.EnableObject != null)
                obj.EnableObject.SetActiveRecursively(false);
        }
    }

    public virtual void StartEvent()
    {
        enabled = true;
        mTransitionTime = 0.0f;
        foreach (GameObject disableObject in DisableObjects)
        {
            if (disableObject == null) continue;
            disableObject.SetActiveRecursively(false);
        }
        foreach (TransitionDisableDelayObject disableObject in DisableDelayObjects)
        {
            if (disableObject == null) continue;
            // Delayed-disable objects are shown first, so they stay visible until their own delay
            // hides them.
            disableObject.RemainingDelay = disableObject.DisableDelay;
            if (disableObject.DisableObject != null)
                disableObject.DisableObject.SetActiveRecursively(true);
            disableObject.ObjectDisabled = false;
        }
        foreach (GameObject delayObject in DuringTransitionObjects)
        {
            if (delayObject == null) continue;
            delayObject.SetActiveRecursively(true);
        }
        foreach (TransitionDelayObject obj in DuringTransitionDelayObjects)
        {
            if (obj == null) continue;
            obj.RemainingDelay = obj.EnableDelay;
            // Delayed-enable objects start hidden, even though the plain during-transition objects
            // above were just shown.
            if (obj.EnableObject != null)
                obj.EnableObject.SetActiveRecursively(false);
            obj.ObjectEnabled = false;
        }
        foreach (GameObject afterObject in EnableAfterTransitionObjects)
        {
            if (afterObject == null) continue;
            afterObject.SetActiveRecursively(false);
        }
        foreach (TransitionAnimationDelayObject obj in DuringTransitionAnimationEnable)
        {
            if (obj == null) continue;
            obj.RemainingDelay = obj.EnableDelay;
            obj.ObjectEnabled = false;
        }
        // Each control is reset and then updated with zero elapsed time, so entries whose
        // ControlDelay is zero or less fire at the very start.
        foreach (CameraTransitionControl control in DuringTransitionControls)
        {
            control.ResetControl();
            control.TransitionUpdate(mTransitionTime);
        }
    }

    /// <summary>
    /// Leaves delayed-disable and animation entries as they are; it only hides the during objects
    /// and shows the after objects, starting their own Animation and those of their children.
    /// </summary>
    public virtual void EndEvent()
    {
        enabled = false;
        foreach (GameObject delayObject in DuringTransitionObjects)
        {
            if (delayObject == null) continue;
            delayObject.SetActiveRecursively(false);
        }
        foreach (TransitionDelayObject obj in DuringTransitionDelayObjects)
        {
            if (obj.EnableObject != null)
                obj.EnableObject.SetActiveRecursively(false);
        }
        foreach (GameObject afterObject in EnableAfterTransitionObjects)
        {
            if (afterObject == null) continue;
            afterObject.SetActiveRecursively(true);
            if (afterObject.animation != null)
                afterObject.animation.Play();
            Animation[] anims = afterObject.GetComponentsInChildren<Animation>();
            foreach (Animation anim in anims)
                anim.Play();
        }
    }
    
    void Update()
    {
        // Time and delays advance only while the dolly is moving, so a paused camera also pauses
        // every countdown.
        if (CameraDolly.Singleton.Moving)
        {
            mTransitionTime += Time.deltaTime;
            foreach (TransitionDelayObject obj in DuringTransitionDelayObjects)
            {
                if (obj == null) continue;
                if (obj.ObjectEnabled) continue;
                // Example: an EnableDelay of 0.5 with frames of 0.2 s leaves 0.3, then 0.1, then
                // -0.1, so the object is enabled on the third moving frame.
                obj.RemainingDelay -= Time.deltaTime;
                if (obj.RemainingDelay > 0.0f) continue;
                obj.ObjectEnabled = true;
                if (obj.EnableObject != null)
                {
                    obj.EnableObject.SetActiveRecursively(true);
                    // Emitters are switched on and cleared so particles start fresh, and the
                    // ResetControl message lets any CameraTransitionControl on the object restore
                    // its start state.
                    ParticleEmitter[] emitters = obj.EnableObject.GetComponentsInChildren<ParticleEmitter>();
                    foreach (ParticleEmitter emitter in emitters)
                    {
                        emitter.enabled = true;
                        emitter.emit = true;
                        emitter.ClearParticles();
                    }
                    obj.EnableObject.SendMessage("ResetControl", SendMessageOptions.DontRequireReceiver);
                }
            }
            foreach (TransitionDisableDelayObject obj in DisableDelayObjects)
            {
                if (obj == null) continue;
                if (obj.ObjectDisabled) continue;
                obj.RemainingDelay -= Time.deltaTime;
                if (obj.RemainingDelay > 0.0f) continue;
                obj.ObjectDisabled = true;
                if (obj.DisableObject != null)
                {
                    obj.DisableObject.SetActiveRecursively(false);
                }
            }
            foreach (TransitionAnimationDelayObject obj in DuringTransitionAnimationEnable)
            {
                if (obj == null) continue;
                if (obj.ObjectEnabled) continue;
                obj.RemainingDelay -= Time.deltaTime;
                if (obj.RemainingDelay > 0.0f) continue;
                obj.ObjectEnabled = true;
                obj.AnimationToEnable.Play(obj.ClipToPlay.name);
            }
            foreach (CameraTransitionControl control in DuringTransitionControls)
            {
                control.TransitionUpdate(mTransitionTime);
            }
        }
    }
}
