/*
 * Runs one reusable grid tile: its health, damage and death handling, its animations, its slide
 * and drop movement, and the child event components that take over when something happens to it.
 * SetUnused deactivates the tile, and SetUsed reactivates it and rebuilds health, transform, lock
 * and idle animation from the blueprint and from the transform captured in Awake. Each unpaused
 * frame, Update fires a finished animation's callback, checks for death and advances movement.
 * Every finished move is reported to GridManager to balance the AddMovingTile call made when the
 * move started. While an ActiveEvent is set, animation calls are refused, and assigning
 * TileState.None makes the tile re-read its neighbours to choose between idle and a struggle pose.
 */
using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Attack states sit on the attacking tile and name the side its target is on, so an attacker above
/// its target is StruggleAttackS. Resist states sit on the target and name the side the attacker is
/// on.
/// </summary>
public enum TileState
{
    Idle,
    StruggleAttackN,
    StruggleAttackS,
    StruggleAttackE,
    StruggleAttackW,
    StruggleResistN,
    StruggleResistS,
    StruggleResistE,
    StruggleResistW,
    Cower,
    TileEvent,      //A tile event is initiated which will destroy or spawn a new tile and remove this one
    Death,
    None,           //Not set
}

/// <summary>
/// In the movement code here, only PlayerMove makes a tile slide at MoveSpeed; every other value
/// makes it drop at the slower DropSpeed.
/// </summary>
public enum TileMoveType
{
    None,
    PlayerMove,     //Done by player in the beginning
    ItemExplode,    //Explosive type items
    MatchExplode,   //Victory condition explode
    EventMove,      //For script move destroyed tiles
    GridUpdate,     //Callback for moves after a move from the above types
    Outbreak,
    GridStart,
    TileAttack,
    Infection,      //Pattern of events is now random
}

// Tile class - object to represent individual grid tiles
[AddComponentMenu("Tile/Tile")]
public class Tile : MonoBehaviour
{
	// Rotation sync
	public bool DamageCanRotate = true;
	public bool AllowAutoKill = true;
		
	// Start and end state for sliding/dropping
	Vector3 slideStartPosition = new Vector3( 0, 0, 0 );
	Vector3 desiredPosition = new Vector3( 0, 0, 0 );
	float MoveSpeed = 20.0f;
	float DropSpeed = 10.0f;
	float MoveTime = 0.33f;
	/// <summary>
	/// A positive value means a move is in progress. Zero with a slide or drop flag set means a
	/// zero-length move waiting to be reported. A negative value means no move: -5 before the first
	/// move and -1 after a pending move is cut short.
	/// </summary>
	float RemainingMoveTime = -5f;
	
	private TileLifetime mTileLifetime;
	/// <summary>
	/// The search flag makes the GetComponent lookup happen at most once, so a tile without the
	/// component does not search again on every access. The other cached component properties use
	/// the same pattern.
	/// </summary>
	private bool mLifetimeSearch;
	public TileLifetime TileLifetime
	{
		get
		{
			if ( !mLifetimeSearch && mTileLifetime == null )
			{
				mLifetimeSearch = true;
				mTileLifetime = GetComponent<TileLifetime>();
			}
			
			return mTileLifetime;
		}
	}
	
	private TileAttack mTileAttack;
	private bool mTileAttackSearch;
	public TileAttack TileAttack
	{
		get
		{
			if ( !mTileAttackSearch && mTileAttack == null )
			{
				mTileAttackSearch = true;
				mTileAttack = GetComponent<TileAttack>();
			}
			
			return mTileAttack;
		}
	}
	
	private TileOffmapAggression mTileOffmapAggression;
	private bool mTileOffmapAggressionSearch;
	public TileOffmapAggression TileOffmapAggression
	{
		get
		{
			if ( !mTileOffmapAggressionSearch && mTileOffmapAggression == null )
			{
				mTileOffmapAggressionSearch = true;
				mTileOffmapAggression = GetComponent<TileOffmapAggression>();
			}
			
			return mTileOffmapAggression;
		}
	}
	
	private TileInfection mTileInfection;
	private bool mTileInfectionSearch;
	public TileInfection TileInfection
	{
		get
		{
			if ( !mTileInfectionSearch && mTileInfection == null )
			{
				mTileInfectionSearch = true;
				mTileInfection = GetComponent<TileInfection>();
			}
			
			return mTileInfection;
		}
	}
	
	private HealthTriggerEvent[] mHealthTriggers;
	public HealthTriggerEvent[] HealthTriggers;
	
	private TileFidgets mTileFidgets;
	private bool mTileFidgetSearch;
	public TileFidgets TileFidgets
	{
		get
		{
			if ( !mTileFidgetSearch && mTileFidgets == null )
			{
				mTileFidgetSearch = true;
				mTileFidgets = GetComponent<TileFidgets>();
			}
			
			return mTileFidgets;
		}
	}
	
	private DamageEvent[] mDamageEvents;
	private bool mDamageEventsSearch;
	public DamageEvent[] DamageEvents
	{
		get
		{
			// Only the flag is tested here, so an empty result is cached as well and the children
			// are never searched again.
			if ( !mDamageEventsSearch )
			{
				mDamageEventsSearch = true;
				mDamageEvents = GetComponentsInChildren<DamageEvent>();
			}
			
			return mDamageEvents;
		}
	}
	
	private TileArmor mTileArmor;
	/// <summary>
	/// Assigned only in Awake; AdjustHealth passes damage through it when it is present.
	/// </summary>
	public TileArmor TileArmor
	{
		get
		{
			return mTileArmor;
		}
	}
	
	private Collider[] mChildColliders;
	private bool mChildCollidersSearch;
	public Collider[] ChildColliders
	{
		get
		{
			if ( !mChildCollidersSearch )
			{
				mChildCollidersSearch = true;
				mChildColliders = GetComponentsInChildren<Collider>();
			}
			
			return mChildColliders;
		}
	}
	
	// Tunable variables
	public string TileSelectCursor = null;
	
	// Property shortcut
	public TileBlueprint Blueprint;
	
	public bool AlwaysTrigger;
	
	// Support point reassignment
	bool mPointsAwarded = false;
	public bool PointsAwarded { get { return mPointsAwarded; } set { mPointsAwarded = value; } }
	
	int mOverridePoints = -1;
	public int OverridePoints { get { return mOverridePoints; } set { mOverridePoints = value; } }
	
	/// <summary>
	/// An override above zero wins. Otherwise a tile still alive scores NonSingleKillPoints and a
	/// dead one scores Points; for example, with the override at -1 and health 0 the result is
	/// Blueprint.Points.
	/// </summary>
	public int GetPointValue()
	{
		if ( mOverridePoints > 0 )
		{
			return mOverridePoints;
		}
		
		if ( CurrentHealth > 0 )
		{
			return Blueprint.NonSingleKillPoints; 
		}
		
		return Blueprint.Points; 
	}
	
	// Property shortcut
	float mCurrentHealth;
	public float CurrentHealth { get { return mCurrentHealth; } }
	
	// Property shortcut
	bool sliding;
	public bool Sliding { get { return sliding; } }
	bool dropping;
	public bool Dropping { get { return dropping; } }
	
	bool mCanBeDamaged = true;
	public bool CanBeDamaged { get { return mCanBeDamaged; } set { mCanBeDamaged = value; } }
	
	// Target for animations
	public AnimationClip[] IdleAnimationClips;
	public AnimationClip[] SuccessClips;
	public AnimationClip[] FailureClips;
	
	SurroundEvent[] mSurroundEvents;
	
	int mGridIndex = -1;
	public int GridIndex { get { return mGridIndex; } set { mGridIndex = value; } }
	
	Quaternion mStartQuaternion;
	Vector3 mStartPos, mStartScale;
	
	string mCurrentAnimation = string.Empty;
	
	bool mDeathEventStarted = false;
	
	string mTileType;
	public string TileType { get { return mTileType; } set { mTileType = value; } }
	
	public string MatchType { get { return Blueprint.MatchType; } }
	
	TileState mTileState;
	public TileState TileState
	{
		get
		{
			return mTileState;
		}
		set
		{	
			// Every assignment releases the struggle particle, including a repeat of the same
			// state. This is why SetTargetOfInvasion writes the field directly and does not use
			// this property.
			mTileState = value;
			
			if ( mCurrentStruggleParticle != null )
			{
				ParticleEffectManager.Singleton.SetEffectUnused( mCurrentStruggleParticle );
				mCurrentStruggleParticle = null;
			}
			
			// None is never kept: UpdateTileState replaces it at once with Idle, a resist state,
			// or leaves it for event, death or zombie tiles.
			if ( mTileState == TileState.None )
			{
				UpdateTileState();
			}
		}		
	}
	
	public bool UseDirectionalIdles;
	public AnimationClip[] WestIdleClips;
	public AnimationClip[] EastIdleClips;
	public AnimationClip[] SouthIdleClips;
	public AnimationClip[] NorthIdleClips;
	
	TileEvent mActiveEvent;
	public TileEvent ActiveEvent { get { return mActiveEvent; } 
		set 
		{ 
			// The previous event is interrupted and disabled before it is replaced. Setting null
			// does not change TileState, but any non-null event puts the tile into the TileEvent
			// state.
			if ( mActiveEvent != null )
			{
				mActiveEvent.InterruptEvent();
				mActiveEvent.enabled = false;
			}
			mActiveEvent = value; 
			
			if ( mActiveEvent != null )
			{
				TileState = TileState.TileEvent;
			}
		}
	}
	
	public void ClearTileEvent()
	{
		ClearTileEvent( mActiveEvent );
	}
	
	/// <summary>
	/// If ev is the current event, it is only disabled and dropped without being interrupted. Any
	/// other argument goes through the ActiveEvent setter, which interrupts and clears whatever
	/// event is current.
	/// </summary>
	public void ClearTileEvent( TileEvent ev )
	{
		if ( mActiveEvent != null )
		{
			mActiveEvent.enabled = false;
		}
		
		if ( mActiveEvent != null && mActiveEvent == ev )
		{
			mActiveEvent = null;
		}
		else
		{
			ActiveEvent = null;
		}
		
		// With no event left the tile leaves the event state and re-reads its neighbours.
		if ( mActiveEvent == null )
		{
			TileState = TileState.None;
		}		
	}
	
	GameGrid mGameGrid;
	public GameGrid GameGrid 
	{ 
		get
		{
			return mGameGrid;
		}
		set
		{
			mGameGrid = value;
			
			if ( mGameGrid != null )
			{
				// The tile copies the campaign block's rotation and turns 180 degrees about the up
				// axis. The result becomes the start rotation that ResetTile restores.
				gameObject.transform.rotation = mGameGrid.CampaignBlock.transform.rotation;
				gameObject.transform.Rotate( Vector3.up, 180 );
				mStartQuaternion = gameObject.transform.rotation;
			}
		}
	}
	
	/// <summary>
	/// Searches all child TileEvents on every call and returns the first whose name matches, or
	/// null if none does.
	/// </summary>
	public TileEvent GetEventByName( string eventName )
	{
		TileEvent[] events = GetComponentsInChildren<TileEvent>();
		foreach ( TileEvent ev in events )
		{
			if ( ev.TileEventName == eventName )
			{
				return ev;
			}
		}
		
		return null;
	}
	
	// All Monobehavior functions are called by Unity engine
	// No need to send messages yourself
	void Awake()
	{		
		// Blueprint must already be assigned when Awake runs, because its fields are read here and
		// throughout the class.
		mCanBeDamaged = Blueprint.CanBeDamaged;
		
		mAnimation = gameObject.animation;
		if ( mAnimation == null )
		{
			// Falls back to the first Animation found on the object or its children when the root
			// has none.
			mAnimation = GetComponentInChildren<Animation>();
		}
		// This transform is what ResetTile restores each time the tile is reused.
		mStartQuaternion = gameObject.transform.rotation;
		mStartPos = gameObject.transform.position;
		mStartScale = gameObject.transform.localScale;
		
		DeathEvents = GetComponentsInChildren<DeathEvent>();
		if ( DeathEvents.Length > 0 )
		{
			mUseDeathEvent = true;
			
			// A DefaultDeathEvent that is already assigned is kept. Otherwise the first death
			// event with no DeathTypeStrings becomes the default, and a second such event only
			// logs a warning.
			if ( DefaultDeathEvent == null )
			{
				foreach ( DeathEvent ev in DeathEvents )
				{
					if ( ev.DeathTypeStrings.Length == 0 )
					{
						if ( DefaultDeathEvent != null )
						{
							Debug.LogWarning( "Multiple Death Events with no DeathTypeStrings set - " + TileType );
							break;
						}
						else
						{
							DefaultDeathEvent = ev;
						}
					}
				}
			}
		}
		
		if ( DamageEvents.Length > 0 )
		{
			// The default damage event is the first DamageEvent with no DamageTypes. It fires when
			// damage of an unlisted type does not kill the tile.
			foreach ( DamageEvent dEv in DamageEvents )
			{
				if ( dEv.DamageTypes.Length == 0 )
				{
					DefaultDamageEvent = dEv;
					break;
				}
			}
		}
		
		mSurroundEvents = GetComponentsInChildren<SurroundEvent>();
		
		mInfectedByEvents = GetComponentsInChildren<InfectedByEvent>();
		mHealthTriggers = GetComponentsInChildren<HealthTriggerEvent>();
		
		mTileFidgets = GetComponent<TileFidgets>();
		mTileArmor = GetComponent<TileArmor>();
		
		// Make Sure InactiveEvents
		TileEvent[] tileEvents = GetComponentsInChildren<TileEvent>();
		// All tile events start disabled, so none runs until something starts it.
		foreach ( TileEvent curEvent in tileEvents )
		{
			curEvent.enabled = false;
		}
	}
	
	// Update tiles actual position every update
	// even when updating the tile isn't active
	// could be sliding or dropping

	public void Update()
	{
		// While the game is paused, nothing advances, so move timers and death checks wait as
		// well.
		if ( GridManager.Singleton.GamePaused )
		{
			return;
		}
		
		// Animation-end callbacks are held back while an event owns the tile.
		if ( mActiveEvent == null )
		{
			UpdateAnimation();
		}

		UpdateDeath();
		
		UpdateMovement();
		
	}
	
	void ResetTile( bool playEnterAnim )
	{
		// Reuse starts from the blueprint's full starting health and drops every callback and the
		// active event. The event is only disabled here, not interrupted.
		mCurrentHealth = Blueprint.StartingHealth;
		
		mAnimationPaused = false;
		mCurrentAnimation = string.Empty;
		
		if ( mAnimation != null )
		{
			if ( Blueprint.AnimateOnlyIfVisible )
			{
				mAnimation.cullingType = AnimationCullingType.BasedOnRenderers;
			}
			else
			{
				mAnimation.cullingType = AnimationCullingType.AlwaysAnimate;
			}
		}
		
		mDeathEventStarted = false;
		mOnDestroyCallback = null;
		mOnKilledCallback = null;
		mOnDamagedCallback = null;
		
		if ( mActiveEvent != null )
		{
			mActiveEvent.enabled = false;
		}
		mActiveEvent = null;
		
		if ( gameObject.rigidbody )
		{
			// The physics body is made kinematic and loses gravity, so movement stays under the
			// position code in UpdateMovement.
			gameObject.rigidbody.isKinematic = true;
			gameObject.rigidbody.useGravity = false;
		}
		if ( gameObject.collider && !AlwaysTrigger )
		{
			gameObject.collider.isTrigger = false;
		}
		else if ( gameObject.collider && AlwaysTrigger )
		{
			gameObject.collider.isTrigger = true;
		}
		
		gameObject.transform.rotation = mStartQuaternion;
		gameObject.transform.position = mStartPos;
		if ( gameObject.transform.localScale != mStartScale )
		{
			gameObject.transform.localScale = mStartScale;
		}

		if ( sliding || dropping )
		{
			Debug.LogError( "Tile is sliding or dropping" );
		}

		// The lock state comes from the blueprint on every reset, which undoes the LockTile call
		// that UpdateDeath makes.
		if ( Blueprint.TileStartsLocked )
		{
			LockTile();
		}
		else
		{
			UnlockTile();
		}

		// Passing true starts the idle clip on a random frame.
		ReturnToIdle( true );
		
		// A move still in progress is reported as finished, so the GridManager's count of moving
		// tiles does not keep this tile.
		if ( RemainingMoveTime > 0 )
		{
			RemainingMoveTime = -1;
			GridManager.Singleton.ReportTileMoveComplete( this );
		}
		
		// Other components on the object can reset themselves by handling this message; a missing
		// handler is not an error.
		SendMessage( "ResetTileComponent", null, SendMessageOptions.DontRequireReceiver );
	}
	
	/// <summary>
	/// Teardown order: grid index and scoring state are cleared, the event is interrupted, a
	/// pending move is reported, the tile leaves the updating list, particles and audio cues are
	/// released, and the object is deactivated last.
	/// </summary>
	public void SetUnused()
	{
		GridIndex = -1;
		mOverridePoints = -1;
		mPointsAwarded = false;
		
		ClearAnimation();
		
		SendMessage( "TileSetUnused", null, SendMessageOptions.DontRequireReceiver );
		
		if ( ActiveEvent != null )
		{
			ActiveEvent.InterruptEvent();
			ActiveEvent.enabled = false;
			ActiveEvent = null;
		}
		
		if ( RemainingMoveTime > 0 )
		{
			RemainingMoveTime = -1;
			GridManager.Singleton.ReportTileMoveComplete( this );
			sliding = false;
			dropping = false;
		}
		
		SetTileUpdateInactive();
		
		if ( mCurrentStruggleParticle != null )
		{
			ParticleEffectManager.Singleton.SetEffectUnused( mCurrentStruggleParticle );
			mCurrentStruggleParticle = null;
		}
		
		ParticleEffect[] pEffects = GetComponentsInChildren<ParticleEffect>();
		foreach ( ParticleEffect pEff in pEffects )
		{
			ParticleEffectManager.Singleton.SetEffectUnused( pEff );
		}
		
		// Turn off child cues
		foreach ( AudioSourceCue cue in GetComponentsInChildren<AudioSourceCue>() )
		{
			AudioSourceCueManager.Singleton.DisableCue( cue.gameObject );
		}
		
		gameObject.SetActiveRecursively( false );
	}
	
	public void SetUsed( bool playEnterAnim )
	{
		// The object is activated before ResetTile, so the reset and the callbacks run on a live
		// object.
		gameObject.SetActiveRecursively( true );
		
		ResetTile( playEnterAnim );
		
		foreach ( TileCallbackObject callbackObject in CallbackObjects )
		{
			callbackObject.OnUsedCallback();
		}
	}
	
	public void SetTileUpdateActive()
	{
		GridManager.Singleton.AddUpdatingTile( this );
	}
	
	void SetTileUpdateInactive()
	{
		GridManager.Singleton.RemoveUpdatingTile( this );
	}
			
	/// <summary>
	/// Passes the number of player actions to each optional behaviour component present, to the
	/// active event, and then to each registered callback object.
	/// </summary>
	public void UpdatePlayerActions( int numActions )
	{		
		if(this.TileOffmapAggression != null)
		{
			this.TileOffmapAggression.UpdatePlayerMoves(numActions);
		}
		
		if ( this.TileInfection != null )
		{
			this.TileInfection.UpdatePlayerActions( numActions );
		}
		
		if ( this.TileLifetime != null )
		{
			this.TileLifetime.UpdatePlayerActions( numActions );
		}
		
		if ( ActiveEvent != null )
		{
			ActiveEvent.UpdatePlayerActions( numActions );
		}
		
		foreach ( TileCallbackObject callbackObject in CallbackObjects )
		{
			callbackObject.OnPlayerActionCallback( numActions );
		}
	}
	
	bool locked = false;
	/// <summary>
	/// Only a flag; ResetTile sets it from the blueprint and UpdateDeath locks the tile once a
	/// death event begins.
	/// </summary>
	public void LockTile()	{ locked = true; }
	public void UnlockTile()	{ locked = false; }
	public bool IsLocked { get { return locked; } }

	Animation mAnimation;
	bool mAnimationPaused;
	
	public bool HasAnimation
	{
		get
		{
			if ( !mAnimation )
			{
				return false;
			}
			
			return true;
		}
	}
	
	public bool AnimationPaused
	{
		get
		{
			return mAnimationPaused;
		}
		// With no current clip, only the flag is stored. PlayAnimation applies it when the next
		// clip starts, with speed 0 when paused and 1 when not.
		set
		{
			mAnimationPaused = value;
			
			if ( string.IsNullOrEmpty( mCurrentAnimation ) )
			{
				return;
			}
			
			if ( mAnimationPaused )
			{
				mAnimation[ mCurrentAnimation ].speed = 0.0f;
			}
			else
			{
				mAnimation[ mCurrentAnimation ].speed = 1.0f;
			}
		}
	}
	
	public string CurrentAnimation
	{
		get
		{
			return mCurrentAnimation;
		}
		set
		{
			mCurrentAnimation = value;
		}
	}
	
	AnimationEndFunction mAnimationCallback;
	
	void UpdateAnimation()
	{
		if ( mAnimation == null || mAnimationPaused )
		{
			return;
		}
		
		if ( mAnimationCallback == null )
		{
			return;
		}
		
		if ( mAnimation.isPlaying )
		{
			return;
		}
				
		// The callback is cleared before it is invoked, so it can queue a new one. ReturnToIdle
		// does this when it passes itself, which loops the idle choice each time a clip ends.
		AnimationEndFunction temp = mAnimationCallback;
		mAnimationCallback = null;
		temp();
	}
	
	public bool HasAnimationType( string animType )
	{
		if ( mAnimation == null )
		{
			return false;
		}
		
		if ( mAnimation[ animType ] != null )
		{
			return true;
		}
		
		return false;
	}
		
	// Animation Functions
	public bool PlayAnimation( AnimationClip clip )
	{
		return PlayAnimation( clip, false, null );
	}
	
	public bool PlayAnimation( AnimationClip clip, bool forceRandomFrame )
	{
		return PlayAnimation( clip, forceRandomFrame, null );
	}
	
	public bool PlayAnimation( AnimationClip clip, AnimationEndFunction callback )
	{
		return PlayAnimation( clip, false, callback );
	}
	
	/// <summary>
	/// Returns true only when the clip is playing afterwards. It returns false for a null clip, an
	/// active event, no Animation component or a missing state.
	/// </summary>
	public bool PlayAnimation( AnimationClip clip, bool forceRandomFrame, AnimationEndFunction callback )
	{
		if ( clip == null )
		{
			return false;
		}
		
		// A missing clip is added under its own name before the event check, so it is registered
		// even when playing is refused.
		if ( mAnimation != null && mAnimation[ clip.name ] == null )
		{
			mAnimation.AddClip( clip, clip.name );
		}
		
		
		string clipName = clip.name;
		if ( ActiveEvent != null )
		{
			Debug.Log( "Skipping PlayAnimation Call - There is an ActiveEvent - " + ActiveEvent.name );
			return false;
		}
		
		if ( mAnimation == null )
		{
			return false;
		}
		
		// A request for the clip that is already playing leaves it running and keeps the old
		// callback.
		if ( mCurrentAnimation == clipName && mAnimation.isPlaying )
		{
			return true;
		}
		
		if ( mAnimation[ clipName ] == null )
		{
			return false;
		}
		
		mAnimation.Play( clipName );
		
		if ( mAnimationPaused )
		{
			mAnimation[ clipName ].speed = 0.0f;
		}
		else
		{
			mAnimation[ clipName ].speed = 1.0f;
		}
		
		// The start time is randomised when it is forced, or when switching into an idle clip from
		// a clip that is not idle. For example, going from "walk" to "idle_a" picks a time between
		// 0 and the clip length, while going from "idle_a" to "idle_b" starts at 0.
		if ( forceRandomFrame || ( clipName.Contains( "idle" ) 
		&& !mCurrentAnimation.Contains( "idle" ) ) )
		{
			mAnimation[ clipName ].time = UnityEngine.Random.Range( 0, mAnimation[ clipName ].length );
		}
		
		
		mCurrentAnimation = clipName;
		mAnimationCallback = callback;
		
		return true;
	}
	
	public void StopAnimation()
	{
		if ( mAnimation == null )
		{
			return;
		}

		mCurrentAnimation = string.Empty;		
		
		mAnimation.Stop();
		
		mAnimationCallback = null;
	}
	
	/// <summary>
	/// Unlike StopAnimation, this leaves the clip playing; it only forgets its name and callback.
	/// </summary>
	public void ClearAnimation()
	{
		mCurrentAnimation = string.Empty;
		mAnimationCallback = null;
	}
	
	public void ReturnToIdle()
	{
		ReturnToIdle( false );
	}
	
	/// <summary>
	/// Does nothing while an event owns the tile. Setting the Idle state first also releases any
	/// struggle particle.
	/// </summary>
	public void ReturnToIdle( bool forceRandom )
	{
		if ( mActiveEvent != null )
		{
			return;
		}
		
		TileState = TileState.Idle;
		
		// Neighbours are checked left, right, down, then up, and the first zombie neighbour whose
		// facing clip plays wins. Each clip ends by calling ReturnToIdle again, so the facing is
		// re-checked every cycle. Random.Range with two ints excludes its upper bound, so the
		// index stays inside the array.
		if ( UseDirectionalIdles )
		{
			Tile t = GameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Left );
			if ( t != null && t.Blueprint.IsZombie )
			{
				if ( PlayAnimation( WestIdleClips[ UnityEngine.Random.Range( 0, WestIdleClips.Length ) ], forceRandom, ReturnToIdle ) )
				{
					return;
				}
			}
			
			t = GameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Right );
			if ( t != null && t.Blueprint.IsZombie )
			{
				if ( PlayAnimation( EastIdleClips[ UnityEngine.Random.Range( 0, EastIdleClips.Length ) ], forceRandom, ReturnToIdle ) )
				{
					return;
				}
			}
			
			t = GameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Down );
			if ( t != null && t.Blueprint.IsZombie )
			{
				if ( PlayAnimation( SouthIdleClips[ UnityEngine.Random.Range( 0, SouthIdleClips.Length ) ], forceRandom, ReturnToIdle ) )
				{
					return;
				}
			}
			
			t = GameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Up );
			if ( t != null && t.Blueprint.IsZombie )
			{
				if ( PlayAnimation( NorthIdleClips[ UnityEngine.Random.Range( 0, NorthIdleClips.Length ) ], forceRandom, ReturnToIdle ) )
				{
					return;
				}
			}				
		}
		
		// Directional tiles keep ReturnToIdle as the end callback so they re-check neighbours
		// after each plain idle clip. Other tiles play a single idle clip with no callback.
		if ( UseDirectionalIdles )
		{
			if ( !PlayAnimation( IdleAnimationClips[ UnityEngine.Random.Range( 0, IdleAnimationClips.Length ) ], forceRandom, ReturnToIdle ) )
			{
				StopAnimation();
			}
		}
		else if ( IdleAnimationClips.Length > 0 )
		{
			if ( !PlayAnimation( IdleAnimationClips[ UnityEngine.Random.Range( 0, IdleAnimationClips.Length ) ], forceRandom, null ) )
			{
				StopAnimation();
			}
		}
		else
		{
			StopAnimation();
		}
		
	}
	
	public void PlaySuccess()
	{
		if ( SuccessClips == null || SuccessClips.Length == 0 )
		{
			return;
		}
		
		// Passing true starts the clip on a random frame, and no callback is set.
		PlayAnimation( 
			SuccessClips[ UnityEngine.Random.Range( 
				0, SuccessClips.Length ) ], 
				true, null );
	}
	
	public void PlayFailure()
	{
		if ( FailureClips == null || FailureClips.Length == 0 )
		{
			return;
		}
		
		PlayAnimation( 
			FailureClips[ UnityEngine.Random.Range( 
				0, FailureClips.Length ) ], 
				true, null );
	}
	
	// Lerp smoothes player slides or drops for tiles	
	public void UpdateMovement()
	{ 
		
		// Time is not subtracted while the camera dolly moves, so moves pause rather than skip
		// ahead.
		if ( mGameGrid == null || CameraDolly.Singleton.Moving )
		{
			return;
		}
		
		// Signal slide/drop of tile
		if ( RemainingMoveTime > 0 )
		{
			float dT = Time.deltaTime;
			
			RemainingMoveTime -= dT; 

			// The remaining fraction runs backwards into the lerp. For example, with MoveTime 0.5
			// and 0.2 left, percentMoved is 0.4 and the tile sits 60% of the way to
			// desiredPosition.
			if ( RemainingMoveTime > 0 && RemainingMoveTime < MoveTime )
			{
				float percentMoved = RemainingMoveTime / MoveTime; 
			
				gameObject.transform.position = Vector3.Lerp( 
					slideStartPosition, desiredPosition, 1 - percentMoved );	
			}
			else if ( RemainingMoveTime <= 0 )
			{
				if ( sliding )
				{
					sliding = false;
				}
				
				if ( dropping )
				{
					dropping = false;
				}
				
				// On arrival the tile snaps to the exact target. Any state except a struggle
				// attack is reset to None, which re-reads the neighbours at the new grid index.
				gameObject.transform.position = desiredPosition;
				if ( TileState == TileState.None 
				|| ( TileState != TileState.StruggleAttackN
				&& TileState != TileState.StruggleAttackS
				&& TileState != TileState.StruggleAttackE
				&& TileState != TileState.StruggleAttackW ) )
				{
					TileState = TileState.None;
				}
				GridManager.Singleton.ReportTileMoveComplete( this );
			}
		}
		else if ( RemainingMoveTime == 0 )
		{			
			if ( sliding || dropping )
			{
				sliding = false;
				dropping = false;
				
				GridManager.Singleton.ReportTileMoveComplete( this );
				SendMessage( "TileMoveComplete", null, SendMessageOptions.DontRequireReceiver );
			}
		}
		else
		{
			if ( sliding || dropping )
			{
				Debug.Log( "Tile Sliding or dropping" );
			}
		}
	}
	
	/// <summary>
	/// Starts a timed move to pos and takes the new grid index at once, before the tile visually
	/// arrives.
	/// </summary>
	public void SlideToPosition( Vector3 pos, int index, TileMoveType moveType )
	{		
		// Notify of playermove
		if ( TileInfection != null 
			&& TileInfection.InfectIndex >= 0 )
		{
			GameGrid.InfectingTileMoved( this );
		}
		
		GridIndex = index;
		desiredPosition = pos;
		slideStartPosition = gameObject.transform.position;
		
		// A move already in progress is reported complete here, so each AddMovingTile below is
		// matched by one report.
		if ( sliding || dropping )
		{
			GridManager.Singleton.ReportTileMoveComplete( this );
		}
		
		float moveSpeed = MoveSpeed;

		if( moveType == TileMoveType.PlayerMove )
		{
			sliding = true;	
		}
		else // Drop
		{
			dropping = true;	
			moveSpeed = DropSpeed;
		}
		
		if ( !dropping && !mCurrentAnimation.Contains( "idle"  ) )
		{
			ReturnToIdle( true );
		}

		// Duration is distance over speed. For example, a 5-unit drop at DropSpeed 10 takes 0.5
		// seconds, and the same slide at MoveSpeed 20 takes 0.25 seconds.
		MoveTime = (desiredPosition - slideStartPosition).magnitude / moveSpeed;
		
		GridManager.Singleton.AddMovingTile( MoveTime, moveType );
		RemainingMoveTime = MoveTime;
	}
	
	/// <summary>
	/// Moves the tile instantly without registering a move. An idle tile restarts its idle clip so
	/// its facing can follow the new neighbours.
	/// </summary>
	public void SetPosition( Vector3 pos, int index )
	{
		GridIndex = index;
		gameObject.transform.position = pos;
		if ( mCurrentAnimation.Contains( "idle"  ) )
		{
			ReturnToIdle( true );
		}
	}
	
	public void ReportSurrounded( string surroundType )
	{
		if ( Blueprint.EventWhenSurrounded == SurroundEventEnum.AddItem )
		{
			PlayerStatus.Singleton.AddItem( BlueprintManager.Singleton.GetItemBlueprint( Blueprint.SurroundEventString ) );
		}
	}
	
	/// <summary>
	/// Every surround event for this direction fires. Only if none matches do the All events fire,
	/// and only if neither exists is SurroundDamage subtracted directly, which bypasses armor and
	/// the damage callbacks.
	/// </summary>
	public void SurroundedEnemy( InfectDirection direction )
	{
		bool found = false;
		
		foreach ( SurroundEvent ev in mSurroundEvents )
		{
			if ( ev.SurroundDirection == direction )
			{
				ev.DoEvent();
				found = true;
			}
		}
		
		if ( !found )
		{
			foreach ( SurroundEvent ev in mSurroundEvents )
			{
				if ( ev.SurroundDirection == InfectDirection.All )
				{
					ev.DoEvent();
					found = true;
				}
			}
		}
		
		if ( !found )
		{
			if ( mCanBeDamaged )
			{
				mCurrentHealth -= Blueprint.SurroundDamage;
			}
		
			if ( mCurrentHealth <= 0 && found )
			{
				mDeathEventStarted = true;
			}
		}
	}
	
	public void ClearDeathEventStarted()
	{
		mDeathEventStarted = false;
	}
	
	/// <summary>
	/// Runs every frame while health is at or below zero, so its flag checks keep it from starting
	/// a second death event.
	/// </summary>
	void UpdateDeath()
	{
		if ( GameGrid == null )
		{
			return;
		}
		
		if ( CurrentHealth > 0 )
		{
			return;
		}
		
		// An infection event in progress already counts as the tile's death.
		if ( ActiveEvent != null && ActiveEvent is InfectedByEvent )
		{
			mDeathEventStarted = true;
		}
		
		if ( mUseDeathEvent && !mDeathEventStarted )
		{
			LockTile();
			SetTileUpdateActive();
			
			// The first death event listing the last damage type wins and ends this frame's check.
			// For example, with last damage "fire" and events {"ice"} and {"fire"}, the second one
			// fires; with neither matching, DefaultDeathEvent fires.
			foreach ( DeathEvent ev in DeathEvents )
			{
				if ( ev.DeathTypeStrings.Length > 0 )
				{
					foreach( string deathType in ev.DeathTypeStrings )
					{
						if ( deathType == mLastDamageType )
						{
							ev.DoEvent();
							mDeathEventStarted = true;
							return;
						}
					}
				}
			}
			
			if ( !mDeathEventStarted && DefaultDeathEvent != null )
			{
				DefaultDeathEvent.DoEvent();
				mDeathEventStarted = true;
			}
			return;
		}
		else if ( !mUseDeathEvent 
			&& !mDeathEventStarted
			&& ActiveEvent == null )
		{	
			GameGrid.KillTile( GridIndex );
			Debug.Log( "NO Death Event handled for tile - " + gameObject.name );
		}
		
		if ( mDeathEventStarted && AllowAutoKill
			&& ActiveEvent == null
			&& !GameGrid.NeedKill( GridIndex ) ) // Killed tile because death event was active but finished
		{
			Debug.LogError( "Tile has no active event but death has started - Killing Tile" );
			GameGrid.KillTile( GridIndex );
		}
	}
	
	string mLastDamageType = string.Empty;
	public string LastDamageType
	{
		get
		{
			return mLastDamageType;
		}
		set
		{
			mLastDamageType = value;
		}
	}
	
	/// <summary>
	/// Marks death as already started, so UpdateDeath never picks a death event. The auto-kill
	/// check at the end of UpdateDeath can still remove the tile once no event is active.
	/// </summary>
	public void PreventDeathEvent()
	{
		mDeathEventStarted = true;
	}
	
	/// <summary>
	/// A positive amount heals and a negative amount damages. It returns true whenever health ends
	/// at or below zero, so an already dead tile returns true again and repeats the killed
	/// callbacks.
	/// </summary>
	public bool AdjustHealth( float amount, string damageType )
	{
		if ( mCanBeDamaged == false )
		{
			return false;
		}

		float actualDamage = amount;
		if ( TileArmor != null )
		{
			actualDamage = TileArmor.GetDamage( amount, damageType );
		}
		
		mCurrentHealth += actualDamage;
		// The damage type is recorded before any callback runs, so the death-event choice and
		// ReportParent can read it later.
		mLastDamageType = damageType;
		
		if ( mOnDamagedCallback != null )
		{
			mOnDamagedCallback( this, actualDamage, damageType );
		}
		
		foreach ( TileCallbackObject callbackObject in CallbackObjects )
		{
			callbackObject.OnDamagedCallback( this, actualDamage, damageType );
		}
		
		if ( mHealthTriggers.Length > 0 )
		{
			foreach( HealthTriggerEvent ev in mHealthTriggers )
			{
				// The trigger that currently owns the tile is skipped so it cannot start itself
				// again.
				if ( ActiveEvent != null && ActiveEvent == ev )
				{
					continue;
				}
				
				if ( !ev.TestEvent( actualDamage ) )
				{
					continue;
				}
				
				ev.DoEvent();
			}
		}
		
		if ( mCurrentHealth <= 0 )
		{
			// The grid hears of the kill only when health crosses zero. For example, health 10
			// after -15 is -5, and -5 minus -15 is 10, so the kill is reported; a further -3 gives
			// -8, and -8 minus -3 is -5, so nothing is reported.
			if ( mCurrentHealth - actualDamage > 0 && GameGrid != null )
			{
				GameGrid.ReportTileKilled( this );
			} 
			if ( mOnKilledCallback != null )
			{
				mOnKilledCallback();
			}
			
			foreach ( TileCallbackObject callbackObject in CallbackObjects )
			{
				callbackObject.OnKilledCallback();
			}
			
			return true;
		}
		
		// If not currently undergoing an event, check for damageEvents
		if ( ActiveEvent == null 
			&& DamageEvents.Length > 0 )
		{
			bool foundMatch = false;
			// Only the first DamageEvent listing this type fires; the default fires only when no
			// event lists it.
			foreach ( DamageEvent damageEvent in DamageEvents )
			{
				foreach( string s in damageEvent.DamageTypes )
				{
					if ( s == damageType )
					{
						damageEvent.DoEvent();
						foundMatch = true;
						break;
					}
				}
				
				if ( foundMatch )
				{
					break;
				}
			}
			
			if ( !foundMatch && DefaultDamageEvent != null )
			{
				DefaultDamageEvent.DoEvent();
			}
		}
		
		return false;
	}
	
	public float GetCurrentHealth()
	{
		return mCurrentHealth;
	}
	
	/// <summary>
	/// Two passes. The first looks at events with damage-type filters that include the parent's
	/// last damage type, and matches the parent's tile type or "all". The second looks only at
	/// unfiltered events and needs an exact tile type, with no "all". The first match fires and
	/// ends the search.
	/// </summary>
	public void ReportParent( Tile parent )
	{
		if ( parent == null )
		{
			return;
		}
		
		TileEnterEvent[] tileEvents = GetComponentsInChildren<TileEnterEvent>();
		if ( tileEvents == null || tileEvents.Length == 0 )
		{
			return;
		}
		
		foreach ( TileEnterEvent ev in tileEvents )
		{
			if ( ev.EnterTileDamageTypes == null || ev.EnterTileDamageTypes.Length == 0 )
			{
				continue;
			}
			
			bool validDamageType = false;
			foreach( string dType in ev.EnterTileDamageTypes )
			{
				if ( dType == parent.mLastDamageType )
				{
					validDamageType = true;
					break;
				}
			}
			
			if ( !validDamageType )
			{
				continue;
			}
					
			foreach ( string type in ev.EnterTileTypes )
			{
				if ( type == parent.TileType || type == "all" )
				{
					ev.DoEvent();
					return;
				}
			}
		}
		
		foreach ( TileEnterEvent ev in tileEvents )
		{
			if ( ev.EnterTileDamageTypes != null && ev.EnterTileDamageTypes.Length > 0 )
			{
				continue;
			}
			
			foreach ( string type in ev.EnterTileTypes )
			{
				if ( type == parent.TileType )
				{
					ev.DoEvent();
					return;
				}
			}
		}
	}

	InfectedByEvent[] mInfectedByEvents;
	public string StruggleParticle;
	ParticleEffect mCurrentStruggleParticle = null;
	public AnimationClip NorthStruggle;
	public AnimationClip SouthStruggle;
	public AnimationClip WestStruggle;
	public AnimationClip EastStruggle;
	
	bool mUseDeathEvent = false;
	
	/// <summary>
	/// Public so a default can be preset; Awake chooses one only when this is null.
	/// </summary>
	public DeathEvent DefaultDeathEvent;
	public DeathEvent[] DeathEvents;
	public DamageEvent DefaultDamageEvent;
	
	/// <summary>
	/// Fires the first infection event whose type matches, with no parent tile, and reports whether
	/// one was found.
	/// </summary>
	public bool InfectedByEvent( string damageType, string enterType )
	{
		foreach ( InfectedByEvent ev in mInfectedByEvents )
		{
			if ( ev.InfectionTypeString == damageType )
			{
				ev.Parent = null;
				ev.InfectEnterType = enterType;
				ev.DoEvent();
				return true;
			}
		}
		
		return false;
	}
	
	public bool InfectedByEvent( TileInfection tileInfection )
	{
		// The infection's override type is searched across all events before the base type, so an
		// override match always wins.
		foreach ( InfectedByEvent ev in mInfectedByEvents )
		{
			if ( ev.InfectionTypeString == tileInfection.InfectionDamageTypeOverride )
			{
				ev.Parent = tileInfection.Tile;
				ev.InfectEnterType = tileInfection.InfectionReplaceTileType;
				ev.DoEvent();
				return true;
			}
		}
		
		foreach ( InfectedByEvent ev in mInfectedByEvents )
		{
			if ( ev.InfectionTypeString == tileInfection.InfectionDamageType )
			{
				ev.Parent = tileInfection.Tile;
				ev.InfectEnterType = tileInfection.InfectionReplaceTileType;
				ev.DoEvent();
				return true;
			}
		}
		return false;
	}
	
	public void SetTargetOfInvasion( InfectDirection dir )
	{	
		// The particle is fetched only once and stays until the TileState setter releases it.
		if ( mCurrentStruggleParticle == null && !string.IsNullOrEmpty( StruggleParticle ) )
		{
			mCurrentStruggleParticle = ParticleEffectManager.Singleton.GetEffect( StruggleParticle, this );
		}
		
		// Only a tile that is idle or unset takes a struggle pose. The direction names where the
		// attack comes from: an attack from Up gives StruggleResistS with the south clip. The
		// state is kept even when the clip fails to play.
		if ( mTileState == TileState.None || mTileState == TileState.Idle )
		{
			switch ( dir )
			{
			case InfectDirection.Up:
				mTileState = TileState.StruggleResistS;
				if ( PlayAnimation( SouthStruggle, false, null ) )
				{
					return;
				}
				break;
			case InfectDirection.Down:
				mTileState = TileState.StruggleResistN;
				if ( PlayAnimation( NorthStruggle, false, null ) )
				{
					return;
				}
				break;
			case InfectDirection.Left:
				mTileState = TileState.StruggleResistE;
				if ( PlayAnimation( EastStruggle, false, null ) )
				{
					return;
				}
				break;
			case InfectDirection.Right:
				mTileState = TileState.StruggleResistW;
				if ( PlayAnimation( WestStruggle, false, null ) )
				{
					return;
				}
				break;
			}
		}
	}
	
	public void NotTargetOfInvasion()
	{
		if ( ActiveEvent != null )
		{
			return;
		}
		
		// Only a tile playing "walk" goes back to idle; any other clip is left running.
		if ( mCurrentAnimation == "walk" )
		{
			ReturnToIdle( true );
		}
	}
	
	/// <summary>
	/// Returns false when the tile cannot be damaged, when it is immune to All, or when it uses the
	/// DefaultZombie set and that global set lists the type.
	/// </summary>
	public bool InfectionTypeTest( string type )
	{
		if ( mCanBeDamaged == false )
		{
			return false;
		}
		
		if ( Blueprint.DamageImmunities.Contains( "All" ) )
		{
			return false;
		}
		
		if ( Blueprint.DamageImmunities.Contains( "DefaultZombie" ) )
		{
			if ( GlobalData.DefaultZombieImmunities.Contains( type ) )
			{
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Event, death and zombie tiles keep their state. Other tiles check up, down, left and right
	/// for a neighbour attacking toward them, and the first one found sets the pose. With none
	/// found, the tile goes idle. For example, a tile above in StruggleAttackS gives
	/// StruggleResistN.
	/// </summary>
	void UpdateTileState()
	{
		if ( mTileState == TileState.TileEvent )
		{
			return;
		}
		
		if ( mTileState == TileState.Death )
		{
			return;
		}
		
		if ( Blueprint.IsZombie )
		{
			return;
		}
		
		Tile upTile = mGameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Up );
		if ( upTile != null && upTile.TileState == TileState.StruggleAttackS )
		{
			SetTargetOfInvasion( InfectDirection.Down );
			return;
		}
		
		Tile downTile = mGameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Down );
		if ( downTile != null && downTile.TileState == TileState.StruggleAttackN )
		{
			SetTargetOfInvasion( InfectDirection.Up );
			return;
		}
		
		Tile leftTile = mGameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Left );
		if ( leftTile != null && leftTile.TileState == TileState.StruggleAttackE )
		{
			SetTargetOfInvasion( InfectDirection.Right );
			return;
		}
		
		Tile rightTile = mGameGrid.GetTileAtDirectionIndex( GridIndex, InfectDirection.Right );
		if ( rightTile != null && rightTile.TileState == TileState.StruggleAttackW )
		{
			SetTargetOfInvasion( InfectDirection.Left );
			return;
		}
		
		ReturnToIdle();
	}
	
	/// <summary>
	/// The new neighbour is not inspected. Setting None simply makes the tile re-read all four
	/// sides unless it is in an event or dying.
	/// </summary>
	public void NewNeighbor( Tile t )
	{
		if ( TileState != TileState.TileEvent && TileState != TileState.Death )
		{
			TileState = TileState.None;
		}
	}
	
	TileCallbackObject[] mCallbackObjects;
	public TileCallbackObject[] CallbackObjects 
	{
		get
		{
			// An empty array stands in for null so the callback loops elsewhere need no null
			// check.
			if ( mCallbackObjects == null )
			{
				mCallbackObjects = new TileCallbackObject[ 0 ];
			}
			
			return mCallbackObjects;
		}
	}
	
	public void AddCallbackObject( TileCallbackObject obj )
	{
		if ( mCallbackObjects == null )
		{
			mCallbackObjects = new TileCallbackObject[ 0 ];
		}
		
		// The array grows by one for each call and nothing removes duplicates, so adding the same
		// object twice makes it receive every callback twice.
		System.Array.Resize( ref mCallbackObjects, mCallbackObjects.Length + 1 );
		mCallbackObjects[ mCallbackObjects.Length - 1 ] = obj;
	}
	
	TileCallback mOnDestroyCallback;
	public TileCallback OnDestroyCallback { set { mOnDestroyCallback = value; } }
	
	/// <summary>
	/// Unity calls this when the object is destroyed; the single delegate runs first, then each
	/// callback object.
	/// </summary>
	public void OnDestroy()
	{
		if ( mOnDestroyCallback != null )
		{
			mOnDestroyCallback();
		}
		
		foreach ( TileCallbackObject callbackObject in CallbackObjects )
		{
			callbackObject.OnDestroyCallback();
		}
	}
	
	TileCallback mOnKilledCallback;
	/// <summary>
	/// A single write-only slot: each assignment replaces the previous delegate, and ResetTile
	/// clears it.
	/// </summary>
	public TileCallback OnKilledCallback { set { mOnKilledCallback = value; } }
	
	TileDamageCallback mOnDamagedCallback;
	public TileDamageCallback OnDamagedCallback { set { mOnDamagedCallback = value; } }
	
	
	public TileAudio mTileAudio;
}
