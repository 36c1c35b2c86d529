using UnityEngine;

[AddComponentMenu("Tile/Tile Capture")]
public class TileCapture : MonoBehaviour 
{
    private Tile Tile = null;
    
    public CaptureEvent mCaptureEvent;

	public string CaptureParticle;
	private ParticleEffect mParticleEffect = null;

    // Current state support
    private bool mCapturePlaying = false;
    private bool mBeingCaptured = false;
    public bool BeingCaptured
    {
        get
        {
            // Before Start has run or once off the grid, the tile counts as not captured.
            if (Tile == null || Tile.GameGrid == null)
            {
                return false;
            }
            else
            {
                // Queried from the grid on every read, so the cached field only mirrors the last
                // query.
                mBeingCaptured = Tile.GameGrid.IsTileCaptured(Tile.GridIndex);
                return mBeingCaptured;
            }
        }
    }
    
    /// <summary>
    /// Test to see if this tile should play the capture event.
    /// </summary>
    /// <returns>If all checks succeed, return true to play</returns>
    bool TestCapture()
    {
        //No event to play
        if (mCaptureEvent == null)
        {
            return false;
        }

        // Test if being captured
        if (BeingCaptured == false)
        {
            return false;
        }

        return true;
    }

    void Start()
    {
        Tile = GetComponent<Tile>();
    }

    /// <summary>
	/// Get rid of particle then set to null
	/// </summary>
    void ResetParticle()
    {
		if (mParticleEffect != null)
		{
			ParticleEffectManager.Singleton.SetEffectUnused(mParticleEffect);
			mParticleEffect = null;
		}
    }

    /// <summary>
	/// Fetch the capture particle effect for this tile.
	/// </summary>
    void GetParticle()
    {
        if (!string.IsNullOrEmpty(CaptureParticle))
        {
			// No particle is requested when CaptureParticle is null or empty.
			mParticleEffect = ParticleEffectManager.Singleton.GetEffect(CaptureParticle, Tile.gameObject);
        }
    }

    public void ResetTileComponent()
    {
        ResetParticle();
    }
    
    void Update()
    {
        // If we're already dead, don't update
        if (Tile.GetCurrentHealth() <= 0)
        {
            return;
        }
        
        // If game not in progress don't update/test
        if (GridManager.Singleton.GamePaused || GridManager.Singleton.CanTilesUpdate() == false)
            return;

        //Lets test the capture again in case conditions have changed
        bool tempCapture = TestCapture();

        //Do begin capture animation
        if (mCapturePlaying == false && tempCapture == true)
        {
            //Play event
            if (mCaptureEvent != null)
            {
                mCaptureEvent.DoEvent();
            }
            
            mCapturePlaying = true;
            GetParticle();
        }
        //Do end capture animation
        else if (mCapturePlaying == true && tempCapture == false)
        {
            // Clear active event if exists and is capture event.
            if (Tile.ActiveEvent != null && Tile.ActiveEvent is CaptureEvent)
            {
                Tile.ClearTileEvent();
            }
            Tile.ReturnToIdle();
            
            mCapturePlaying = false;
            ResetParticle();
        }
    }
}
