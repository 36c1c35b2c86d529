/*
 * Records gameplay counters for the current block in the static GlobalStats.BlockStats array,
 * indexed by GlobalStats.CurrentBlockIndex, then merges those entries and folds the totals into
 * the SaveLoad singleton. ResetLevel allocates the array if it is null and creates entry 0, and
 * ResetBlock replaces the current entry. Recording methods such as AddScore, ItemUsed or
 * SurvivorLost update that entry, BlockComplete advances to a fresh one, and DoBlockEndStats
 * applies the block's bonus multipliers. BuildFinalStats sums every entry through AddUpStats,
 * starts the upload coroutine and hands the totals to SaveStats, which merges item and high-score
 * records, marks the level complete and saves.
 */
using UnityEngine;
using System.Collections;
using System;

[AddComponentMenu("Managers/Status/Level Stats")]
public class LevelStats : MonoBehaviour
{
	/// <summary>
	/// Cached instance that the Singleton getter fills on first use.
	/// </summary>
	private static LevelStats mInstance;

    public static LevelStats Singleton
    {
        get
        {
            // The Unity object-to-bool check is also false for a destroyed instance, so a stale
            // reference triggers a fresh search.
            if ( !mInstance )
            {
				// Scans the loaded scene. When nothing is found, the warning is logged and callers
				// receive null.
				mInstance = FindObjectOfType(typeof( LevelStats )) as LevelStats;				
				
				if ( !mInstance )
					Debug.LogWarning("No Level Stats object");
            }
			
            return mInstance;
        }
    }
	
	public void LogStats()
	{
	}
	
	/// <summary>
	/// Builds a new BlockStats from every non-null block entry. Scalar counters are summed, each
	/// block's ScoreBonus is folded into Score, and each keyed sub-array is merged by item name or
	/// tile type into the result's own arrays.
	/// </summary>
	public BlockStats AddUpStats()
	{
		BlockStats ret = new BlockStats();
		
		// Requires GlobalStats.BlockStats to exist (see ResetLevel). Slots after the last started
		// block are null and are skipped.
		foreach( BlockStats a in GlobalStats.BlockStats)
		{
			if ( a == null )
				continue;
			
			// Overwritten on each pass, so the total carries the name of the last non-null block
			// in array order.
			ret.BlockName = a.BlockName;
			
			ret.Time += a.Time;
			ret.NumOffmapInfects += a.NumOffmapInfects;
            ret.NumTileMoves += a.NumTileMoves;
            ret.NumCascades += a.NumCascades;
            ret.NumCombos += a.NumCombos;
            ret.NumTraps += a.NumTraps;
            ret.Score += a.Score;
            // The bonus is added into Score, not into a ScoreBonus total; for example, blocks of
            // 500 plus 100 bonus and 300 plus 0 give a Score of 900.
            ret.Score += a.ScoreBonus;
            ret.ZombiesKilled += a.ZombiesKilled;
            ret.SurvivorsLost += a.SurvivorsLost;
            ret.BlockCompleted += a.BlockCompleted;
            ret.ChestsOpened += a.ChestsOpened;
			
			// The recording methods fill these arrays from the front, so the first null marks the
			// end of the used entries and the loop stops there instead of skipping.
			foreach( ItemUseStats b in a.ItemsUsed)
			{
				if ( b == null )
					break;
				
				// A null slot in the result means this name has not been seen yet, because slots
				// are filled in order, so it is copied in. A matching name is added to. If every
				// slot already holds another name, this entry is not counted.
				for ( int i = 0; i < ret.ItemsUsed.Length; i++ )
				{
					if ( ret.ItemsUsed[i] == null )
					{
						// A new object is made instead of storing b, so the additions below never
						// change the per-block record.
						ret.ItemsUsed[i] = new ItemUseStats();
						
						ret.ItemsUsed[i].ItemName = b.ItemName;
						ret.ItemsUsed[i].NumUsed = b.NumUsed;
						ret.ItemsUsed[i].SurvivorsKilled = b.SurvivorsKilled;
						ret.ItemsUsed[i].ZombiesKilled = b.ZombiesKilled;

						break;
					}
					
					if ( b.ItemName == ret.ItemsUsed[i].ItemName )
					{
						ret.ItemsUsed[i].NumUsed += b.NumUsed;
						ret.ItemsUsed[i].SurvivorsKilled += b.SurvivorsKilled;
						ret.ItemsUsed[i].ZombiesKilled += b.ZombiesKilled;
						
						break;
					}
					
				}
			}
			
			// Uses the same merge as items, keyed by TileType.
			foreach( SurroundedTypeStat b in a.TilesSurrounded)
			{
				if ( b == null )
					break;
				
				for ( int i = 0; i < ret.TilesSurrounded.Length; i++ )
				{
					if ( ret.TilesSurrounded[i] == null )
					{
						ret.TilesSurrounded[i] = new SurroundedTypeStat();
						
						ret.TilesSurrounded[i].TileType = b.TileType;
						ret.TilesSurrounded[i].Count = b.Count;
						
						break;
					}
					
					if ( b.TileType == ret.TilesSurrounded[i].TileType )
					{
						ret.TilesSurrounded[i].Count += b.Count;
						
						break;
					}
					
				}
			}
			
			// Uses the same first-null-or-match merge, keyed by TileType.
			foreach( SurrounderTypeStat b in a.SurrounderTypes)
			{
				if ( b == null )
					break;
				
				for ( int i = 0; i < ret.SurrounderTypes.Length; i++ )
				{
					if ( ret.SurrounderTypes[i] == null )
					{
						ret.SurrounderTypes[i] = new SurrounderTypeStat();
						
						ret.SurrounderTypes[i].TileType = b.TileType;
						ret.SurrounderTypes[i].Count = b.Count;
						
						break;
					}
					
					if ( b.TileType == ret.SurrounderTypes[i].TileType )
					{
						ret.SurrounderTypes[i].Count += b.Count;
						
						break;
					}
					
				}
			}
			
			// Uses the same first-null-or-match merge, keyed by TileType.
			foreach( ZombieInfectTypeStat b in a.ZombieInfectTypes)
			{
				if ( b == null )
					break;
				
				for ( int i = 0; i < ret.ZombieInfectTypes.Length; i++ )
				{
					if ( ret.ZombieInfectTypes[i] == null )
					{
						ret.ZombieInfectTypes[i] = new ZombieInfectTypeStat();
						
						ret.ZombieInfectTypes[i].TileType = b.TileType;
						ret.ZombieInfectTypes[i].Count = b.Count;
						
						break;
					}
					
					if ( b.TileType == ret.ZombieInfectTypes[i].TileType )
					{
						ret.ZombieInfectTypes[i].Count += b.Count;
						
						break;
					}
					
				}
			}
			
			// Uses the same first-null-or-match merge, keyed by TileType.
			foreach( SurvivorLostStat b in a.SurvivorsLostTypes)
			{
				if ( b == null )
					break;
				
				for ( int i = 0; i < ret.SurvivorsLostTypes.Length; i++ )
				{
					if ( ret.SurvivorsLostTypes[i] == null )
					{
						ret.SurvivorsLostTypes[i] = new SurvivorLostStat();
						
						ret.SurvivorsLostTypes[i].TileType = b.TileType;
						ret.SurvivorsLostTypes[i].Count = b.Count;
						
						break;
					}
					
					if ( b.TileType == ret.SurvivorsLostTypes[i].TileType )
					{
						ret.SurvivorsLostTypes[i].Count += b.Count;
						
						break;
					}
					
				}
			}
		}
		
		// For example, 30 zombies killed and 4 survivors lost give 7.5. With no survivors lost, a
		// fixed 1000 is used instead of dividing by zero.
		if ( ret.SurvivorsLost > 0 )
            ret.KillDeathRatio = (float)ret.ZombiesKilled / (float)ret.SurvivorsLost;
        else
            ret.KillDeathRatio = 1000f;
		
		
		// Totals NumUsed across the merged item entries; for example, entries with 3 and 2 uses
		// give 5.
		int numItemsUsed = 0;
		foreach ( ItemUseStats itemuse in ret.ItemsUsed )
		{
		 	if ( itemuse == null )
				continue;
			
			numItemsUsed += itemuse.NumUsed;
		}
		
		ret.NumItemsUsed = numItemsUsed;
		
		return ret;
	}

	/// <summary>
	/// Totals are computed once and the same object goes to both the upload coroutine and
	/// SaveStats, so both see identical values.
	/// </summary>
	public BlockStats BuildFinalStats()
	{
		BlockStats ret = AddUpStats();
		
		StartCoroutine( UploadScores( ret ) );
		
		SaveStats(ret);
		
		return ret;
	}

    /// <summary>
    /// Merges one run's totals into the SaveLoad singleton. Arrays loaded as null are first
    /// replaced with empty ones, and missing entries are appended by growing the array by one.
    /// </summary>
    public void SaveStats(BlockStats s)
    {
        Debug.Log("Do save load additions");

        foreach( ItemUseStats a in s.ItemsUsed)
        {
            if ( a == null )
                continue;
            // Records whether the item was placed into an existing slot. If not, an element is
            // appended after the loop.
            bool found = false;
            if( SaveLoad.Singleton.ItemsUsed == null)
                SaveLoad.Singleton.ItemsUsed = new ItemUseStats[0];

            for ( int i = 0; i < SaveLoad.Singleton.ItemsUsed.Length; i++ )
            {
                // A null slot inside the saved array is reused for the new item instead of growing
                // the array.
                if ( SaveLoad.Singleton.ItemsUsed[i] == null )
                {
                    SaveLoad.Singleton.ItemsUsed[i] = new ItemUseStats();
					
                    SaveLoad.Singleton.ItemsUsed[i].ItemName = a.ItemName;
                    SaveLoad.Singleton.ItemsUsed[i].NumUsed = a.NumUsed;
                    SaveLoad.Singleton.ItemsUsed[i].SurvivorsKilled = a.SurvivorsKilled;
                    SaveLoad.Singleton.ItemsUsed[i].ZombiesKilled = a.ZombiesKilled;
					
                    found = true;

                    break;
                }
					
                if ( a.ItemName == SaveLoad.Singleton.ItemsUsed[i].ItemName )
                {
                    SaveLoad.Singleton.ItemsUsed[i].NumUsed += a.NumUsed;
                    SaveLoad.Singleton.ItemsUsed[i].SurvivorsKilled += a.SurvivorsKilled;
                    SaveLoad.Singleton.ItemsUsed[i].ZombiesKilled += a.ZombiesKilled;

                    found = true;
					
                    break;
                }
            }

            if ( !found )
            {
                // Array.Resize copies into a new array and stores it back through ref. For
                // example, a length of 2 becomes 3, and the new item goes at index 2.
                System.Array.Resize( ref SaveLoad.Singleton.ItemsUsed, 
                                	 SaveLoad.Singleton.ItemsUsed.Length+1);
				
                SaveLoad.Singleton.ItemsUsed[SaveLoad.Singleton.ItemsUsed.Length-1] = new ItemUseStats();
					
                SaveLoad.Singleton.ItemsUsed[SaveLoad.Singleton.ItemsUsed.Length-1].ItemName = a.ItemName;
                SaveLoad.Singleton.ItemsUsed[SaveLoad.Singleton.ItemsUsed.Length-1].NumUsed = a.NumUsed;
                SaveLoad.Singleton.ItemsUsed[SaveLoad.Singleton.ItemsUsed.Length-1].SurvivorsKilled = a.SurvivorsKilled;
                SaveLoad.Singleton.ItemsUsed[SaveLoad.Singleton.ItemsUsed.Length-1].ZombiesKilled = a.ZombiesKilled;
            }
        }

        // Keeps one high-score record per pair of game mode and loaded level name.
        bool scoreFound = false;
		
        if( SaveLoad.Singleton.GameModeScores == null)
            SaveLoad.Singleton.GameModeScores = new GameModeScore[0];
        for ( int i = 0; i < SaveLoad.Singleton.GameModeScores.Length; i++ )
        {
            // Entries here are read without a null check, so every element of GameModeScores must
            // be non-null.
            if ( SaveLoad.Singleton.GameModeScores[i].GameModeType == GridManager.Singleton.GameModeType && (SaveLoad.Singleton.GameModeScores[i].LevelName == Application.loadedLevelName))
            {
                scoreFound = true;
                // Only a strictly higher score replaces the record, and it replaces the whole
                // record with this run's time, moves, losses, kills and items. An equal score
                // keeps the older record.
                if(s.Score > SaveLoad.Singleton.GameModeScores[i].Score)
	                {
	                    SaveLoad.Singleton.GameModeScores[i] = new GameModeScore();
	                    SaveLoad.Singleton.GameModeScores[i].GameModeType = GridManager.Singleton.GameModeType;
	                    SaveLoad.Singleton.GameModeScores[i].LevelName = Application.loadedLevelName;
	                    SaveLoad.Singleton.GameModeScores[i].Score = s.Score;
	                    SaveLoad.Singleton.GameModeScores[i].Time = s.Time;
	                    SaveLoad.Singleton.GameModeScores[i].TotalMoves = s.NumTileMoves;
	                    SaveLoad.Singleton.GameModeScores[i].SurvivorsLost = s.SurvivorsLost;
	                    SaveLoad.Singleton.GameModeScores[i].ZombiesKilled = s.ZombiesKilled;
	                    SaveLoad.Singleton.GameModeScores[i].ItemsUsed = s.NumItemsUsed;
	                }
            }
        } 

        // With no record for this mode and level, this run is appended whatever its score.
        if ( !scoreFound )
        {
            System.Array.Resize( ref SaveLoad.Singleton.GameModeScores, 
                                 SaveLoad.Singleton.GameModeScores.Length+1);

            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1] = new GameModeScore();
				
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].GameModeType = GridManager.Singleton.GameModeType;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].LevelName = Application.loadedLevelName;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].Score = s.Score;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].Time = s.Time;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].TotalMoves = s.NumTileMoves;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].SurvivorsLost = s.SurvivorsLost;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].ZombiesKilled = s.ZombiesKilled;
            SaveLoad.Singleton.GameModeScores[SaveLoad.Singleton.GameModeScores.Length-1].ItemsUsed = s.NumItemsUsed;

        }


        // Lifetime totals are added on every call, independent of the high-score check.
        SaveLoad.Singleton.OffmapInfects += s.NumOffmapInfects;
        SaveLoad.Singleton.SurvivorsLost += s.SurvivorsLost;
        SaveLoad.Singleton.ZombiesKilled += s.ZombiesKilled;
        SaveLoad.Singleton.TotalMoves += s.NumTileMoves;
        SaveLoad.Singleton.TotalTraps += s.NumTraps;
        SaveLoad.Singleton.TotalCombos += s.NumCombos;
        SaveLoad.Singleton.TotalCascades += s.NumCascades;
		
		// The level is flagged as complete in PlayerPrefs as well as in SaveLoad.CompletedLevels,
		// which the save file written at the end keeps.
		PlayerPrefs.SetInt(Application.loadedLevelName,1);
		// Writes the preference to disk now instead of waiting for the application to quit.
		PlayerPrefs.Save();
		
		// CompletedLevels is kept free of duplicates: the name is appended only if it is absent.
		bool contained = false;
        if(SaveLoad.Singleton.CompletedLevels == null)
		    SaveLoad.Singleton.CompletedLevels = new string[0];

		foreach( string levelName in SaveLoad.Singleton.CompletedLevels)
		{
			if ( levelName == Application.loadedLevelName )
			{
				contained = true;
				break;
			}
		}
		
		if ( !contained )
		{
			Array.Resize( ref SaveLoad.Singleton.CompletedLevels, SaveLoad.Singleton.CompletedLevels.Length+1);
			
			SaveLoad.Singleton.CompletedLevels[SaveLoad.Singleton.CompletedLevels.Length-1] = Application.loadedLevelName;
		}

		// Called after every change above, so the save is given the merged arrays and updated
		// totals.
		SaveLoad.Singleton.Save(GlobalData.SavePath);
    }

	/// <summary>
	/// Starts a new level at block 0. The array gets 21 slots only when null, and the clearing loop
	/// needs at least 21 slots to exist.
	/// </summary>
	public void ResetLevel()
	{
        GlobalStats.CurrentBlockIndex = 0;

        if ( GlobalStats.BlockStats == null )
        {
            GlobalStats.BlockStats = new BlockStats[21];
        }
        
        for ( int i = 0; i < 21; i++ )
        {
            GlobalStats.BlockStats[i] = null;
        }
        
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex] = new BlockStats();
		GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockNumber = 0;

        // A value of -1 makes WaitForGameIdUpload keep waiting until a non-negative id is
        // assigned.
        GlobalData.GameHighScoreID = -1;
	}

    /// <summary>
    /// Discards the current block's counters and keeps the index, so BlockNumber stays equal to the
    /// slot it occupies.
    /// </summary>
    public void ResetBlock()
	{
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex] = new BlockStats();
		GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockNumber = GlobalStats.CurrentBlockIndex;
	}
	
	/// <summary>
	/// blockNumber is not used. The result is the total over all blocks from AddUpStats.
	/// </summary>
	public BlockStats UploadCurrentScores(int blockNumber)
	{
		return AddUpStats();
	}

    /// <summary>
    /// Exits at once if either the feature level or the user id is negative. Otherwise it yields
    /// each frame until GameHighScoreID becomes non-negative, then starts UploadScores.
    /// </summary>
    IEnumerator WaitForGameIdUpload(BlockStats s)
    {

        if ( GlobalData.GameFeatureLevel < 0 || GlobalData.UserId < 0 )
            yield break;

        while( GlobalData.GameHighScoreID < 0 )
            yield return 0;

        StartCoroutine(UploadScores(s));


    }
	
    IEnumerator UploadScores(BlockStats s)
    {
        yield break;
    }

    /// <summary>
    /// Finds the first slot that is null or already holds this item name. A new entry starts at
    /// NumUsed 1, and an existing one is incremented. If the fixed-length array holds only other
    /// names, the use is not recorded.
    /// </summary>
    public void ItemUsed(string itemType)
    {
        for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i] = new ItemUseStats();
				
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ItemName = itemType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].NumUsed = 1;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ZombiesKilled = 0;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].SurvivorsKilled = 0;
                return;
            }
			
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ItemName == itemType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].NumUsed += 1;
                return;
            }
        }
    }
	
	/// <summary>
	/// Adds kills to the item's entry. If the item has no entry yet, one is created with NumUsed 1.
	/// An existing entry's NumUsed is left unchanged, so a prior ItemUsed call plus this one counts
	/// one use.
	/// </summary>
	public void ItemKills(string itemType, int survKills, int zombKills)
	{
		for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i] = new ItemUseStats();
				
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ItemName = itemType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].NumUsed = 1;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].SurvivorsKilled = survKills;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ZombiesKilled = zombKills;
                return;
            }
			
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ItemName == itemType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].SurvivorsKilled += survKills;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ItemsUsed[i].ZombiesKilled += zombKills;
                return;
            }
        }
	}
	
    /// <summary>
    /// Adds number to the entry for this tile type. The first call for a type sets Count to number;
    /// for example, calls with 3 then 2 give 5.
    /// </summary>
    public void TilesSurrounded(string tileType, int number)
    {
        for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i] = new SurroundedTypeStat();

                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i].TileType = tileType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i].Count = number;
                return;
            }

            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i].TileType == tileType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TilesSurrounded[i].Count += number;
                return;
            }
        }
    }

    /// <summary>
    /// Same accumulation as TilesSurrounded, kept in SurrounderTypes.
    /// </summary>
    public void SurrounderType(string tileType, int number)
    {
        for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i] = new SurrounderTypeStat();

                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i].TileType = tileType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i].Count = number;
                return;
            }

            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i].TileType == tileType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurrounderTypes[i].Count += number;
                return;
            }
        }
    }

    /// <summary>
    /// Counts losses per tile type only. The block's SurvivorsLost total is raised separately by
    /// SurvivorKilled.
    /// </summary>
    public void SurvivorLost(string tileType)
    {
        for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i] = new SurvivorLostStat();

                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i].TileType = tileType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i].Count = 1;
                return;
            }

            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i].TileType == tileType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLostTypes[i].Count += 1;
                return;
            }
        }
    }

    /// <summary>
    /// Adds one to the entry for this tile type, creating it with Count 1 on first use.
    /// </summary>
    public void ZombieInfect(string tileType)
    {
        for ( int i = 0; i < GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes.Length; i++ )
        {
            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i] == null )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i] = new ZombieInfectTypeStat();

                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i].TileType = tileType;
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i].Count = 1;
                return;
            }

            if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i].TileType == tileType )
            {
                GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombieInfectTypes[i].Count += 1;
                return;
            }
        }
    }

    public void SurvivorKilled()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLost += 1;
    }

    public void ZombieKilled()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ZombiesKilled += 1;
    }

    public void AddOffmapInfect()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].NumOffmapInfects += 1;
    }

    public void AddTileMove(int num)
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].NumTileMoves += num;
    }

    /// <summary>
    /// The accumulated time is what DoBlockEndStats passes to GetTimeMult.
    /// </summary>
    public void AddGameTime(float time)
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].Time += time;
    }

    public void AddCombo()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].NumCombos += 1;
    }

    public void AddTrap()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].NumTraps += 1;
    }

    public void AddCascade()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].NumCascades += 1;
    }

    /// <summary>
    /// The index is raised before the new entry is created. The array from ResetLevel has 21 slots,
    /// so more than 20 calls without a reset would index past its end.
    /// </summary>
    public void BlockComplete()
    {
        GlobalStats.CurrentBlockIndex++;

        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex] = new BlockStats();
		GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockNumber = GlobalStats.CurrentBlockIndex;
    }

    public void SetBlockName(string bName)
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockName = bName;
    }

    public void AddChestOpened()
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ChestsOpened += 1;
    }

    /// <summary>
    /// This raw score is later scaled in place by DoBlockEndStats.
    /// </summary>
    public void AddScore(int score)
    {
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].Score += score;
    }
	
    public BlockStats DoBlockEndStats(CampaignBlock currentBlock, GameModeType mode)
    {
        // there was a bug in ZP where this wasn't getting set properly, so we'll set it here
        if ( GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockCompleted == 0 )
            GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].BlockCompleted = 1;

        // The block turns elapsed time and survivors lost into multipliers, which are also stored
        // on the entry.
        float timeMult = currentBlock.GetTimeMult(GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].Time);
        float survMult = currentBlock.GetSurvivorMult(GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorsLost);

        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].TimeBonusMultiplier = timeMult;
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].SurvivorBonusMultiplier = survMult;

        float score = GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].Score;

        // The two multipliers are summed, not multiplied; for example, 1000 × (1.5 + 0.5) gives
        // 2000.
        score *= ( timeMult + survMult );

        // The cast truncates toward zero, so 1234.9 becomes 1234.
        int scoreInt = (int)score;

        // Score is overwritten with the scaled value, so a second call on the same block would
        // scale it again.
        GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].Score = scoreInt;
		// The bonus is kept apart from the scaled score, and AddUpStats later adds it into the
		// total Score.
		GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex].ScoreBonus = currentBlock.BlockCompleteScoreBonus;

        BlockStats stats = null;

        // In SurvivorBase mode the method returns null, so callers must handle null. Otherwise it
        // returns the total across all blocks.
        if ( mode != GameModeType.SurvivorBase )
        {
            //save/upload high score
            stats = LevelStats.Singleton.UploadCurrentScores(GlobalStats.CurrentBlockIndex);
        }

		return stats;
	}
}
