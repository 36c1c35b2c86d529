/*
 * Drives a tile that waits off the board, then walks to a grid cell and infects it.
 * InfectFromOffGrid loads clips and types from OffmapInfectorData, places the tile, picks the
 * target cell and end point, and computes the travel time. UpdatePlayerMoves counts player actions
 * down until the component is enabled. Update then runs a state machine from Idle through an
 * optional turning Transition to Moving, detouring to Blocked while a zombie holds the target, and
 * ends in Swinging, where OffmapAttackAnimFinish infects the cell and kills this tile. An
 * mOffmapAttackIndex of -1 means no target.
 */
using UnityEngine;

[AddComponentMenu("Tile/Tile Offmap Aggression")]
public class TileOffmapAggression : MonoBehaviour {
	
	/// <summary>
	/// The Tile on this same object, fetched in Awake and used for its grid, animations and
	/// transform.
	/// </summary>
	protected Tile	Tile;
	
	/// <summary>
	/// Current step of the Update state machine; both resets return it to Idle.
	/// </summary>
	protected OffmapState		mOffmapState		= OffmapState.Idle;
	protected OffmapInfectorData mOffmapInfectorData   = null;
	/// <summary>
	/// Player actions still to wait before the attack may start. At or below zero UpdateIdle can
	/// proceed; ForceStop parks it at 10000.
	/// </summary>
	protected int				mOffmapInfectMoves	    = -1;
	private float				mOverrideMoveSpeed	    = -1.0f;
	/// <summary>
	/// World units per second when no override time is set; GetMoveTimeAndSpeed divides the
	/// distance by it.
	/// </summary>
	public float				OffmapMoveSpeed			    = 1.0f;
	/// <summary>
	/// Travel time in seconds when above zero. The -1 set on reset means the time is derived from
	/// distance and speed instead.
	/// </summary>
	private float				mOverrideMoveTime	    = -1.0f;
	/// <summary>
	/// Read only when an override time is set: false leaves the tile still for that time, after
	/// which it snaps to the end point.
	/// </summary>
	public bool					OffmapAggressionMovement= true;
	/// <summary>
	/// Passed to StartOffmapRespawnCounter when the tile is set unused; it is -1 when
	/// EnterToOffmapAttackEvent starts the attack.
	/// </summary>
	protected int				mOffmapDataIndex = -1;
	public string				DamageType;
	public string				TileReplaceType;
	
	/// <summary>
	/// Velocity per second; UpdateMoving multiplies it by each frame's step.
	/// </summary>
	protected Vector3 mOffmapInfectMove;
	/// <summary>
	/// World point where the tile stops before swinging: beside the target cell, or on the cell
	/// itself when the target came from FindTile.
	/// </summary>
	protected Vector3 mOffmapEndPoint;
	/// <summary>
	/// Target grid index, or -1 for none. Update does nothing while it is negative, AttackSuccess
	/// ignores frame events that arrive after it is cleared, and the resets call
	/// ClearOffmapInfector only when it is set.
	/// </summary>
	protected int   mOffmapAttackIndex = -1;
	/// <summary>
	/// Set once the success clip starts, so the swing is not restarted and the clip is not
	/// replayed.
	/// </summary>
	protected bool mPlayingAttackAnim = false;
	
	/// <summary>
	/// Seconds of travel left; when UpdateMoving brings it to zero, the swing starts.
	/// </summary>
	protected float mOffmapTime = -1.0f;
	
	public string StartMovingAudioCue;
	
	// THESE ARE THE DEFAULT ATTACK ANIMATIONS/VARIABLES
	public string				DefaultInvasionArrowType	= "InvasionX";
	/// <summary>
	/// TileSetUnused and ResetTileComponent copy each Default field into its working counterpart
	/// below.
	/// </summary>
	public AnimationClip		DefaultIdleClip;
	public AnimationClip		DefaultIdleToMoveClip;
	public AnimationClip		DefaultBlockedIdle;
	public AnimationClip		DefaultMoveClip;
	public AnimationClip		DefaultAggressionSuccessClip;
   	/// <summary>
   	/// Above zero, Awake adds a frame event to the default success clip, and UseCallback is set
   	/// when the data supplies no success clip.
   	/// </summary>
   	public int					DefaultAggressionSuccessFrame = 0;
	public AnimationClip		DefaultAggressionBlockedAttackLoopClip;
	/// <summary>
	/// Measured in tiles: the end point sits this many tile widths to the left or right of the
	/// target cell.
	/// </summary>
	public float				OffmapAttackDistance		    = 1.0f;
	
	// THESE ARE THE DYNAMIC VARIABLES
	public string				InvasionArrowType			    = string.Empty;
	/// <summary>
	/// Fallback idle clip. A data idle clip is played directly and not stored here, so ForceStop
	/// still falls back to this one.
	/// </summary>
	public AnimationClip		OffmapIdleClip;
	public AnimationClip		IdleToMoveTransitionClip;
	public AnimationClip		BlockedIdle;
	public AnimationClip		MoveToGridClip;
	public AnimationClip		AggressionSuccessClip;
	public AnimationClip		AggressionBlockedAttackLoopClip;
	
	/// <summary>
	/// Arrow marker borrowed from BlockObjectManager and shown at the end point while moving; it is
	/// handed back on arrival or on reset.
	/// </summary>
	protected BlockObject InvasionTargetObject = null;
	/// <summary>
	/// When true, infection happens in AttackSuccess at the success clip's event frame rather than
	/// when the clip ends.
	/// </summary>
	protected bool mUseCallback = false;
	
	/// <summary>
	/// ForceStop clears it so UpdatePlayerMoves stops counting; InfectFromOffGrid and
	/// ResetTileComponent restore it.
	/// </summary>
	protected bool mCanInvade = true;
	
	
    public OffmapInfectorData OffmapInfectorData
    {
		get { return mOffmapInfectorData; }
	}
	
	public float OverrideMoveSpeed {
		get { return mOverrideMoveSpeed; }
		set { mOverrideMoveSpeed = value; }
	}
	
	public float OverrideMoveTime {
		get { return mOverrideMoveTime; }
		set { mOverrideMoveTime = value; }
	}
	
	protected bool UseCallback
	{
		get { return mUseCallback; }
		set { mUseCallback = value; }
	}
	
	protected Quaternion targetRotation;
	protected Quaternion startRotation;
	
	/// <summary>
	/// Seconds since the turning transition began, used to compute the Slerp progress.
	/// </summary>
	protected float transitionTime;
	
	/// <summary>
	/// When a success frame is set, registers an animation event on the default success clip, so
	/// DefaultAggressionSuccessClip must then be assigned.
	/// </summary>
	void Awake()
	{
		Tile = GetComponent<Tile>();
		
		if( DefaultAggressionSuccessFrame > 0 )
		{
			TileOffmapCallbacks offmapCallbacks = GetComponentInChildren<TileOffmapCallbacks>();
			
			if( offmapCallbacks != null )
			{
				// The name joins the clip and object names, so TileOffmapCallbacks adds the event
				// at most once for each pair.
				string success = DefaultAggressionSuccessClip.name + "_" + 
					gameObject.name + 
					"_OffmapAggression_AttackSuccess";
				offmapCallbacks.AddAnimation( DefaultAggressionSuccessClip, 
					"AttackSuccessRoot", 
					success,
					DefaultAggressionSuccessFrame );
			}
		}
	}
	
	/// <summary>
	/// Returns the component to its pooled state. It clears any leftover target registration,
	/// starts the grid's respawn counter for this data index, releases the arrow, restores the
	/// default clips and disables Update. Unlike ResetTileComponent, it leaves mCanInvade
	/// unchanged.
	/// </summary>
	public void TileSetUnused()
	{
		if( mOffmapAttackIndex != -1 ) // should only be left over if offmap not fully complete
			Tile.GameGrid.ClearOffmapInfector( Tile, mOffmapAttackIndex );
		
		if( Tile.GameGrid != null )
		{
			Tile.GameGrid.StartOffmapRespawnCounter( mOffmapDataIndex );
		}
		
		mOffmapInfectorData = null;
		mOffmapAttackIndex = -1;
		mPlayingAttackAnim = false;
		mOffmapState = OffmapState.Idle;
		mOverrideMoveTime = -1.0f;
		
		if( InvasionTargetObject != null )
		{
			BlockObjectManager.Singleton.SetBlockObjectUnused( InvasionTargetObject );
			InvasionTargetObject = null;
		}
		
		InvasionArrowType = DefaultInvasionArrowType;
		OffmapIdleClip = DefaultIdleClip;
		IdleToMoveTransitionClip = DefaultIdleToMoveClip;
		BlockedIdle = DefaultBlockedIdle;
		MoveToGridClip = DefaultMoveClip;
		AggressionBlockedAttackLoopClip = DefaultAggressionBlockedAttackLoopClip;
		AggressionSuccessClip = DefaultAggressionSuccessClip;
		
		UseCallback = false;
		
		enabled = false;
	}
	
	/// <summary>
	/// Performs the same reset as TileSetUnused without starting a respawn counter, and it allows
	/// invasion again.
	/// </summary>
	public void ResetTileComponent()
	{
		if( mOffmapAttackIndex != -1 ) // should only be left over if offmap not fully complete
			Tile.GameGrid.ClearOffmapInfector( Tile, mOffmapAttackIndex );
		
		mOffmapInfectorData = null;
		mOffmapAttackIndex = -1;
		mPlayingAttackAnim = false;
		mOffmapState = OffmapState.Idle;
		mOverrideMoveTime = -1.0f;
		
		if( InvasionTargetObject != null )
		{
			BlockObjectManager.Singleton.SetBlockObjectUnused( InvasionTargetObject );
			InvasionTargetObject = null;
		}
		
		InvasionArrowType = DefaultInvasionArrowType;
		OffmapIdleClip = DefaultIdleClip;
		IdleToMoveTransitionClip = DefaultIdleToMoveClip;
		BlockedIdle = DefaultBlockedIdle;
		MoveToGridClip = DefaultMoveClip;
		AggressionBlockedAttackLoopClip = DefaultAggressionBlockedAttackLoopClip;
		AggressionSuccessClip = DefaultAggressionSuccessClip;
		
		UseCallback = false;
		
        mCanInvade = true;
		enabled = false;
	}
	
	/// <summary>
	/// Order matters here. Clips and types come from the data first, then the tile is placed,
	/// GetAttackIndex fixes the end point, and GetMoveTimeAndSpeed measures from the placed
	/// position to that point.
	/// </summary>
	public void InfectFromOffGrid( OffmapInfectorData data, int dataIndex )
	{
		mOffmapInfectorData = data;
		mOffmapDataIndex = dataIndex;
		
		DamageType = data.DamageType;
		TileReplaceType = data.TileReplaceType;
		
		OverrideMoveTime = data.OverrideTime;
		
        // Random.Range on ints excludes its upper bound, so the +1 makes MaxMoves reachable: a Min
        // of 2 and a Max of 4 give 2, 3 or 4.
        mOffmapInfectMoves = Random.Range( data.MinMoves, data.MaxMoves + 1 );
		
		Tile.GridIndex = -1; // Removed From grid array, just stores visual & other stuff
		
		// enter anim method
		if( data.IdleClip != null )
		{
			Tile.PlayAnimation( data.IdleClip );
		}
		else
		{
			Tile.PlayAnimation( OffmapIdleClip );
		}
		
		if( data.IdleToMoveClip != null )
		{
			IdleToMoveTransitionClip = data.IdleToMoveClip;
		}
		
		if( data.BlockedIdle != null )
		{
			BlockedIdle = data.BlockedIdle;
		}
		
		if( data.MoveClip != null )
		{
			MoveToGridClip = data.MoveClip;
		}
		
		// A data success clip sets UseCallback only when its frame is above zero. With no data
		// clip, UseCallback follows DefaultAggressionSuccessFrame, whose event Awake registered.
		if( data.AttackSuccessClip != null )
		{
			AggressionSuccessClip = data.AttackSuccessClip;
			string success = data.AttackSuccessClip.name + "_" + 
				gameObject.name + 
				"_OffmapAggression_AttackSuccess";
			if( data.AttackSuccessFrame > 0 )
			{
                UseCallback = true;
				TileOffmapCallbacks offmapCallbacks = GetComponentInChildren<TileOffmapCallbacks>();
				if( offmapCallbacks != null )
				{
					offmapCallbacks.AddAnimation( data.AttackSuccessClip, 
						"AttackSuccessRoot", 
						success,
						data.AttackSuccessFrame );
				}
			}
		}
		else if( DefaultAggressionSuccessFrame > 0 )
			UseCallback = true;
		
		if( data.AttackBlockedClip != null )
		{
			AggressionBlockedAttackLoopClip = data.AttackBlockedClip;
		}
		
		// The offset is in campaign-block local space. Rotate adds data.Rotation to the current
		// rotation instead of replacing it.
		gameObject.transform.position = Tile.GameGrid.CampaignBlock.transform.TransformPoint( data.Offset );
		gameObject.transform.Rotate( data.Rotation );
		
		GetAttackIndex( data );
		GetMoveTimeAndSpeed();
		
		// A tile that must wait stays disabled until UpdatePlayerMoves counts down to zero.
		if(mOffmapInfectMoves > 0)
		{
			// schedule automatic start
			enabled = false;
		}
		else
		{
			enabled = true; // start right away
		}
        mCanInvade = true;
	}

	/// <summary>
	/// Sets the target cell and the end point. A given index on an InvisibleWildcard or
	/// InvisibleNonWildcard cell is swapped for the cell closest to the tile, and the end point is
	/// whichever side spot is nearer. With a negative index, the friend tile from FindTile is taken
	/// and the tile walks onto its centre.
	/// </summary>
	protected virtual void GetAttackIndex( OffmapInfectorData data )
	{
		mOffmapInfectorData = data;
		mOffmapAttackIndex = data.Index;
		
		if( mOffmapAttackIndex >= 0 )
		{
			if( Tile.GameGrid.GridTiles[mOffmapAttackIndex].TileType == "InvisibleWildcard"
				|| Tile.GameGrid.GridTiles[mOffmapAttackIndex].TileType == "InvisibleNonWildcard" )
				mOffmapAttackIndex = Tile.GameGrid.CampaignBlock.GetClosestIndexToPosition( Tile.transform.position );
			
			Vector3 leftSpot = Tile.GameGrid.GetPositionFromIndexWithOffset( mOffmapAttackIndex, 
																										  new Vector3(-1.0f * OffmapAttackDistance * GlobalData.TileSize, 0.0f, 0.0f) );
			
			Vector3 rightSpot = Tile.GameGrid.GetPositionFromIndexWithOffset( mOffmapAttackIndex, 
																										   new Vector3(OffmapAttackDistance * GlobalData.TileSize, 0.0f, 0.0f) );
			// Squared lengths sort in the same order as lengths, without needing a square root.
			if( (Tile.transform.position - leftSpot).sqrMagnitude < (Tile.transform.position - rightSpot).sqrMagnitude )
				mOffmapEndPoint = leftSpot;
			else
				mOffmapEndPoint = rightSpot;
		}
		else
		{
			mOffmapAttackIndex = Tile.GameGrid.FindTile( GlobalData.DefaultFriendTypes );
			mOffmapEndPoint = Tile.GameGrid.GetPositionFromIndex( mOffmapAttackIndex );
		}

	}
	
	/// <summary>
	/// Fills mOffmapTime and mOffmapInfectMove. A distance of 6 at speed 2 gives 3 seconds and a
	/// velocity of 2 units per second toward the end point. An override of 1.5 seconds gives 4
	/// units per second instead, or zero velocity when OffmapAggressionMovement is false.
	/// </summary>
	protected virtual void GetMoveTimeAndSpeed()
	{
		if( OverrideMoveTime <= 0.0f )
		{
			mOffmapTime = (mOffmapEndPoint-gameObject.transform.position).magnitude / OffmapMoveSpeed;
			mOffmapInfectMove = (mOffmapEndPoint - gameObject.transform.position) / mOffmapTime;
		}
		else
		{
			mOffmapTime = OverrideMoveTime;
			if( OffmapAggressionMovement )
			{
				mOffmapInfectMove = (mOffmapEndPoint - gameObject.transform.position) / mOffmapTime;
			}
			else
			{
				mOffmapInfectMove = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Actions count only while the target is free of zombies and the grid allows the offmap
	/// attack. For example, 3 moves less 2 actions leaves 1; another 2 actions gives -1 and enables
	/// Update.
	/// </summary>
	public void UpdatePlayerMoves( int numActions )
	{
        if (!mCanInvade) return;

		if(mOffmapInfectMoves > 0)
		{
            if (OffmapAttackBlockedByZombie() || !Tile.GameGrid.TestOffmapInfect(Tile, mOffmapAttackIndex)) 
                return;
            mOffmapInfectMoves -= numActions;
            if (mOffmapInfectMoves <= 0)
            {
                enabled = true;
            }
		}
	}
	
	/// <summary>
	/// Zeroing the count lets UpdateIdle proceed, though it still waits for TestOffmapInfect.
	/// </summary>
	public void ForceStart()
	{
        mOffmapInfectMoves = 0;
		enabled = true;
	}
	
	/// <summary>
	/// Freezes the attacker. Invasion is switched off, the count is parked high so UpdateIdle
	/// returns early, and a non-idle state drops to Idle with the blocked or fallback idle clip.
	/// </summary>
	public void ForceStop()
	{
        mCanInvade = false;
		enabled = false;
        mOffmapInfectMoves = 10000;
        
        if (mOffmapState != OffmapState.Idle) // "lock" into idle state
        {
            mOffmapState = OffmapState.Idle;

            if (BlockedIdle != null)
            {
                Tile.PlayAnimation(BlockedIdle); 
            }
            else
            {
                Tile.PlayAnimation(OffmapIdleClip);
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
	{
		if( mOffmapAttackIndex < 0 )
		{
			// dont do anything if it hasnt selected an attack index
			return;
		}
		
		if(Tile.ActiveEvent != null)
		{ // this is the animations related to the event itself (IE Map_Event_Decay)
            // do not update if event is happening.
			return;
		}
		
		// Each state handler may switch the state; the new state's handler runs from the next
		// frame.
		switch( mOffmapState )
		{
		case OffmapState.Idle:
			UpdateIdle();
			break;
			
		case OffmapState.Transition:
			UpdateTransition();
			break;
			
		case OffmapState.Moving:
			UpdateMoving();
			break;
			
		case OffmapState.Blocked:
			UpdateMovingBlocked();
			break;
			
		case OffmapState.Swinging:
			UpdateSwinging();	
			break;
		}
		
		
	}
	
	/// <summary>
	/// Leaves Idle only when the count is used up and the grid allows the attack; the turning
	/// transition is used only when its clip exists.
	/// </summary>
	private void UpdateIdle()
	{
		// updated by user actions counter > 0
		if( mOffmapInfectMoves > 0 ) return;
		if( !Tile.GameGrid.TestOffmapInfect( Tile, mOffmapAttackIndex ) ) return;

		
		// re-orient to point at target direction, do transition anim if available
		if( IdleToMoveTransitionClip == null ) 
		{
            StartMoving();
		}
		else
		{
			StartTransition();
		}
    }
	
	/// <summary>
	/// Turns the tile toward the end point while the transition clip plays. TransitionComplete
	/// moves on when the clip ends, and if the clip cannot play the tile goes straight to moving.
	/// </summary>
	private void StartTransition()
    {
		mOffmapState = OffmapState.Transition;
		
		startRotation = gameObject.transform.rotation;
		targetRotation = Quaternion.LookRotation( mOffmapEndPoint - gameObject.transform.position );
		
		transitionTime = 0.0f;
		
		if (!Tile.PlayAnimation( IdleToMoveTransitionClip, TransitionComplete)) 
		{
			Debug.LogError("Could not start Transition AnimationClip for OffmapAttack - Is the clip added?");
			StartMoving();
		}
	}
	
	// called by anim
	private void TransitionComplete()
	{
		StartMoving();
	}
	
    /// <summary>
    /// Progress is elapsed time over clip length: after 0.25 s of a 0.5 s clip the tile is half
    /// turned, and Slerp clamps once the clip length is passed.
    /// </summary>
    private void UpdateTransition()
	{
		transitionTime += Time.deltaTime;
			
		gameObject.transform.rotation = Quaternion.Slerp( startRotation,
															targetRotation,
															transitionTime / IdleToMoveTransitionClip.length );
	
	}
	
	/// <summary>
	/// Entered from Idle, Transition and Blocked. The move clip is not restarted when it is already
	/// playing, and an existing arrow is reused.
	/// </summary>
	private void StartMoving()
	{
		mOffmapState = OffmapState.Moving;
		
		if( !string.IsNullOrEmpty( StartMovingAudioCue ) )
        {
            AudioSourceCueManager.Singleton.GetCue(StartMovingAudioCue, Tile.gameObject);
        }
		
		if( MoveToGridClip != null
			&& Tile.CurrentAnimation != MoveToGridClip.name )
		{
			Tile.PlayAnimation( MoveToGridClip, true );
		}
		
        if (MoveToGridClip != null)
        {
            gameObject.transform.LookAt(mOffmapEndPoint);
        }

		if( InvasionTargetObject == null )
		{
			InvasionTargetObject = BlockObjectManager.Singleton.GetBlockObject( InvasionArrowType, Tile.GameGrid );
		}
		
		InvasionTargetObject.transform.position = mOffmapEndPoint;
		// The arrow sits at the end point and points at the target cell's centre.
		InvasionTargetObject.transform.LookAt( Tile.GameGrid.GetPositionFromIndex(mOffmapAttackIndex) );
	}
	
    /// <summary>
    /// Checks run in order: a zombie on the target sends the tile to Blocked; otherwise an
    /// undamageable or irreplaceable target picks a new target and returns to Idle; otherwise the
    /// tile advances.
    /// </summary>
    private void UpdateMoving()
    {
		if( OffmapAttackBlockedByZombie() )
		{
			// Without a BlockedIdle the current clip plays on.
			if( BlockedIdle != null && Tile.CurrentAnimation != BlockedIdle.name )
			{
				Tile.PlayAnimation( BlockedIdle );
			}
			mOffmapState = OffmapState.Blocked;
			return;
		}

		// The zombie check above also returns true for a missing grid or disabled offmap, so this
		// branch is reached only for a target that cannot be damaged or replaced.
		if( OffmapBlockedByWildcard() )
		{
			// change target
            GetAttackIndex(mOffmapInfectorData);
            GetMoveTimeAndSpeed();
            mOffmapState = OffmapState.Idle;
			return;

		}

		// else
		float step = Time.deltaTime;
		if( Time.deltaTime > mOffmapTime )
		{
			step = mOffmapTime;
		}
		
		mOffmapTime -= step;
		
		if( gameObject.transform.position != mOffmapEndPoint )
		{
			gameObject.transform.position += mOffmapInfectMove * step; 
		}
		
		if( mOffmapTime <= 0.0f && !mPlayingAttackAnim )
		{
			// Snapping removes the rounding drift from the summed steps before the swing.
			gameObject.transform.position = mOffmapEndPoint;
			
			if( InvasionTargetObject != null )
			{
				BlockObjectManager.Singleton.SetBlockObjectUnused( InvasionTargetObject );
				InvasionTargetObject = null;
			}
			
			StartSwinging();
		}
	}
	
    /// <summary>
    /// Waits for the zombie to leave, then swings if travel was finished or resumes moving if it
    /// was not.
    /// </summary>
    private void UpdateMovingBlocked()
    {
		if( !OffmapAttackBlockedByZombie() )
		{
			if( mOffmapTime <= 0.0f )
			{
				StartSwinging();
			}
			else
			{
				StartMoving();			
			}
		}
	}
	
	/// <summary>
	/// Virtual hook; the base version runs the attack clip logic at once.
	/// </summary>
	protected virtual void StartSwinging()
	{
		mOffmapState = OffmapState.Swinging;
		OffmapAttackAnimFinish();
	}
	
	/// <summary>
	/// A zombie arriving during the swing sends the tile back to Blocked; with travel done,
	/// UpdateMovingBlocked later calls StartSwinging again.
	/// </summary>
	protected virtual void UpdateSwinging()
	{
		if( OffmapAttackBlockedByZombie() )
		{
			if( BlockedIdle != null && Tile.CurrentAnimation != BlockedIdle.name )
			{
				Tile.PlayAnimation( BlockedIdle );
			}
			mOffmapState = OffmapState.Blocked;
		}
	}
	
	/// <summary>
	/// This is also passed as the callback for the attack clip, so it runs again when the clip
	/// ends. On that pass mPlayingAttackAnim blocks a replay of the success clip, so the else
	/// branch infects and kills. A blocked loop clip keeps re-entering this method until the target
	/// is unblocked; then the success clip plays if it has not yet.
	/// </summary>
	private void OffmapAttackAnimFinish()
	{
		// Blocked covers zombie and Barrier targets and a disabled offmap, and the blocked loop
		// clip takes priority over the success clip. When there is no clip to play, including a
		// blocked target with no loop clip, the else branch runs.
		bool blocked = OffmapAttackBlocked();
		
		AnimationClip clipToPlay = null;
		if(  !blocked && !mPlayingAttackAnim && AggressionSuccessClip != null )
		{
			clipToPlay = AggressionSuccessClip;
        }
		
		if(  blocked && AggressionBlockedAttackLoopClip != null )
		{
			clipToPlay = AggressionBlockedAttackLoopClip;
		}
		
		if( clipToPlay != null
			&& Tile.PlayAnimation( clipToPlay, OffmapAttackAnimFinish ) )
		{
			// turn toward attack location
			gameObject.transform.LookAt( Tile.GameGrid.GetPositionFromIndex(mOffmapAttackIndex) );
			
			// Only the success clip counts as the attack played; the blocked loop does not.
			if( !blocked )
				mPlayingAttackAnim = true;
			
        }
        else
        {
            // perform attack
            if (!UseCallback)
            {
                // With UseCallback set, AttackSuccess has already infected the cell at the event
                // frame, so only cleanup follows.
                Tile.GameGrid.InfectTile(mOffmapAttackIndex, 100.0f, DamageType, TileReplaceType);
                LevelStats.Singleton.AddOffmapInfect();
            }
            Tile.GameGrid.ClearOffmapInfector(Tile, mOffmapAttackIndex);
            // Setting -1 makes later frame events and resets skip this target; killing the tile
            // comes last.
            mOffmapAttackIndex = -1;
            Tile.GameGrid.KillTile(Tile);
        }
	}
	
	/// <summary>
	/// Its name matches the animation event that TileOffmapCallbacks registers and the message it
	/// forwards.
	/// </summary>
	void AttackSuccessRoot()
	{
		AttackSuccess();
	}
	
	/// <summary>
	/// Infects the cell from the success clip's frame event. It ignores calls when there is no
	/// target or when infection is left to the end of the clip.
	/// </summary>
	protected virtual void AttackSuccess()
	{
		// perform attack
		if( mOffmapAttackIndex < 0 || !UseCallback ) { return; }
		Tile.GameGrid.InfectTile( mOffmapAttackIndex, 100.0f, DamageType, TileReplaceType );
		LevelStats.Singleton.AddOffmapInfect();
	}
	
	/// <summary>
	/// True when offmap is off or the target holds a zombie or a Barrier; an empty cell does not
	/// count as blocked.
	/// </summary>
	public bool OffmapAttackBlocked()
	{
		if( !Tile.GameGrid.OffmapEnabled ) return true;
		
		Tile tempTile = Tile.GameGrid.GetTileAtIndex( mOffmapAttackIndex );
		if( tempTile != null )
		{
			if(  tempTile.Blueprint.IsZombie || tempTile.TileType == "Barrier" )
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when the target cannot be infected: no grid, offmap off, or a tile that cannot be
	/// damaged or replaced. An empty cell returns false.
	/// </summary>
	public bool OffmapBlockedByWildcard()
	{
		if( Tile.GameGrid == null )
		{
			return true;
		}
		
		if( !Tile.GameGrid.OffmapEnabled ) return true;
		
		Tile tempTile = Tile.GameGrid.GetTileAtIndex( mOffmapAttackIndex );
		if( tempTile == null ) return false;
		if( !tempTile.Blueprint.CanBeDamaged ) return true;
		if( !tempTile.Blueprint.CanBeReplaced ) return true;
			
		return false;
	}
	
	/// <summary>
	/// True when there is no grid, offmap is off, or a zombie is on the target; this drives the
	/// Blocked state and pauses UpdatePlayerMoves.
	/// </summary>
	public bool OffmapAttackBlockedByZombie()
	{
		if( Tile.GameGrid == null )
		{
			return true;
		}
		
		if( !Tile.GameGrid.OffmapEnabled ) return true;
		
		Tile tempTile = Tile.GameGrid.GetTileAtIndex( mOffmapAttackIndex );
		if( tempTile == null ) return false;
		if( tempTile.Blueprint.IsZombie )
			return true;
		
		return false;
	}
	
}
