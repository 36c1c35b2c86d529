/*
 * Holds process-wide static configuration and session state for the game: fixed tile-type,
 * achievement and hint tables, tuning constants and paths, and mutable values such as the current
 * level, user and performance level. Everything is static, so there is one shared copy for all
 * code. The array and list properties hand out the same instance on every read, so a caller that
 * edits an element changes it for every other caller. TileWeights is built lazily on first read,
 * GetGorillaIndex searches the grid held by GridManager.Singleton, and ResetRestartVariables
 * returns the two restart-related fields to their initial values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serializable pair linking a cursor name to the object used for it.
/// </summary>
[Serializable]
public class CursorData
{
    public string CursorName;
    public GameObject CursorObject;
}

public class GlobalData
{
    /// <summary>
    /// Enemy tile types; most of these also appear in mGorillaZombieTiles, which GetGorillaIndex
    /// matches against.
    /// </summary>
    private static string[] mDefaultEnemyTypes = new string[]
    {
        "ZombieTile", "WizardZombieTile", "SuperZombieTile", "BossZombieTile01", "ExplodaZombieTile",
        "ZombieWebDemoTile", "GorillaZombieTile01", "GorillaZombieTile02", "GorillaZombieTile03",
        "TRexTile01", "TRexTile02", "TRexTile03", "TRexTile04", "TRexTile05", "TRexTile06", "TRexTile07"
    };

    public static string[] DefaultEnemyTypes
    {
        get { return mDefaultEnemyTypes; }
    }

    private static string[] mDefaultFriendTypes = new string[]
    {
        "CivTile", "CopTile", "ScienceTile", "SoldierTile", "HazmatTile"
    };

    public static string[] DefaultFriendTypes
    {
        get { return mDefaultFriendTypes; }
    }

    private static List<string> mTileSkipTypesList = new List<string>(new string[]
    {
        "InvisibleWildcard", "InvisibleNonWildcard"
    });

    public static List<string> TileSkipTypes
    {
        get { return mTileSkipTypesList; }
    }

    /// <summary>
    /// Left null at type initialization and filled on the first read of TileWeights.
    /// </summary>
    private static TileWeight[] mTileWeights;

    /// <summary>
    /// One weight entry is made per type here, in this order; HazmatTile from the friend list gets
    /// no entry.
    /// </summary>
    private static string[] mWeightTileTypes = new string[]
    {
        "CivTile", "CopTile", "ScienceTile", "SoldierTile"
    };

    public static TileWeight[] TileWeights
    {
        get
        {
            // Rebuilds only when null or empty; once filled, the same array is returned, so later
            // edits to its elements persist.
            if (mTileWeights == null || mTileWeights.Length == 0)
            {
                mTileWeights = new TileWeight[mWeightTileTypes.Length];
                for (int i = 0; i < mWeightTileTypes.Length; i++)
                {
                    mTileWeights[i] = new TileWeight();
                    mTileWeights[i].TileType = mWeightTileTypes[i];
                    // Every type starts at weight 1, so all four are equally weighted until
                    // changed.
                    mTileWeights[i].Weight = 1f;
                }
            }
            return mTileWeights;
        }
    }

    private static List<string> mDefaultZombieImmunities = new List<string>(new string[]
    {
        "Zombie", "Wizard", "Telefrag", "ExplodaZombieItem"
    });

    public static List<string> DefaultZombieImmunities
    {
        get { return mDefaultZombieImmunities; }
    }

    private static List<string> mGorillaZombieTiles = new List<string>(new string[]
    {
        "GorillaZombieTile01", "GorillaZombieTile02", "GorillaZombieTile03",
        "BossZombieTile01", "TRexTile01", "TRexTile02", "TRexTile03",
        "TRexTile04", "TRexTile05", "TRexTile06", "TRexTile07"
    });

    public static List<string> GorillaZombieTiles
    {
        get { return mGorillaZombieTiles; }
    }

    /// <summary>
    /// Returns the grid index of a gorilla-class tile, or -1, reading tiles from
    /// GridManager.Singleton.CurrentGrid. For indexes {-1, 4, 9}, where tile 4 is null and tile 9
    /// is InvisibleZombieTileInvulnerable, it skips -1 and 4, flags 9, then scans the whole grid
    /// and returns the GridIndex of the first gorilla-class tile, or -1 if there is none. Only
    /// negative indexes are skipped, so every other index must be within GridTiles.
    /// </summary>
    public static int GetGorillaIndex(GameGrid grid, List<int> indexes)
    {
        bool hasWildcard = false;
        foreach (int i in indexes)
        {
            if (i < 0)
            {
                continue;
            }
            else if (GridManager.Singleton.CurrentGrid.GridTiles[i] == null)
            {
                continue;
            }
            else if (mGorillaZombieTiles.Contains(GridManager.Singleton.CurrentGrid.GridTiles[i].TileType))
            {
                // A gorilla-class tile among the given indexes ends the search at once with -1,
                // even if a wildcard tile was flagged earlier.
                return -1;
            }
            else if (GridManager.Singleton.CurrentGrid.GridTiles[i].TileType == "InvisibleZombieTileInvulnerable")
            {
                hasWildcard = true;
            }
        }
        if (hasWildcard)
        {
            // The scan follows GridTiles order, so the first matching tile wins.
            foreach (Tile tile in GridManager.Singleton.CurrentGrid.GridTiles)
            {
                if (tile == null)
                {
                    continue;
                }
                else if (mGorillaZombieTiles.Contains(tile.TileType))
                {
                    return tile.GridIndex;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Null until assigned; cleared again by ResetRestartVariables.
    /// </summary>
    private static string[] mRestartBlockStrings;

    public static string[] RestartBlockStrings
    {
        get { return mRestartBlockStrings; }
        set { mRestartBlockStrings = value; }
    }

    /// <summary>
    /// Resets both values to their field initializers, null and -1.
    /// </summary>
    public static void ResetRestartVariables()
    {
        mRestartBlockStrings = null;
        mLastTransitionIndex = -1;
    }

    private static float mTileSize = 1f;

    public static float TileSize
    {
        get { return mTileSize; }
    }

    private static string mMainMenuLevel = "MainMenu";

    public static string MainMenuLevel
    {
        get { return mMainMenuLevel; }
    }

    private static float mDoubleClickSpeed = .5f;

    public static float DoubleClickSpeed
    {
        get { return mDoubleClickSpeed; }
    }

    private static PerformanceLevel mGamePerformanceLevel = PerformanceLevel.Default;

    public static PerformanceLevel GamePerformanceLevel
    {
        get { return mGamePerformanceLevel; }
        set { mGamePerformanceLevel = value; }
    }

    /// <summary>
    /// Index 0 is "Random" rather than a tile type, and the list also holds invisible and generator
    /// types absent from the enemy and friend lists.
    /// </summary>
    private static string[] mTileOptions = new string[]
    {
        "Random", "ZombieTile", "CopTile", "CivTile", "ScienceTile", "SoldierTile", 
		"InvisibleWildcard", "InvisibleNonWildcard", "InvisibleZombieTileInvulnerable",
        "SuperZombieTile", "BossZombieTile01", "GeneratorTile", "ExplodaZombieTile",
        "ZombieWebDemoTile", "WizardZombieTile", "GorillaZombieTile01", "GorillaZombieTile02",
        "GorillaZombieTile03", "TRexTile01", "TRexTile02", "TRexTile03", "TRexTile04",
        "TRexTile05", "TRexTile06", "TRexTile07"
    };

    public static string[] TileOptions
    {
        get { return mTileOptions; }
    }

    /// <summary>
    /// Only these four enemy types are offered for off-map use.
    /// </summary>
    private static string[] mOffmapTileOptions = new string[]
    {
        "ZombieTile", "SuperZombieTile", "WizardZombieTile", "ExplodaZombieTile"
    };

    public static string[] OffmapTileOptions
    {
        get { return mOffmapTileOptions; }
    }

    private static int mMaxIdleAnimations = 80;

    public static int MaxIdleAnimations
    {
        get { return mMaxIdleAnimations; }
    }

    /// <summary>
    /// 4*4*4*4*2 = 512, a squared threshold. Against a squared distance it matches a length of
    /// about 22.6, and comparing squares avoids a square root.
    /// </summary>
    private static int mSwipeDistanceSq = 4 * 4 * 4 * 4 * 2;

    public static int SwipeDistanceSq
    {
        get { return mSwipeDistanceSq; }
    }

    private static string mUseDragKey = "PlayerUseDrag";

    public static string UseDragKey
    {
        get { return mUseDragKey; }
    }

    private static string mDragOnString = "drag";

    public static string DragOnString
    {
        get { return mDragOnString; }
    }

    private static string mDragOffString = "select";

    public static string DragOffString
    {
        get { return mDragOffString; }
    }

    /// <summary>
    /// URL scheme prefix for local file paths.
    /// </summary>
    private static string mStreamingDirectory = "file://";

    public static string StreamingDirectory
    {
        get { return mStreamingDirectory; }
    }

    private static string mSavePath = "SaveData/Save.xml";

    public static string SavePath
    {
        get { return mSavePath; }
    }

    /// <summary>
    /// Plain int with a public setter; no bounds are enforced here.
    /// </summary>
    private static int mLevelLoadBlocked = 0;

    public static int LevelLoadBlocked
    {
        get { return mLevelLoadBlocked; }
        set { mLevelLoadBlocked = value; }
    }

    /// <summary>
    /// Starts at -1, as do mUserId and mGameHighScoreID, until a caller assigns a value.
    /// </summary>
    private static int mGameFeatureLevel = -1;

    public static int GameFeatureLevel
    {
        get { return mGameFeatureLevel; }
        set { mGameFeatureLevel = value; }
    }

    private static int mUserId = -1;

    public static int UserId
    {
        get { return mUserId; }
        set { mUserId = value; }
    }

    private static bool mNoItemMode = false;

    public static bool NoItemMode
    {
        get { return mNoItemMode; }
        set { mNoItemMode = value; }
    }

    private static int mGameHighScoreID = -1;

    public static int GameHighScoreID
    {
        get { return mGameHighScoreID; }
        set { mGameHighScoreID = value; }
    }

    private static string mCurrentLevel = string.Empty;

    public static string CurrentLevel
    {
        get { return mCurrentLevel; }
        set { mCurrentLevel = value; }
    }

    /// <summary>
    /// Also set back to -1 by ResetRestartVariables.
    /// </summary>
    private static int mLastTransitionIndex = -1;

    public static int LastTransitionIndex
    {
        get { return mLastTransitionIndex; }
        set { mLastTransitionIndex = value; }
    }

    private static string[] mAchieveIds = new string[]
    {
        "firstKill", "lateTitleCard", "busCrane", "movieLover",
        "gorillaKill", "sniperCure", "dinoKill", "completeCampaign",
        "kill100Zombies", "kill500Zombies", "kill1000Zombies",
        "kill5000Zombies", "kill10000Zombies", "kill10Survivors",
        "kill100Survivors", "kill500Survivors", "kill1000Survivors",
        "grenadeSurvivors", "airStrikeSurvivors", "surround15AtOnce",
        "townhallSurvivall", "snipeOffmap", "surround20AtOnce", "open20Cars"
    };

    public static string[] AchieveIds
    {
        get { return mAchieveIds; }
    }

    /// <summary>
    /// Defaults to Top until a caller assigns another orientation.
    /// </summary>
    private static ButtonOrientation mButtonOrientation = ButtonOrientation.Top;

    public static ButtonOrientation ButtonOrientation
    {
        get { return mButtonOrientation; }
        set { mButtonOrientation = value; }
    }

    private static string[] mHintStrings = new string[]
    {
        "The survivors lose if they can't surround any zombies. Watch out for big groups!",
        "Trapping zombies can reward with a lightning rod!",
        "The louder the heartbeat, the closer the zombies are to taking the city"
    };

    public static string[] HintStrings
    {
        get { return mHintStrings; }
    }
}
