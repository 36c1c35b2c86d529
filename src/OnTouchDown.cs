using UnityEngine;

[AddComponentMenu("GUI/On Touch Down")]
public class OnTouchDown : MonoBehaviour 
{
    /// <summary>
    /// Chooses between the drag and button input handlers each frame. Start sets it from
    /// PlayerPrefs, overwriting the inspector value.
    /// </summary>
    public bool useDrag;
	private Vector3 mLastMousePosition;
    private bool mLeftButtonState;
	private bool mPauseStateActive;
	
	private RaycastHit mHit = new RaycastHit();
	
	// Use this for initialization
	private void Start() 
	{
        if ( PlayerPrefs.HasKey(GlobalData.UseDragKey) )
        {
            if ( PlayerPrefs.GetInt(GlobalData.UseDragKey) == 1 )
            {
                useDrag = true;
            }
            else
            {
                useDrag = false;
            }
        }
        else
        {
            // With no saved preference, button mode is used and written back so the key exists
            // from then on.
            useDrag = false;
            PlayerPrefs.SetInt(GlobalData.UseDragKey, 0);
        }
	}

	// Update is called once per frame
	private void Update() 
	{
        if ( useDrag )
        {
            DragBody();
        }
        else
        {
            ButtonBody();
        }
	}

    private void DragBody()
    {
        // Input is ignored while paused and after the game ends. PauseState also swallows a press
        // that began during the pause.
        if ( PauseState() || GridManager.Singleton.GameEnd )
            return;

        bool leftButton = Input.GetMouseButton(0);

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Cast a ray and collide with anything
        bool tileCollider = false; // note that although this is in update, it will always only be a tile - hack, but works nicely...
        
        // mLeftButtonState holds last frame's button state. Comparing it with leftButton tells a
        // new press, a hold and a release apart.
        if ( Physics.Raycast(ray, out mHit) )
        {
			if ( mHit.transform.gameObject.GetComponent<TouchControl>() != null )
			{
				tileCollider = true;
			}
			
            // send a message to the collision object that will notify it of the hit
            mHit.transform.gameObject.SendMessage("MouseOver", mHit.collider, SendMessageOptions.DontRequireReceiver);

			// mouse was down last from, got released this frame
			if ( !leftButton && mLeftButtonState ) 
			{
                // send a message to the collision object that will notify it of the release
                mHit.transform.gameObject.SendMessage("MouseReleased", mHit.collider, SendMessageOptions.DontRequireReceiver);

                // A release over anything without TouchControl counts as a general button release.
                if ( mHit.transform.gameObject.GetComponent<TouchControl>() == null )
                {
                    PlayerStatus.Singleton.ButtonReleased();
				}

                // clear tile selection incase that got released
                if ( PlayerStatus.Singleton.TileSelected )
                {
                    PlayerStatus.Singleton.DeselectCurrentTile();
                }
			}
			
			// this frame touch begin
			if ( leftButton && !mLeftButtonState ) 
			{
                Tile t = mHit.transform.gameObject.GetComponent<Tile>();

                if ( t != null )
                {
                    PlayerStatus.Singleton.SelectTile(t);
                }
			}
			
			// mouse was down last frame, still down
			if ( leftButton && mLeftButtonState ) 
			{
                // re-use this to detect if we are dragging away from a tile for an item
                BlockObject b = mHit.transform.gameObject.GetComponent<BlockObject>();

                if ( b != null )
                {
                    // The swipe vector is the previous mouse position minus the current one, so it
                    // points opposite to the motion. For example, moving right by 10 gives (-10,
                    // 0, 0).
                    b.ObjectSwipe(mLastMousePosition - Input.mousePosition);
                }

				// if we are doing a drag (to make an item on a tile)
				// then lets see if we have dragged off the icon bar
                if ( mHit.transform.gameObject.GetComponent<TouchControl>() == null && PlayerStatus.Singleton.CurrentItem != null )
				{
					// we've dragged off the control bar - kill it
					CursorManager.Singleton.DeselectTile();
				}
			}
		}
		
		// didnt hit anything, drag off onto something that isnt a tile
		if ( !tileCollider ) 
		{
			if ( PlayerStatus.Singleton.CurrentItem != null )
			{
				// we've dragged off the control bar - kill it
				CursorManager.Singleton.DeselectTile();
			}
			
			if ( !leftButton && mLeftButtonState ) 
			{
				PlayerStatus.Singleton.ButtonReleased();
			}
		}
		
		// Both values must be stored every frame, including frames that miss, or the next press,
		// release or swipe would be computed from stale data.
		mLeftButtonState = leftButton;

        mLastMousePosition = Input.mousePosition;
    }


    private void ButtonBody()
    {
		if ( PauseState() || GridManager.Singleton.GameEnd )
			return;

        bool leftButton = Input.GetMouseButton(0);

        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // Cast a ray and collide with anything
        bool tileCollider = false; // note that although this is in update, it will always only be a tile - hack, but works nicely...
        
        if ( Physics.Raycast(ray, out mHit) )
        {
			if ( mHit.transform.gameObject.GetComponent<TouchControl>() != null )
			{
				tileCollider = true;
			}
			
            // send a message to the collision object that will notify it of the hit
            mHit.transform.gameObject.SendMessage("MouseOver", mHit.collider, SendMessageOptions.DontRequireReceiver);

			// mouse was down last from, got released this frame
			if ( !leftButton && mLeftButtonState ) 
			{
                // send a message to the collision object that will notify it of the release
                mHit.transform.gameObject.SendMessage("MouseReleased", mHit.collider, SendMessageOptions.DontRequireReceiver);
			}
			
			// mouse was down last frame, still down
			if ( leftButton && mLeftButtonState ) 
			{
                // re-use this to detect if we are dragging away from a tile for an item
                BlockObject b = mHit.transform.gameObject.GetComponent<BlockObject>();

                if ( b != null )
                {
                    b.ObjectSwipe(mLastMousePosition - Input.mousePosition);
                }
			}
		}
		
		// didnt hit anything, drag off onto something that isnt a tile
		if ( !tileCollider ) 
		{
			PlayerStatus.Singleton.ClearHighlight();
			
			if ( PlayerStatus.Singleton.CurrentItem != null )
			{
				// we've dragged off the control bar - kill it
				CursorManager.Singleton.DeselectTile();
			}
			
			DragLineManager.Singleton.HideLine();
			
			if ( !leftButton && mLeftButtonState ) 
			{
				PlayerStatus.Singleton.ButtonReleased();
			}
		}
		
		mLeftButtonState = leftButton;
        
        mLastMousePosition = Input.mousePosition;
    }

    /// <summary>
    /// Returns true while time is stopped and clears the button state. After unpausing, it stays
    /// true until the button held through the pause is let go, so that press can't count as a new
    /// touch.
    /// </summary>
    private bool PauseState()
    {
		if ( Time.timeScale <= 0 ) 
		{
			mPauseStateActive = true;
			mLeftButtonState = false;
			return true;
		}
		
		if ( mPauseStateActive )
		{
			mPauseStateActive = Input.GetMouseButton(0);
		}
		
		return mPauseStateActive;
    }
}
