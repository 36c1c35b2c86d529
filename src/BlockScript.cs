using UnityEngine;

/// <summary>
/// Base class for level block scripts. Subclasses override the *Body hooks and event methods,
/// because the Unity messages here forward to them.
/// </summary>
[AddComponentMenu("LevelScript/Block Script")]
public class BlockScript : MonoBehaviour
{
	protected GameGrid mGameGrid = null;
	protected bool mBlockActive = false;
	
	void Awake()
	{
		AwakeBody();
	}
	
	protected virtual void AwakeBody()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		StartBody();
	}
	
	protected virtual void StartBody()
	{
	}
	
	protected virtual void UpdateBody()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// UpdateBody runs only between StartBlockScript and StopBlockScript.
		if ( mBlockActive == false )
			return;
		
		// Call any sub class methods
		UpdateBody();
	}
	
	protected virtual void BlockStartBody()
	{
	}
	
	/// <summary>
	/// The grid is set before BlockStartBody, so overrides can use mGameGrid.
	/// </summary>
	public void StartBlockScript( GameGrid grid )
	{
		// Set the grid
		mGameGrid = grid;
		
		mBlockActive = true;
		
		// Execute virtual block startup
		BlockStartBody();
	}
	
	protected virtual void BlockStopBody()
	{
	}
	
	public void StopBlockScript()
	{
		// The flag is cleared before BlockStopBody, so no UpdateBody runs after a stop.
		mBlockActive = false;
		
		// Execut virtual block stop
		BlockStopBody();
	}
	
	public virtual void TileSurround( Tile t )
	{
	}
	
	public virtual void ItemReceived( Item i )
	{
	}
	
	public virtual void ItemUsed( Item i )
	{
	}
	
	public virtual void InvaderFinished( InvadingObject invader )
	{
	}
	
	public virtual void TileInfection()
	{
	}
	
	// Called when player completes the number of actions in the block - could be at
	//  any time
	public virtual void PlayerAction( int startCount, int numActions )
	{
	}
	
	// Called when block drop is complete - tiles are on the board
	public virtual void BoardDropComplete()
	{
	}
	
	// Called when a crate is opened
	public virtual void CrateOpened()
	{
	}
	
	// Called when a treasure chest is opened
	public virtual void ChestOpened()
	{
	}
	
	// Called when block is complete
	public virtual void BlockComplete()
	{
	}
}
