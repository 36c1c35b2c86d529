/*
 * Defines plain records of per-block game statistics; GlobalStats keeps an array of them plus a
 * current block index and level name in static fields, shared by all callers instead of belonging
 * to any scene object.
 */
using UnityEngine;

#region StatsClasses

public class ItemUseStats {
	public string ItemName;
	public int NumUsed;
	public int ZombiesKilled;
	public int SurvivorsKilled;
}

/// <summary>
/// The four TileType/Count classes have the same shape and differ only in type, so each array in
/// BlockStats holds its own kind.
/// </summary>
public class SurroundedTypeStat {
	public string TileType;
	public int Count;
}

public class SurrounderTypeStat {
	public string TileType;
	public int Count;
}

public class ZombieInfectTypeStat {
	public string TileType;
	public int Count;
}

public class SurvivorLostStat {
	public string TileType;
	public int Count;
}

public class BlockStats {
	public string BlockName = string.Empty;
	public int BlockNumber = -1;
	
	public float Time = 0.0f;
	public float KillDeathRatio = 0.0f;
	public int NumTileMoves = 0;
	public int NumOffmapInfects = 0;
	public int NumCombos = 0;
	public int NumTraps = 0;
	public int NumCascades = 0;
	public int Score = 0;
	public int ScoreBonus = 0;

	public int ZombiesKilled = 0;
	public int SurvivorsLost = 0;

	public int NumItemsUsed = 0;
	public int ChestsOpened = 0;

	public float TimeBonusMultiplier = 1.0f;
	public float SurvivorBonusMultiplier = 1.0f;
	
	public int BlockCompleted = 0;

	public ItemUseStats[] ItemsUsed;
	public SurroundedTypeStat[] TilesSurrounded;
	public SurrounderTypeStat[] SurrounderTypes;
	public ZombieInfectTypeStat[] ZombieInfectTypes;
	public SurvivorLostStat[] SurvivorsLostTypes;

	/// <summary>
	/// Each array gets 16 slots whose entries start as null; callers must create an entry before
	/// writing its fields, and a seventeenth kind cannot be stored.
	/// </summary>
	public BlockStats() 
	{
		ItemsUsed = new ItemUseStats[16];
		TilesSurrounded = new SurroundedTypeStat[16];
		SurrounderTypes = new SurrounderTypeStat[16];
		ZombieInfectTypes = new ZombieInfectTypeStat[16];
		SurvivorsLostTypes = new SurvivorLostStat[16];
	}
	
	/// <summary>
	/// Reports only a subset of the fields: name, score, kills, losses, off-map infections and
	/// time.
	/// </summary>
	public override string ToString ()
	{
		string stats = "[BlockStats] BlockName: " + BlockName;
		stats += " Score: " + Score.ToString();
		stats += " ZombieKills: " + ZombiesKilled.ToString();
		stats += " SurvivorsLost: " + SurvivorsLost.ToString();
		stats += " OffmapAttacks: " + NumOffmapInfects.ToString();
		stats += " Time: " + Time.ToString();
		return string.Format( stats );		
	}
}

public class GlobalStats {
	private static int mCurrentBlockIndex = 0;
	private static string mStatsLevelName;

	/// <summary>
	/// Null until some caller assigns an array; readers must check it before indexing.
	/// </summary>
	private static BlockStats[] mBlockStats = null;
	public static BlockStats[] BlockStats {
		get { return mBlockStats; }
		set { mBlockStats = value; }
	}

	public static int CurrentBlockIndex {
		get { return mCurrentBlockIndex; }
		set { mCurrentBlockIndex = value; }
	}

	public static string StatsLevelName {
		get { return mStatsLevelName; }
		set { mStatsLevelName = value; }
	}
	
	
}

#endregion
