/*
 * One timed action for CameraTransitionControl; Complete marks it as fired for the current
 * transition until ResetControl clears it.
 */
using UnityEngine;
using System;

[Serializable]
public class TransitionControlData
{
    private bool mComplete = false;
    public float ControlDelay;
    public TransitionControlType ControlType;
    public string ScriptName;

    public bool Complete
    {
        get { return mComplete; }
        set { mComplete = value; }
    }
}
