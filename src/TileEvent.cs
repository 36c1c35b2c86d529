using UnityEngine;
using System.Collections;

/// <summary>
/// Base class of a tile's reactions (damage, death, infection, ...). It sits on the tile's object
/// or a child of it, stays disabled until DoEvent makes it the tile's active event, and ends by
/// itself once its clip has played. Exactly one of EndEventBody or InterruptEventBody follows
/// each DoEventBody.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Tile Event")]
public class TileEvent : MonoBehaviour
{
	public string TileEventName;
	public AnimationClip[] EventAnimations;
	
	AnimationClip mEventClip;
	
	// True from DoEvent until the end or the interruption, so a second interrupt does nothing.
	bool mEventRunning = false;
	
	Tile mTileObject;
	public Tile TileObject
	{
		get
		{
			// The event may sit on a child, so the tile is searched for up the hierarchy.
			if ( mTileObject == null )
			{
				Transform t = transform;
				while ( t != null && mTileObject == null )
				{
					mTileObject = t.GetComponent<Tile>();
					t = t.parent;
				}
			}
			
			return mTileObject;
		}
	}
	
	EventCompleteCallback mCallback;
	public EventCompleteCallback Callback { get { return mCallback; } set { mCallback = value; } }
	
	void Start()
	{
		StartBody();
	}
	
	protected virtual void StartBody()
	{
	}
	
	public void DoEvent()
	{
		// The setter interrupts the event being replaced, which may be this one.
		TileObject.ActiveEvent = this;
		mEventRunning = true;
		enabled = true;
		
		DoEventBody();
	}
	
	/// <summary>
	/// Plays one of EventAnimations, picked at random, on the Animation directly, because
	/// Tile.PlayAnimation refuses while an event is active. Overrides call this first, so their own
	/// checks of animation.isPlaying see the clip.
	/// </summary>
	protected virtual void DoEventBody()
	{
		mEventClip = null;
		if ( EventAnimations.Length > 0 )
		{
			mEventClip = EventAnimations[ UnityEngine.Random.Range( 0, EventAnimations.Length ) ];
			if ( animation[ mEventClip.name ] == null )
			{
				animation.AddClip( mEventClip, mEventClip.name );
			}
			
			animation.Play( mEventClip.name );
			// The tile learns the clip, so pausing and the next ReturnToIdle act on it.
			TileObject.CurrentAnimation = mEventClip.name;
		}
		
		// A check left from a run that was cleared without ending must not end this one.
		StopCoroutine( "CheckEventAnimationComplete" );
		StartCoroutine( "CheckEventAnimationComplete" );
	}
	
	IEnumerator CheckEventAnimationComplete()
	{
		// At least one frame passes, so nothing completes inside DoEvent.
		do
		{
			yield return new WaitForEndOfFrame();
		}
		while ( mEventClip != null && animation.IsPlaying( mEventClip.name ) );
		
		if ( TileObject.ActiveEvent != this )
		{
			yield break;
		}
		
		EventAnimationCompleteBody();
		
		// One more frame lets an event that ends itself when its clip stops (DeathEvent,
		// HealthTriggerEvent) do so first; its EndEvent stops this coroutine.
		yield return new WaitForEndOfFrame();
		
		if ( TileObject.ActiveEvent != this )
		{
			yield break;
		}
		
		DoCallback();
		TileObject.ClearTileEvent( this );
		EndEvent();
	}
	
	protected virtual void EventAnimationCompleteBody()
	{
	}
	
	protected void DoCallback()
	{
		if ( mCallback != null )
		{
			mCallback();
		}
	}
	
	/// <summary>
	/// Normal end, called after the tile's event is cleared, so EndEventBody can return the tile to
	/// idle. The callback is not called here.
	/// </summary>
	public void EndEvent()
	{
		if ( !mEventRunning )
		{
			return;
		}
		
		mEventRunning = false;
		StopCoroutine( "CheckEventAnimationComplete" );
		EndEventBody();
	}
	
	protected virtual void EndEventBody()
	{
	}
	
	public void InterruptEvent()
	{
		if ( !mEventRunning )
		{
			return;
		}
		
		mEventRunning = false;
		StopCoroutine( "CheckEventAnimationComplete" );
		InterruptEventBody();
	}
	
	protected virtual void InterruptEventBody()
	{
	}
	
	public virtual void UpdatePlayerActions( int numActions )
	{
	}
}
