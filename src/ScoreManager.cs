using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The board indexes of one surrounded group and the move type that produced it.
/// </summary>
public class SurroundedGroup
{
	public TileMoveType TileMoveType;
	public List<int> SurroundIndexes = new List<int>(16);
}

/// <summary>
/// Scoring data for a single move. Any setter or Increase call marks it dirty, so ClearScore resets
/// it only after something has changed.
/// </summary>
public class ScoreEvent
{
	private int mTotalKilled = 0 , 
				mTotalSurrounded = 0,
				mGroupsSurrounded = 0,
				mScore = 0;
	private TileMoveType mMoveType = TileMoveType.None;
	
	private List<SurroundedGroup> mSurroundedGroups = new List<SurroundedGroup>(8);
	
	private Dictionary<string,int> mTileKillCounts = new Dictionary<string, int>(8);
	private Dictionary<string,int> mTileSurroundCounts = new Dictionary<string, int>(8);
	private Dictionary<string,int> mTileSurrounderCounts = new Dictionary<string, int>(8);

	private Dictionary<string,int> mItemUnlockCounts = new Dictionary<string, int>(4);

	/// <summary>
	/// This skips the clearing work on moves where nothing was recorded.
	/// </summary>
	private bool 		mNeedClear;

	/// <summary>
	/// Set a snapshot of the score event.
	/// </summary>
	public void SetSnapshot()
	{
	}
	
	/// <summary>
	/// Reset this score event to total records.
	/// </summary>
	public void ResetSnapshot()
	{		
	}

	/// <summary>
	/// Add a surround group to the score event.
	/// </summary>
	/// <param name='group'>
	/// Group.
	/// </param>
	public void AddSurroundedGroup(SurroundedGroup group)
	{
		mSurroundedGroups.Add(group);
	}

	public List<SurroundedGroup> SurroundedGroups 
	{
		get { return mSurroundedGroups; }
	}

	#region kill properties

	/// <summary>
	/// Gets/sets the total number of tiles killed.
	/// </summary>
	/// <value>The total tiles killed.</value>
	public int TotalKilled
	{
		get { return mTotalKilled; }
		set { mTotalKilled = value; mNeedClear = true; }
	}
	
	/// <summary>
	/// Gets/Sets the total number of surrounded tiles.
	/// </summary>
	/// <value>The total surrounded tiles.</value>
	public int TotalSurrounded
	{
		get { return mTotalSurrounded; }
		set { mTotalSurrounded = value; mNeedClear = true; }
	}
	
	/// <summary>
	/// Gets/sets the total number of groups that were surrounded.
	/// </summary>
	/// <value>The groups surrounded.</value>
	public int GroupsSurrounded
	{
		get { return mGroupsSurrounded; }
		set { mGroupsSurrounded = value; mNeedClear = true; }
	}
	
	/// <summary>
	/// Gets/sets the type of tile move.
	/// </summary>
	/// <value>The type of the tile move.</value>
	public TileMoveType MoveType
	{
		get { return mMoveType; }
		set { mMoveType = value; mNeedClear = true; }
	}
	
	/// <summary>
	/// Gets/sets the total score.
	/// </summary>
	/// <value>The score.</value>
	public int Score
	{
		get { return mScore; }
		set { mScore = value; mNeedClear = true; }
	}
	
	#endregion

	#region kill tile methods
	
	/// <summary>
	/// Increases the kills for a kill type.
	/// </summary>
	/// <param name='killType'>
	/// A <see cref="System.String"/>
	/// </param>
	public void IncreaseKillCount(string killType)
	{
		if (!mTileKillCounts.ContainsKey(killType))
			mTileKillCounts.Add(killType, 0);
		
		mTileKillCounts[killType]++;
		mNeedClear = true;
	}
	
	/// <summary>
	/// Gets the number of kills for the specified kill type.
	/// </summary>
	/// <returns>
	/// The kill count.
	/// </returns>
	/// <param name='killType'>
	/// A <see cref="System.String"/>
	/// </param>
	public int GetKillCount(string killType)
	{
		if (mTileKillCounts.ContainsKey(killType))
			return mTileKillCounts[killType];
		
		return 0;
	}
	
	#endregion

	#region surround tile methods
	
	/// <summary>
	/// Increases the surrounds for a tile type.
	/// </summary>
	/// <param name='tileType'>
	/// A <see cref="System.String"/>
	/// </param>
	public void IncreaseSurroundCount(string tileType)
	{
		if (!mTileSurroundCounts.ContainsKey(tileType))
			mTileSurroundCounts.Add(tileType, 0);
		
		mTileSurroundCounts[tileType]++;
		mNeedClear = true;
	}
	
	/// <summary>
	/// Gets the surrounds for a tile type.
	/// </summary>
	/// <returns>
	/// The surround count.
	/// </returns>
	/// <param name='tileType'>
	/// A <see cref="System.String"/>
	/// </param>
	public int GetSurroundCount(string tileType)
	{
		if (mTileSurroundCounts.ContainsKey(tileType))
			return mTileSurroundCounts[tileType];
		
		return 0;
	}

    #endregion

    #region surrounder tile methods
    
    /// <summary>
    /// Increases the surrounder count for a tile type.
    /// </summary>
    /// <param name='tileType'>
    /// A <see cref="System.String"/>
    /// </param>
    public void IncreaseSurrounderCount(string tileType)
    {
        if (!mTileSurrounderCounts.ContainsKey(tileType))
            mTileSurrounderCounts.Add(tileType, 0);
        
        mTileSurrounderCounts[tileType]++;
        mNeedClear = true;
    }
    
    /// <summary>
    /// Gets the surrounder count for a tile type.
    /// </summary>
    /// <returns>
    /// The surrounder count.
    /// </returns>
    /// <param name='tileType'>
    /// A <see cref="System.String"/>
    /// </param>
    public int GetSurrounderCount(string tileType)
    {
        if (mTileSurrounderCounts.ContainsKey(tileType))
            return mTileSurrounderCounts[tileType];
        
        return 0;
    }
	
	#endregion

	#region item unlock methods
	
	/// <summary>
	/// Increases the item unlock count for a item type.
	/// </summary>
	/// <param name='itemType'>
	/// A <see cref="System.String"/>
	/// </param>
	public void IncreaseItemCount(string itemType)
	{
		if (!mItemUnlockCounts.ContainsKey(itemType))
			mItemUnlockCounts.Add(itemType, 0);
		
		mItemUnlockCounts[itemType]++;
		mNeedClear = true;
	}
	
	/// <summary>
	/// Gets the item unlock count for the specified item type.
	/// </summary>
	/// <returns>
	/// The item count.
	/// </returns>
	/// <param name='itemType'>
	/// A <see cref="System.String"/>
	/// </param>
	public int GetItemCount(string itemType)
	{
		if (mItemUnlockCounts.ContainsKey(itemType))
			return mItemUnlockCounts[itemType];
		
		return 0;
	}
	
	#endregion
	
	/// <summary>
	/// Calculates the score for this score event.
	/// </summary>
	public void CalculateScore()
	{
		// The combo bonus is keyed on the number of groups surrounded: 2 gives 250, 3 gives 500, 4
		// gives 750, and 5 or more gives 1000. One group gives no bonus. The move bonus is then
		// added: a trap (GridUpdate) gives 150 and a cascade (MatchExplode) gives 500. For
		// example, 3 groups on a MatchExplode give 1000. Score is added to, not reset, so calling
		// this twice without ClearScore counts the bonuses twice.
		if (mGroupsSurrounded == 2)
			mScore += 250;
		else if (mGroupsSurrounded == 3)
			mScore += 500;
		else if (mGroupsSurrounded == 4)
			mScore += 750;
		else if (mGroupsSurrounded >= 5)
			mScore += 1000;
		
		if (mMoveType == TileMoveType.GridUpdate)
			mScore += 150;
		else if (mMoveType == TileMoveType.MatchExplode)
			mScore += 500;
	}
	
	/// <summary>
	/// Reset this instance.
	/// </summary>
	public void ClearScore()
	{
		if (!mNeedClear)
			return;
		
		mNeedClear = false;
		mTotalKilled = 0;
		mTotalSurrounded = 0;
		mGroupsSurrounded = 0;
		mMoveType = TileMoveType.None;
		mScore = 0;
		
		mTileKillCounts.Clear();
		mTileSurroundCounts.Clear();
		mTileSurrounderCounts.Clear();
		mItemUnlockCounts.Clear();
		mSurroundedGroups.Clear();
	}
	
	/// <summary>
	/// Gets the key for the callout that should be displayed for this score event.
	/// </summary>
	/// <returns>
	/// The callout key.
	/// </returns>
	public string GetCalloutKey()
	{
		// The callout with the highest SortLevel among those with a matching kill goal is chosen.
		// Blueprints with SortLevel 0 or below can never be chosen. When levels are equal, the
		// first one in dictionary order wins. No match returns an empty string.
		int sortLevel = 0;
		string returnValue = string.Empty;
		foreach (KeyValuePair<string, CalloutBlueprint> cb in BlueprintManager.Singleton.CalloutBlueprints)
		{
			if (cb.Value.SortLevel > sortLevel)
			{
				foreach (CalloutTask ct in cb.Value.KillGoals)
				{
					// "ALL" is compared against TotalSurrounded, not TotalKilled. Both bounds are
					// inclusive.
					if (ct.DestroyTile == "ALL" && TotalSurrounded >= ct.MinKilled && TotalSurrounded <= ct.MaxKilled)
					{
						sortLevel = cb.Value.SortLevel;
						returnValue = cb.Key;
					}
					
					if (ct.DestroyTile == "Combo" && mGroupsSurrounded >= ct.MinKilled && mGroupsSurrounded <= ct.MaxKilled)
					{
						sortLevel = cb.Value.SortLevel;
						returnValue = cb.Key;
					}
					
					if (ct.DestroyTile == "Cascade" && mMoveType == TileMoveType.MatchExplode)
					{
						sortLevel = cb.Value.SortLevel;
						returnValue = cb.Key;
					}
					
					if (ct.DestroyTile == "Trap" && mMoveType == TileMoveType.GridUpdate)
					{
						sortLevel = cb.Value.SortLevel;
						returnValue = cb.Key;
					}
					
					// Any other DestroyTile value is treated as a tile type and checked against
					// the per-type surround counts.
					if (!mTileSurroundCounts.ContainsKey(ct.DestroyTile))
						continue;
					
					if (mTileSurroundCounts[ct.DestroyTile] >= ct.MinKilled && mTileSurroundCounts[ct.DestroyTile] <= ct.MaxKilled)
					{
						sortLevel = cb.Value.SortLevel;
						returnValue = cb.Key;
					}
				}
			}
		}
		
		return returnValue;
	}
}

public class ScoreManager
{
	#region variables
	
	/// <summary>
	/// This is a long, so the running map total can go past the int range of each event's score.
	/// </summary>
	private long 		mMapScore = 0;
	
	public ScoreEvent	CurrentScoreEvent = new ScoreEvent();
	
	#endregion
	
	#region methods

	private void UpdateScoreEvents()
	{
		CurrentScoreEvent.CalculateScore();
		// Zero and negative event scores are never added to the map total.
		if (CurrentScoreEvent.Score > 0)
			mMapScore += CurrentScoreEvent.Score;
	}
	
	#endregion
}
