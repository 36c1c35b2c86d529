/*
 * Runs a boss tile that spans several cells, queues its own events and starts them one per frame
 * while the tile has no active event. Each hit queues a matching damage event plus every
 * TRexEventData whose health level has been reached, each once per use. At zero health it
 * suppresses the base death, queues a death event and locks the queue. After a random number of
 * player actions, it picks a non-zombie tile from its attack cells and queues the infect event for
 * the side of its footprint that tile lies on. The footprint's bounding rows and columns, used for
 * that choice, are found a frame after use.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class TRexEventData
{
	public string EventName;
	public float HealthLevel;
	
	/// <summary>
	/// Marks an entry already queued. OnUsedCallback resets it, so each threshold fires once per
	/// use.
	/// </summary>
	private bool mActivated;
	public bool Activated
	{
		get { return mActivated; }
		set { mActivated = value; }
	}
};

[AddComponentMenu("Tile/Tile Scripts/TRex Zombie Tile")]
public class TRexZombieTile : TileCallbackObject
{
	public TRexEventData[] Events;
	public GridIndexOffset[] BossTileOffsets; // the offsets from grid index
	public GridIndexOffset[] AttackTileOffsets; // the offsets from grid index
	/// <summary>
	/// Grid indexes parallel to the offset arrays, with -1 where an offset is off the grid.
	/// </summary>
	private int[] mTileIndexes;
	private int[] mAttackIndexes;
	
	/// <summary>
	/// Row and column bounds of the footprint, including the boss's own cell, set by
	/// FindBossIndexes.
	/// </summary>
	private int mMinRow;
	private int mMinCol;
	private int mMaxRow;
	private int mMaxCol;
	
	private int mLastGridIndex;
	
	public bool mDrawDebug;
	
	/// <summary>
	/// Set at zero health after the death event is queued. While it is set, hits and player actions
	/// add nothing. It is cleared on use and on destroy.
	/// </summary>
	private bool mEventQueueLocked;
	
	public string InfectNorthEventName;
	private TRex_InfectOtherEvent mInfectNorth;
	public string InfectSouthEventName;
	private TRex_InfectOtherEvent mInfectSouth;
	public string InfectWestEventName;
	private TRex_InfectOtherEvent mInfectWest;
	public string InfectEastEventName;
	private TRex_InfectOtherEvent mInfectEast;
	
	public int InvasionMinMoves;
	public int InvasionMaxMoves;
	
	public bool PreventDeath = true;

	private List<TileEvent> mEventQueue = new List<TileEvent>(4);

	private int mInvasionCount = 10;
	private List<int> mSurvivorIndexes = new List<int>(12);
	
	public override void AwakeBody()
	{
		base.AwakeBody();

		mAttackIndexes = new int[AttackTileOffsets.Length];
		mTileIndexes = new int[BossTileOffsets.Length];

		mInfectNorth = TileObject.GetEventByName(InfectNorthEventName) as TRex_InfectOtherEvent;
		mInfectSouth = TileObject.GetEventByName(InfectSouthEventName) as TRex_InfectOtherEvent;
		mInfectWest = TileObject.GetEventByName(InfectWestEventName) as TRex_InfectOtherEvent;
		mInfectEast = TileObject.GetEventByName(InfectEastEventName) as TRex_InfectOtherEvent;
	}
	
	void Update()
	{
		if (mEventQueue.Count > 0 && TileObject.ActiveEvent == null)
		{			
			// A null entry is dropped without being run.
			if (mEventQueue[0] != null)
			{
				// Stops any completion-check coroutine still running on the event component before
				// starting the event.
				mEventQueue[0].StopCoroutine("CheckEventAnimationComplete");
				mEventQueue[0].DoEvent();
			}
			mEventQueue.RemoveAt(0);
		}
		
		if (mLastGridIndex == TileObject.GridIndex)
			return;
		
		mLastGridIndex = TileObject.GridIndex;
	}
	
	void OnDrawGizmos()
	{
		if (!mDrawDebug)
			return;
		
		if (TileObject == null || TileObject.GameGrid == null)
			return;
		
		Gizmos.color = new Color(0f, 0f, 1f, 0.4f);
		for(int i = 0; i < mAttackIndexes.Length; ++i)
		{
			if (mAttackIndexes[i] == -1)
				continue;
			
			Gizmos.DrawSphere(TileObject.GameGrid.GetPositionFromIndex(mAttackIndexes[i]), 0.5f);
		}
		
		Gizmos.color = new Color(1f, 0f, 0f, 0.4f);
		for(int i = 0; i < mTileIndexes.Length; ++i)
		{
			if (mTileIndexes[i] == -1)
				continue;
			
			Gizmos.DrawSphere(TileObject.GameGrid.GetPositionFromIndex(mTileIndexes[i]) + new Vector3(0f, 0.5f, 0f), 0.5f);
		}
		
		Gizmos.color = new Color(0f, 1f, 0f, 0.4f);
		CapsuleCollider c = collider as CapsuleCollider;
		if (c != null)
		{
			Gizmos.DrawSphere(gameObject.transform.position + c.center, c.radius);
		}
	}
	
	public override void OnUsedCallback()
	{
		base.OnUsedCallback();

		mLastGridIndex = TileObject.GridIndex;
		
		mEventQueueLocked = false;
		mEventQueue.Clear();
		
		// UnityEngine.Random is named in full because System, also imported, has its own Random.
		// Unity's integer Range excludes its maximum, hence the +1: 3 and 5 give 3, 4 or 5.
		mInvasionCount = UnityEngine.Random.Range(InvasionMinMoves, InvasionMaxMoves + 1);
		
		// The index lookup waits for the end of the frame; until then the bounds and index arrays
		// keep their earlier values.
		StartCoroutine(FindIndexes());
		
		if (Events != null)
		{
			foreach(TRexEventData data in Events)
			{
				data.Activated = false;
			}
		}
	}
	
	private IEnumerator FindIndexes()
	{
		yield return new WaitForEndOfFrame();
		
		FindBossIndexes();
		FindAttackIndexes();
	}
	
	#region Damage/Death Events
	
	private void AddDamageEvent(string damageType)
	{
		// Runs the first DamageEvent that lists damageType, or the default if none does. It starts
		// at once only when nothing is active or queued. With no DamageEvents, nothing plays.
		if (TileObject.DamageEvents != null && TileObject.DamageEvents.Length > 0)
		{
			bool found = false;
			foreach(DamageEvent dEvent in TileObject.DamageEvents)
			{
				foreach(string type in dEvent.DamageTypes)
				{
					if (type == damageType)
					{
						found = true;
						
						if (TileObject.ActiveEvent == null && mEventQueue.Count == 0)
						{
							dEvent.StopCoroutine("CheckEventAnimationComplete");
							dEvent.DoEvent();
						}
						else
						{
							mEventQueue.Add(dEvent);
						}
						
						break;
					}
				}
				
				if (found)
					break;
			}
			
			if (!found && TileObject.DefaultDamageEvent != null)
			{
				if (TileObject.ActiveEvent == null && mEventQueue.Count == 0)
				{
					TileObject.DefaultDamageEvent.StopCoroutine("CheckEventAnimationComplete");
					TileObject.DefaultDamageEvent.DoEvent();
				}
				else
				{
					mEventQueue.Add(TileObject.DefaultDamageEvent);
				}
			}
		}
	}
	
	private void AddDeathEvent()
	{
		// Queues the first death event whose DeathTypeStrings contain the last damage type. Events
		// with an empty list never match, and the default death event is queued when none does.
		foreach(DeathEvent dEvent in TileObject.DeathEvents)
		{
			if (dEvent.DeathTypeStrings.Length > 0)
			{
				foreach (string deathType in dEvent.DeathTypeStrings)
				{
					if (deathType == TileObject.LastDamageType)
					{
						mEventQueue.Add(dEvent);
						return;
					}
				}
			}
		}
		
		mEventQueue.Add(TileObject.DefaultDeathEvent);
	}
	
	public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
	{
		base.OnDamagedCallback(attacker, amount, damageType);
		
		if (mEventQueueLocked)
			return;
		
		AddDamageEvent(damageType);
		
		if (TileObject.GetCurrentHealth() <= 0f)
		{
			// The base death is suppressed here. The chosen death event runs from the queue
			// instead, after any events queued earlier.
			TileObject.SetTileUpdateActive();
			TileObject.PreventDeathEvent();
			
			AddDeathEvent();
			
			mEventQueueLocked = true;
			return;
		}
		
		
		// An entry fires when current health is at or below its level, so one hit can queue
		// several: with levels 60 and 30, a hit from 70 to 25 queues both, in array order.
		if (Events != null &&
			Events.Length > 0)
		{
			foreach(TRexEventData data in Events)
			{
				if (data.Activated)
					continue;	
				
				if (TileObject.CurrentHealth > data.HealthLevel)
					continue;
					
				data.Activated = true;
				
				TileEvent tEvent = TileObject.GetEventByName(data.EventName);
				mEventQueue.Add(tEvent);
			}
		}
	}
	
	#endregion
	
	public override void OnDestroyCallback()
	{
		base.OnDestroyCallback();
		
		mEventQueue.Clear();
		mEventQueueLocked = false;
		
		if (TileObject.GameGrid == null)
			return;
		
		// Every footprint index gets its respawn index cleared, including empty cells and the
		// boss's own. Only the other occupied cells are then killed.
		foreach(int index in mTileIndexes)
		{
			if (index < 0)
				continue;
			
			TileObject.GameGrid.ClearRespawnIndex(index);
			
			if (TileObject.GameGrid.GridTiles[index] == null)
				continue;
			
			if (index == TileObject.GridIndex)
				continue;
			
			TileObject.GameGrid.KillTile(index);
		}
	}
		
	public override void OnPlayerActionCallback(int numActions)
	{
		base.OnPlayerActionCallback(numActions);
		
		if (mEventQueueLocked)
			return;
		
		mInvasionCount -= numActions;
		if (mInvasionCount <= 0)
		{
			// The next interval is drawn before the search, so an attempt with no candidates still
			// waits a full new interval.
			mInvasionCount = UnityEngine.Random.Range(InvasionMinMoves, InvasionMaxMoves + 1);
			
			mSurvivorIndexes.Clear();
			
			// Candidates are attack cells holding a tile that is neither a zombie nor one of the
			// two invisible types.
			foreach(int index in mAttackIndexes)
			{
				if (index == -1)
					continue;
				
				if (TileObject.GameGrid.GridTiles[index] == null)
					continue;
				
				if (TileObject.GameGrid.GridTiles[index].Blueprint.IsZombie)
					continue;
				
				if (TileObject.GameGrid.GridTiles[index].TileType == "InvisibleWildcard")
					continue;
				
				if (TileObject.GameGrid.GridTiles[index].TileType == "InvisibleNonWildcard")
					continue;
				
				mSurvivorIndexes.Add(index);
			}
			
			if (mSurvivorIndexes.Count == 0)
				return;
			
			int infectIndex = mSurvivorIndexes[UnityEngine.Random.Range(0, mSurvivorIndexes.Count)];
			// Indexes are row-major: with 10 columns, index 27 is row 2, column 7.
			int infectRow = infectIndex / TileObject.GameGrid.NumberOfColumns;
			int infectCol = infectIndex % TileObject.GameGrid.NumberOfColumns;
			
			// The side comes from the footprint bounds, tested in the order north, west, east,
			// south. For a footprint spanning rows 4 to 6 and columns 3 to 5: a target in row 2 is
			// north, row 5 column 1 is west, row 5 column 7 is east, and row 8 column 4 is south.
			if (infectRow < mMinRow)
			{
				mInfectNorth.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectNorth);
			}
			else if (infectCol < mMinCol)
			{
				mInfectWest.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectWest);
			}
			else if (infectCol > mMaxCol)
			{
				mInfectEast.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectEast);
			}
			else
			{
				mInfectSouth.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectSouth);
			}
		}
	}
	
	private void FindBossIndexes()
	{
		// The bounds start at the boss's own cell and widen to cover every footprint offset that
		// lands on the grid.
		mMinRow = TileObject.GridIndex / TileObject.GameGrid.NumberOfColumns;
		mMaxRow = mMinRow;
		mMinCol = TileObject.GridIndex % TileObject.GameGrid.NumberOfColumns;
		mMaxCol = mMinCol;
		
		for(int i = 0; i < BossTileOffsets.Length; ++i)
		{
			Tile tile = TileObject.GameGrid.GetTileFromOffset(TileObject, BossTileOffsets[i].XOffset, BossTileOffsets[i].YOffset);
			mTileIndexes[i] = tile != null ? tile.GridIndex : -1;
			
			if (tile == null)
				continue;
			
			int row = tile.GridIndex / TileObject.GameGrid.NumberOfColumns;
			int col = tile.GridIndex % TileObject.GameGrid.NumberOfColumns;
			
			if (row < mMinRow)
				mMinRow = row;
			if (row > mMaxRow)
				mMaxRow = row;
			
			if (col < mMinCol)
				mMinCol = col;
			if (col > mMaxCol)
				mMaxCol = col;
		}
	}
	
	private void FindAttackIndexes()
	{
		for(int i = 0; i < AttackTileOffsets.Length; ++i)
		{
			Tile tile = TileObject.GameGrid.GetTileFromOffset(TileObject, AttackTileOffsets[i].XOffset, AttackTileOffsets[i].YOffset);
			// An offset off the grid gives -1, which the gizmo drawing and the survivor search
			// skip.
			mAttackIndexes[i] = tile != null ? tile.GridIndex : -1;
		}
	}
}
