/*
 * Runs a boss tile that spans several cells, queues its own events and plays them one at a time
 * whenever the tile has no active event. Each hit picks a matching damage event. When health falls
 * past a GroundPoundEvents threshold, the next one in array order, a ground-pound attack is
 * queued, and its data is attached when it is dequeued. Every ten player actions the boss picks a
 * random non-zombie tile from its attack cells and queues the infect event for the side that tile
 * lies on. At zero health the queue locks until the tile is used or destroyed again.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tile/Tile Scripts/Boss Zombie Tile 01")]
public class BossZombieTile01 : TileCallbackObject
{
	private List<string> replaceTypes; // the type that can get infected by a boss
	public GridIndexOffset[] BossTileOffsets; // the offsets from grid index
	public GridIndexOffset[] AttackTileOffsets; // the offsets from grid index
	/// <summary>
	/// Grid indexes parallel to BossTileOffsets and AttackTileOffsets; -1 marks an offset that
	/// falls off the grid.
	/// </summary>
	private int[] mTileIndexes;
	private int[] mAttackIndexes;
	private int mLastGridIndex;
	
	public bool mDrawDebug;
	
	/// <summary>
	/// Set once health reaches zero. While it is set, hits and player actions add no events.
	/// OnUsedCallback and OnDestroyCallback clear it.
	/// </summary>
	private bool mEventQueueLocked;
	public AnimationClip DefaultIdle;
	public AnimationClip DamageStageOneIdle;
	public AnimationClip DamageStageTwoIdle;
	
	public string InfectNorthEventName;
	private BossZombieTile01_InfectOtherEvent mInfectNorth;
	public string InfectSouthEventName;
	private BossZombieTile01_InfectOtherEvent mInfectSouth;
	public string InfectWestEventName;
	private BossZombieTile01_InfectOtherEvent mInfectWest;
	public string InfectEastEventName;
	private BossZombieTile01_InfectOtherEvent mInfectEast;
	
	public List<string> GroundPoundAttackTileTypes;
	
	public GorillaGroundPoundEventData[] GroundPoundEvents;
	/// <summary>
	/// mGroundPoundEventIndex counts thresholds already queued in OnDamagedCallback.
	/// mGroundPoundDamageIndex counts ground pounds already started in Update, so data entries are
	/// handed out in the order their thresholds were queued.
	/// </summary>
	private int mGroundPoundEventIndex = 0;
	private int mGroundPoundDamageIndex = 0;
	
	public bool PreventDeath = true;

	/// <summary>
	/// Events waiting for the tile to be free. Update starts at most one per frame, oldest first.
	/// </summary>
	private List<TileEvent> mEventQueue = new List<TileEvent>(4);

	/// <summary>
	/// Player actions left before the next infection attempt.
	/// </summary>
	private int mInvasionCount = 10;
	private List<int> mSurvivorIndexes = new List<int>(12);
	
	public override void AwakeBody()
	{
		base.AwakeBody();

		mAttackIndexes = new int[AttackTileOffsets.Length];
		mTileIndexes = new int[BossTileOffsets.Length];

		mInfectNorth = TileObject.GetEventByName(InfectNorthEventName) as BossZombieTile01_InfectOtherEvent;
		mInfectSouth = TileObject.GetEventByName(InfectSouthEventName) as BossZombieTile01_InfectOtherEvent;
		mInfectWest = TileObject.GetEventByName(InfectWestEventName) as BossZombieTile01_InfectOtherEvent;
		mInfectEast = TileObject.GetEventByName(InfectEastEventName) as BossZombieTile01_InfectOtherEvent;
		
		// Registers SuperAttackCallback once per distinct AttackName. names holds the names
		// already handled, so entries named A, B, A set callbacks on A and B only.
		int count = 0;
		string[] names = new string[GroundPoundEvents.Length];
		foreach(GorillaGroundPoundEventData groundPound in GroundPoundEvents)
		{
			bool skip = false;
			for(int i = 0; i < count; ++i)
			{
				if (names[i] == groundPound.AttackName)
				{
					skip = true;
					break;
				}
			}
			
			if (skip)
				continue;
			
			TileEvent e = TileObject.GetEventByName(groundPound.AttackName);
			e.Callback = new EventCompleteCallback(SuperAttackCallback);
			names[count++] = groundPound.AttackName;
		}
	}
	
	void Update()
	{
		if (mEventQueue.Count > 0 && TileObject.ActiveEvent == null)
		{
			// Several thresholds can name the same event, so its EventData is set here, just
			// before it runs, from the next unused GroundPoundEvents entry.
			if (mEventQueue[0] is GorillaGroundPoundEvent)
			{
				GorillaGroundPoundEvent ground = mEventQueue[0] as GorillaGroundPoundEvent;
				if (ground != null)
				{
					ground.EventData = GroundPoundEvents[mGroundPoundDamageIndex];
					++mGroundPoundDamageIndex;
				}
			}
			
			// Stops any completion-check coroutine still running on the event component before
			// starting the event again.
			mEventQueue[0].StopCoroutine("CheckEventAnimationComplete");
			mEventQueue[0].DoEvent();
			mEventQueue.RemoveAt(0);
		}
		
		// The cell indexes only need recomputing when the boss has moved to another grid index.
		if (mLastGridIndex == TileObject.GridIndex)
			return;
		
		mLastGridIndex = TileObject.GridIndex;
		
		FindBossIndexes();
		
		FindAttackIndexes();
	}
	
	void OnDrawGizmos()
	{
		if (!mDrawDebug)
			return;
		
		// Blue spheres mark attack cells, red ones mark footprint cells, and green marks the
		// capsule collider.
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
			
			Gizmos.DrawSphere(TileObject.GameGrid.GetPositionFromIndex(mTileIndexes[i]), 0.5f);
		}
		
		Gizmos.color = new Color(0f, 1f, 0f, 0.4f);
		CapsuleCollider c = collider as CapsuleCollider;
		Gizmos.DrawSphere(gameObject.transform.position + c.center, c.radius);
	}
	
	public override void OnUsedCallback()
	{
		base.OnUsedCallback();
		
		// Built on first use and kept afterwards.
		if (replaceTypes == null)
		{
			replaceTypes = new List<string>(4);
			replaceTypes.Add("CopTile");
			replaceTypes.Add("CivTile");
			replaceTypes.Add("ScienceTile");
			replaceTypes.Add("SoldierTile");
		}
		
		// Restores the undamaged idle clip that thresholds may have replaced. It also resets the
		// queue, the lock and both ground-pound counters, so each use starts from the first
		// threshold.
		TileObject.IdleAnimationClips[0] = DefaultIdle;
		mLastGridIndex = TileObject.GridIndex;
		FindBossIndexes();
		FindAttackIndexes();
		
		mEventQueueLocked = false;
		mEventQueue.Clear();
		
		mGroundPoundEventIndex = 0;
		mGroundPoundDamageIndex = 0;
	}
	
	private void AddDamageEvent(string damageType)
	{
		// Runs the first DamageEvent that lists damageType, or DefaultDamageEvent if none does.
		// The event starts at once only when nothing is active or queued; otherwise it joins the
		// queue behind earlier events. With no DamageEvents at all, nothing is played, not even
		// the default.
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
	
	public override void OnDamagedCallback(Tile attacker, float amount, string damageType)
	{
		base.OnDamagedCallback(attacker, amount, damageType);
		
		// Once locked, hits still reach the base callback but add no events.
		if (mEventQueueLocked)
			return;
		
		AddDamageEvent(damageType);
		
		// PreventDeathEvent is called only when PreventDeath is set, but the lock is taken either
		// way.
		if (TileObject.GetCurrentHealth() <= 0f)
		{
			if (PreventDeath)
			{
				TileObject.PreventDeathEvent();
			}
			
			mEventQueueLocked = true;
			return;
		}
		
		
		// Only the next threshold is checked, and at most one is queued per hit. With levels 75
		// and 50, a hit from 80 to 40 queues the 75 attack; the 50 one waits for the next hit that
		// leaves health above zero.
		if (mGroundPoundEventIndex < GroundPoundEvents.Length &&
			TileObject.GetCurrentHealth() <= GroundPoundEvents[mGroundPoundEventIndex].HealthLevel)
		{
			// A threshold without its own clip keeps whichever idle clip is current.
			if (GroundPoundEvents[mGroundPoundEventIndex].NewIdleAnimation != null)
			{
				TileObject.IdleAnimationClips[0] = GroundPoundEvents[mGroundPoundEventIndex].NewIdleAnimation;
			}
			
			mEventQueue.Add(TileObject.GetEventByName(GroundPoundEvents[mGroundPoundEventIndex].AttackName));
			++mGroundPoundEventIndex;
			return;
		}
	}
	
	private void SuperAttackCallback()
	{
	}
	
	public override void OnDestroyCallback()
	{
		base.OnDestroyCallback();
		
		mEventQueue.Clear();
		mEventQueueLocked = false;
		
		// Kills every occupied footprint cell other than the boss's own, skipping off-grid offsets
		// and empty cells.
		if (TileObject.GameGrid == null)
			return;
		
		foreach(int index in mTileIndexes)
		{
			if (index < 0)
				continue;
			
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
		
		// With three actions per call the counter goes 10, 7, 4, 1, -2. The fourth call triggers
		// and resets it to 10, dropping the overshoot.
		mInvasionCount -= numActions;
		if (mInvasionCount <= 0)
		{
			mInvasionCount = 10;
			
			// Candidates are attack cells holding a tile that is neither a zombie nor one of the
			// two invisible types. A non-empty GroundPoundAttackTileTypes further limits them to
			// the listed types.
			mSurvivorIndexes.Clear();
			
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
				
				if (GroundPoundAttackTileTypes.Count > 0 && !GroundPoundAttackTileTypes.Contains(TileObject.GameGrid.GridTiles[index].TileType))
					continue;
				
				mSurvivorIndexes.Add(index);
			}
			
			// The counter is already reset, so an attempt with no candidates waits another ten
			// actions.
			if (mSurvivorIndexes.Count == 0)
				return;
			
			
			int infectIndex = mSurvivorIndexes[Random.Range(0, mSurvivorIndexes.Count)];
			// Indexes are row-major: on a 10-column grid, index 34 is row 3, column 4.
			int infectRow = infectIndex / TileObject.GameGrid.NumberOfColumns;
			int infectCol = infectIndex % TileObject.GameGrid.NumberOfColumns;
			
			int bossRow = TileObject.GridIndex / TileObject.GameGrid.NumberOfColumns;
			int bossCol = TileObject.GridIndex % TileObject.GameGrid.NumberOfColumns;
			
			// The side is chosen by offset from the boss's own cell, tested in the order north,
			// west, east, south. With the boss at row 5, column 4: a target in row 3 or 2 is
			// north; otherwise column 3 or 2 is west; otherwise column 6 or 7 is east; anything
			// else is south.
			if ((infectRow + 2 == bossRow) || (infectRow + 3 == bossRow))
			{
				// The chosen index is stored on the event and read when the event runs.
				mInfectNorth.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectNorth);
			}
			else if ((infectCol + 1 == bossCol) || (infectCol + 2 == bossCol))
			{
				mInfectWest.InfectIndex = infectIndex;
				mEventQueue.Add(mInfectWest);
			}
			else if ((infectCol - 2 == bossCol) || (infectCol - 3 == bossCol))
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
		if (TileObject.GameGrid == null)
			return;
		
		for(int i = 0; i < BossTileOffsets.Length; ++i)
		{
			Tile tile = TileObject.GameGrid.GetTileFromOffset(TileObject, BossTileOffsets[i].XOffset, BossTileOffsets[i].YOffset);
			// An offset that lands off the grid gives -1, which the gizmos, destroy and survivor
			// search all skip.
			mTileIndexes[i] = tile != null ? tile.GridIndex : -1;
		}
	}
	
	private void FindAttackIndexes()
	{
		if (TileObject.GameGrid == null)
			return;
		
		for(int i = 0; i < AttackTileOffsets.Length; ++i)
		{
			Tile tile = TileObject.GameGrid.GetTileFromOffset(TileObject, AttackTileOffsets[i].XOffset, AttackTileOffsets[i].YOffset);
			mAttackIndexes[i] = tile != null ? tile.GridIndex : -1;
		}
	}
}
