using UnityEngine;
using System;

/// <summary>
/// Class for adding fidget animations to any tile, whether the
/// tile is movable or not.
/// </summary>
[AddComponentMenu("Tile/Tile Fidgets")]
public class TileFidgets : MonoBehaviour
{
    private Tile Tile = null;
    private FidgetEvent[] mFidgets;
    private bool mFidgetsSearched = false;

    public float FidgetCountdownMin;
    public float FidgetCountdownMax;
    private float CurrentFidgetCountdown;


	// Use this for initialization
	void Start ()
	{
        Tile = GetComponent<Tile>();
	}
	
    /// <summary>
    /// Reset for move events.
    /// </summary>
    public void ResetTileComponent()
    {
        ResetFidgetTimer();
    }

	
	// Update is called once per frame
	void Update () 
    { 
        // A non-positive countdown means idle: reached after a fidget fires and held until
        // ResetFidgetTimer runs.
        if (CurrentFidgetCountdown <= 0)
            return;
        
        // If there is an active event or the camera is moving we don't update the fidget
        if (Tile.ActiveEvent != null || CameraDolly.Singleton.Moving == true)
            return;
            
        CurrentFidgetCountdown -= Time.deltaTime;

        if (CurrentFidgetCountdown <= 0)
        {
            // Set to -1 so each reset fires at most one fidget.
            CurrentFidgetCountdown = -1;
            if (mFidgets.Length == 0)
            {
                return;
            }

            int index = UnityEngine.Random.Range(0, mFidgets.Length);
            mFidgets[index].DoEvent();
        }

	}

    public void ResetFidgetTimer()
    {
        if (mFidgetsSearched == false)
        {
            // Children are searched once and cached, so fidgets added later are not picked up.
            mFidgets = GetComponentsInChildren<FidgetEvent>();
            mFidgetsSearched = true;
        }


        // The float overload of Random.Range includes both bounds, for example Min 2 and Max 5
        // gives 2 to 5 seconds.
        CurrentFidgetCountdown = UnityEngine.Random.Range(FidgetCountdownMin, FidgetCountdownMax);
    }
}
