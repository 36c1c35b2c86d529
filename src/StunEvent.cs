using UnityEngine;

/// <summary>
/// Keeps the tile stunned, its infection paused, for StunMoves player actions or, when no moves
/// are set, StunDuration seconds. With neither set it ends with its clip like other events.
/// </summary>
[AddComponentMenu("Tile/Tile Event/Stun Event")]
public class StunEvent : TileEvent
{
	public int StunMoves;
	public float StunDuration;
	
	int mRemainingMoves;
	float mRemainingTime;
	
	protected override void DoEventBody()
	{
		base.DoEventBody();
		
		if ( TileObject.ActiveEvent != this ) { return; }
		
		mRemainingMoves = StunMoves;
		mRemainingTime = StunMoves > 0 ? 0.0f : StunDuration;
		
		// A stun outlasts its clip, so the stun count ends it rather than the clip.
		if ( mRemainingMoves > 0 || mRemainingTime > 0.0f )
		{
			StopCoroutine( "CheckEventAnimationComplete" );
		}
		
		if ( TileObject.TileInfection != null )
		{
			TileObject.TileInfection.InfectionPaused = true;
		}
	}
	
	void Update()
	{
		if ( mRemainingTime <= 0.0f || GridManager.Singleton.GamePaused )
		{
			return;
		}
		
		mRemainingTime -= Time.deltaTime;
		if ( mRemainingTime <= 0.0f )
		{
			StunComplete();
		}
	}
	
	public override void UpdatePlayerActions( int numActions )
	{
		base.UpdatePlayerActions( numActions );
		
		if ( mRemainingMoves <= 0 )
		{
			return;
		}
		
		mRemainingMoves -= numActions;
		if ( mRemainingMoves <= 0 )
		{
			StunComplete();
		}
	}
	
	void StunComplete()
	{
		DoCallback();
		TileObject.ClearTileEvent( this );
		EndEvent();
	}
	
	protected override void EndEventBody()
	{
		base.EndEventBody();
		
		EndStun();
		TileObject.ReturnToIdle();
	}
	
	protected override void InterruptEventBody()
	{
		base.InterruptEventBody();
		
		EndStun();
	}
	
	void EndStun()
	{
		mRemainingMoves = 0;
		mRemainingTime = 0.0f;
		
		if ( TileObject.TileInfection != null )
		{
			TileObject.TileInfection.InfectionPaused = false;
		}
	}
}
