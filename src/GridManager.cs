using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/******************************************
 * 
 * GridManager
 * 
 * This class manages the state of the game play. It manages all Tiles, communicating
 * to and from them from the rest of the game. 
 * 
 *****************************************/

/// <summary>
/// Manages the state of the game play and the grids of the current level.
/// </summary>
[AddComponentMenu("Managers/Grid Manager")]
public partial class GridManager : MonoBehaviour {
	#region Public Fields

	/// <summary>
	/// Reference to the static instance of the grid manager.
	/// </summary>
    private static GridManager mInstance;

    /// <summary>
    /// Type of game mode this level uses.
    /// </summary>
    public GameModeType GameModeType;

    /// <summary>
    /// Name of the level to transition to after level completion.
    /// </summary>
    public string NextLevelName;

    /// <summary>
    /// Name of this level music.
    /// </summary>
    public string LevelMusicCue = "LevelMusic";

    /// <summary>
    /// Type of level completion menu to use.
    /// </summary>
    public LevelCompleteMenuType LevelCompleteMenuType;

    /// <summary>
    /// Amount of time before first survivor block shows.
    /// </summary>
    public float StartDelay;

    /// <summary>
    /// Default time bonus data set, used if block scripts don't override.
    /// </summary>
    public TimeBonusData[] DefaultTimeBonusDataSet;

    /// <summary>
    /// Default survivor bonus data set, used if block scripts don't override.
    /// </summary>
    public SurvivorBonusData[] DefaultSurvivorBonusDataSet;

    /// <summary>
    /// Achievement to unlock on victory.
    /// </summary>
    public string VictoryAchievement;

    /// <summary>
    /// Leaderboard to post results on.
    /// </summary>
    public string LeaderboardName;

    /// <summary>
    /// Score manager that holds all score data and resets and loads from persistent data.
    /// </summary>
    private ScoreManager mScoreManager;

    /// <summary>
    /// Set once the music cue has been requested, so the cue is fetched at most once per level;
    /// stays false while debug mode is on.
    /// </summary>
    private bool mMusicStarted;

    /// <summary>
    /// Handle to the playing level music; null when no cue was fetched or LevelMusicCue is empty.
    /// </summary>
    private GameObject mMusicObject;

    #endregion
	
	#region Public Properties

	/// <summary>
	/// Gets the singleton.
	/// </summary>
	/// <value>The singleton.</value>
	public static GridManager Singleton
	{
		get
		{
			// Instance required for the game manager
			if (!mInstance)
			{
				// Falls back to a scene search when the cached instance is missing or destroyed,
				// since Unity's overloaded bool test treats destroyed objects as false.
				mInstance = FindObjectOfType(typeof(GridManager)) as GridManager;
				if (!mInstance)
				{
					// No game manager in the scene - build one up
					GameObject container = new GameObject();
					container.name = "GridManagerContainer";
					// A built container has no inspector data, so BlockTransitions and
					// SkirmishBlocks are null on it until assigned.
					mInstance = container.AddComponent(typeof(GridManager)) as GridManager;
				}
			}

			return mInstance;
		}
	}

    #endregion
	
	#region Unity Methods

	private void Awake()
	{
        Application.runInBackground = true;

        // Capacity only; the list is trimmed back to the current grid after every block
        // transition.
        mGameGrids = new List<GameGrid>(32);

        mScoreManager = new ScoreManager();

        // Checks every pair both ways, so each duplicate name is logged twice. It only warns and
        // does not stop loading. GetSkirmishBlock picks by index, not name.
        if (SkirmishBlocks != null && SkirmishBlocks.Length > 0)
        {
            for (int i = 0; i < SkirmishBlocks.Length; i++)
            {
                for (int j = 0; j < SkirmishBlocks.Length; j++)
                {
                    if (j == i)
                    {
                        continue;
                    }

                    if (SkirmishBlocks[j].Block.name == SkirmishBlocks[i].Block.name)
                    {
                        Debug.LogWarning("Duplicate SkirmishBlock name - " + SkirmishBlocks[j].Block.name);
                    }
                }
            }
        }
	}

    private void Start()
    {
        LoadLevel();
    }

    public ScoreManager ScoreManager
    {
        get
        {
            if (mScoreManager == null)
            {
                mScoreManager = new ScoreManager();
            }
            return mScoreManager;
        }
    }

	private void Update()
	{
        // Music starts on the first non-debug frame rather than in Awake, so the audio singletons
        // can exist first.
        if (!mMusicStarted && !PlayerStatus.Singleton.DebugMode)
        {
            mMusicStarted = true;

            if (!string.IsNullOrEmpty(LevelMusicCue))
            {
                mMusicObject = AudioSourceCueManager.Singleton.GetCue(LevelMusicCue, LevelAudioListener.Singleton.gameObject, true);
            }
        }

        // Runs every frame while debug mode is on, so music that started before debug was switched
        // on stays muted.
        if (PlayerStatus.Singleton.DebugMode && mMusicObject != null)
        {
            AudioSourceCueManager.Singleton.DisableCue(mMusicObject);
        }

        // Nothing below runs until the start delay has run out, including end-of-game requests and
        // pending tile moves.
        if (StartDelay > 0)
        {
            StartDelay -= Time.deltaTime;
            return;
        }

        // Victory or Defeat only raise a request, and the menus open here on a later frame. The
        // flag is cleared first so GameOver runs once per request.
        if (mGameEndRequest)
        {
            mGameEndRequest = false;

            GameOver(mGameVictoryState);
        }

        // A pause still lets a pending game over through, because that check happens above.
        if (GamePaused)
        {
            return;
        }

        // Check if all Tiles have ended moving.
        if (mTileMoving && NumMoving <= 0)
        {
            NumMoving = 0;
            mCurrentGrid.TileDropFinish();
            mTileMoving = false;
            AnimationManager.Singleton.UnpauseAll(mCurrentGrid);

            // Block scripts are told the drop finished only when TileMoveEnd returns false,
            // meaning no new tiles were pushed.
            if (!mCurrentGrid.TileMoveEnd(CurrentMoveType))
            {
                // New Tiles pushed when Tiles down
                foreach (BlockScript bs in mCurrentGrid.BlockScripts)
                {
                    bs.BoardDropComplete();
                }
            }
            CurrentMoveType = TileMoveType.None;
        }
        else if (mPreviousActionCount != mPlayerActions)
        {
            // Sends only the actions since the last report, e.g. 7 total with 5 already reported
            // sends 2.
            mCurrentGrid.PlayerActionCount(mPlayerActions - mPreviousActionCount);
            mPreviousActionCount = mPlayerActions;
        }

        if (mCurrentGrid != null)
        {
            mCurrentGrid.Update();
        }
	}

	#endregion

	#region Public

	/// <summary>
	/// Is any tile currently in motion?
	/// </summary>
	/// <value>True if one or more tiles are moving.</value>
	public bool TileMoving
	{
		get
		{
			return mTileMoving;	
		}
	}

    public void RestartBlock()
    {
        Debug.Log("Restarting block");

        ReloadBlock();

        UnpauseGame();
    }

	/// <summary>
	/// Used to add a tile currently in motion.
	/// </summary>
	/// <param name="time">Time it will take for the tile to stop.</param>
    public void AddMovingTile(float time, TileMoveType moveType)
	{
		// The move type is overwritten by each call, so the last caller's type is the one passed
		// to TileMoveEnd.
		mTileMoving = true;
		NumMoving++;
        CurrentMoveType = moveType;
	}

	/// <summary>
	/// Used to signal that a tile has stopped moving.
	/// </summary>
	public void ReportTileMoveComplete(Tile t)
	{
		// Does not clear mTileMoving; Update does that once the count reaches zero.
		NumMoving--;
        mCurrentGrid.TileStoppedMoving(t);
	}

    /// <summary>
    /// Returns if tiles should be updated on the current frame.
    /// </summary>
    /// <returns>Tiles should be updated this frame.</returns>
    public bool CanTilesUpdate()
    {
        return !mTileMoving;
    }

    /// <summary>
    /// Returns if grids should be updated on the current frame.
    /// </summary>
    /// <returns>Grids should be updated this frame.</returns>
    public bool CanGridUpdate()
    {
        if (GamePaused)
        {
            return false;
        }

        if (StartDelay > 0.0f)
        {
            return false;
        }

        if (mTileMoving)
        {
            return false;
        }

        // DropFreezes above zero holds the grid still even when no tile is moving.
        if (CurrentGrid == null || CurrentGrid.DropFreezes > 0)
        {
            return false;
        }

        return true;
    }

	/// <summary>
	/// Inform tiles check for updates after they move.
	/// </summary>
	public void AddUpdatingTile(Tile t)
	{
		if (!mUpdatingTiles.Contains(t))
		{
			mUpdatingTiles.Add(t);
		}
	}

	/// <summary>
	/// Remove a tile that was marked for updates after moving.
	/// </summary>
	/// <param name="t">The tile that finished updating and doesn't need to do any more checks.</param>
	public void RemoveUpdatingTile(Tile t)
	{
		mUpdatingTiles.Remove(t);
	}

	/// <summary>
	/// Check if any tiles were marked for updates after moving that still
	/// aren't done.
	/// </summary>
	/// <value>True if there is still one or more tiles that need to update after moving.</value>
	public bool TilesUpdating
	{
		get
		{
			return mUpdatingTiles.Count > 0;
		}
	}

    /// <summary>
    /// Number of actions the player has done so far.
    /// </summary>
    /// <value>The number of player moves.</value>
    public int PlayerActions
    {
        get
        {
            return mPlayerActions;
        }
    }

    /// <summary>
    /// Increment the number of player actions the player took.
    /// </summary>
    public void AddPlayerAction()
    {
        mPlayerActions++;
    }
    
    /// <summary>
    /// The current grid.
    /// </summary>
    public GameGrid CurrentGrid
    {
        get
        {
            return mCurrentGrid;
        }
    }

    public CampaignBlock CurrentBlock
    {
        get
        {
            return mCurrentBlock;
        }
    }

    private CampaignBlock GetSkirmishBlock()
    {
        // The array is sized for every block, and numIndexes tracks how many slots are filled.
        // Only the first numIndexes entries are valid.
        int[] indexes = new int[SkirmishBlocks.Length];
        int numIndexes = 0;
        for (int i = 0; i < SkirmishBlocks.Length; i++)
        {
            if (SkirmishBlocks[i].Used)
            {
                continue;
            }

            // MinBlock and MaxBlock are inclusive bounds on the transition index, e.g. MinBlock 2
            // and MaxBlock 4 allow indexes 2, 3 and 4.
            if (mTransitionIndex < SkirmishBlocks[i].MinBlock
                || mTransitionIndex > SkirmishBlocks[i].MaxBlock)
            {
                continue;
            }

            // A block laid out for other camera locations is not picked for this one.
            SurvivalBlockRestrictions restrictions = SkirmishBlocks[i].Block.GetComponent<SurvivalBlockRestrictions>();
            if (restrictions != null && !restrictions.CheckCameraLocation(mCurrentTransitionGroup))
            {
                continue;
            }

            indexes[numIndexes++] = i;
        }

        if (numIndexes == 0)
        {
            return null;
        }

        // Random.Range with int arguments excludes the upper bound, so this always selects a
        // filled slot.
        int randIndex = indexes[Random.Range(0, numIndexes)];

        // Used is never reset here, so each skirmish block appears at most once per run of this
        // component.
        SkirmishBlocks[randIndex].Used = true;
        return SkirmishBlocks[randIndex].Block;
    }

    private void BuildGrids(CameraTransitionGroup group)
    {
        mCurrentBlock = null;
        mCurrentGrid = null;

        // Every transition that carries a block builds a grid, and the last one built becomes
        // current.
        for (int i = 0; i < group.Transitions.Length; i++)
        {
            CameraTransitionObject cto = group.Transitions[i];
            CampaignBlock block = null;

            if (GameModeType == GameModeType.Campaign)
            {
                block = cto.gameObject.GetComponent<CampaignBlock>();
            }
            else
            {
                // If it is the last block, it is always a skirmish block
                if (i == group.Transitions.Length - 1 && mTransitionIndex < NumSkirmishBlocks)
                {
                    block = GetSkirmishBlock();

                    if (block == null)
                    {
                        Debug.LogError("Could not find a suitable skirmish block");
                    }
                    else
                    {
                        // The chosen block is reparented under the transition object and reset to
                        // its origin so it lines up with the camera stop.
                        block.transform.parent = cto.gameObject.transform;

                        block.transform.localEulerAngles = Vector3.zero;
                        block.transform.localPosition = Vector3.zero;
                    }
                }                
            }

            if (block != null)
            {
                // A restart of the block gives back the items held now.
                PlayerStatus.Singleton.SetItemSnapShot();
                mCurrentBlock = block;
                mCurrentGrid = new GameGrid();
                mCurrentGrid.LoadCityBlock(block.gameObject, block.Blueprint, block.transform.position);
                BlockScript[] scripts = block.GetComponents<BlockScript>();
                foreach (BlockScript bs in scripts)
                {
                    bs.StartBlockScript(mCurrentGrid);
                }
                mGameGrids.Add(mCurrentGrid);
            }
        }
    }

    public void ReloadBlock()
    {
        // Clears the end state first so TestVictoryDefeat can fire again on the reloaded block.
        mVictoryDefeatComplete = false;

        mCurrentGrid.ClearGrid();
        mCurrentBlock.gameObject.SendMessage("ResetBlock", SendMessageOptions.DontRequireReceiver);
        LevelStats.Singleton.ResetBlock();

        // snapFirst and usePrevious are both true, so the camera is placed on the previous
        // transition at once and the block is rebuilt in place.
        BeginCityBlockTransition(true, true);

        PlayerStatus.Singleton.ClearItem();
    }

    public void LoadLevel()
    {
        mTransitionIndex = 0;
        // A nonzero saved index resumes mid-level, so only the current block's stats are reset,
        // not the whole level's.
        if (GlobalData.LastTransitionIndex > 0)
        {
            mTransitionIndex = GlobalData.LastTransitionIndex;
            StartCoroutine(ResetCurrentBlockStats());
        }
        else
        {
            StartCoroutine(ResetLevelStats());
        }

        // wait for camera stuff
        StartCoroutine(WaitForCamera());
    }

    /// <summary>
    /// BeginCityBlockTransition uses CameraDolly.Singleton, so the transition waits until the dolly
    /// exists.
    /// </summary>
    private IEnumerator WaitForCamera()
    {
        while (CameraDolly.Singleton == null)
        {
            yield return 0;
        }

        if (mTransitionIndex > 0)
        {
            BeginCityBlockTransition(false, true);
        }
        else
        {
            BeginCityBlockTransition(true, false);
        }
    }

    private IEnumerator ResetCurrentBlockStats()
    {
        while (LevelStats.Singleton == null)
        {
            yield return 0;
        }

        LevelStats.Singleton.ResetBlock();
    }

    private IEnumerator ResetLevelStats()
    {
        while (LevelStats.Singleton == null)
        {
            yield return 0;
        }

        LevelStats.Singleton.ResetLevel();
    }

    private void BeginCityBlockTransition(bool snapFirst, bool usePrevious)
    {
        // mTransitionIndex must be below BlockTransitions.Length here, and callers check this
        // before calling.
        mCurrentTransitionGroup = BlockTransitions[mTransitionIndex];
        mCurrentTransitionGroup.StartTransitionGroup();

        // When resuming, the previous block's grid is rebuilt with all survivors so the outgoing
        // board looks complete during the slide.
        if (usePrevious && mCurrentTransitionGroup.PreviousTransition != null)
        {
            CameraDolly.Singleton.CameraEndPositionInstant = mCurrentTransitionGroup.PreviousTransition.transform.position;
            CameraDolly.Singleton.CameraEndRotationInstant = mCurrentTransitionGroup.PreviousTransition.transform.eulerAngles;

            CampaignBlock block = mCurrentTransitionGroup.PreviousTransition.gameObject.GetComponent<CampaignBlock>();
            if (block != null && block != mCurrentBlock)
            {
                mCurrentBlock = block;
                mCurrentGrid = new GameGrid();
                mCurrentGrid.LoadCityBlockAllSurvivors(block.gameObject, block.Blueprint, block.transform.position);
                mGameGrids.Add(mCurrentGrid);
            }
            // The camera was already placed on the previous transition, so snapping the first move
            // is turned off.
            snapFirst = false;
        }

        BuildGrids(BlockTransitions[mTransitionIndex]);

        BlockTransitions[mTransitionIndex].BeginCameraMove(snapFirst);
    }

    public void NextTransitionGroup()
    {
        mTransitionIndex++;

        if (BlockTransitions.Length <= mTransitionIndex)
        {
            Victory();
        }
        else
        {
            BeginCityBlockTransition(false, false);
        }
    }

    public void CityBlockTransitionComplete()
    {
        // Clears every grid except the newest one, and also skips grids that share the newest
        // grid's block so that block is not cleared.
        for (int i = 0; i < mGameGrids.Count - 1; i++)
        {
            if (mGameGrids[i].CampaignBlock == mGameGrids[mGameGrids.Count - 1].CampaignBlock)
            {
                continue;
            }

            mGameGrids[i].ClearGrid();
        }
        mGameGrids.Clear();
        // Re-adds mCurrentGrid, which can be null when no block was built for this group.
        mGameGrids.Add(mCurrentGrid);
        mCurrentTransitionGroup.EndTransitionGroup();
        AnimationManager.Singleton.UnpauseAll(mCurrentGrid);
        if (mCurrentBlock != null)
        {
            LevelStats.Singleton.SetBlockName(mCurrentBlock.name);
        }
    }

    public void CompleteCityBlock()
    {
        CompleteCityBlock(false);
    }

    public void CompleteCityBlock(bool skipBlock)
    {
        mCurrentGrid.BlockCompleted();

        PlayerStatus.Singleton.ClearItem();

        // Rewards are taken before the transition replaces mCurrentGrid, then given to the new
        // grid below.
        List<string> rewards = mCurrentGrid.TakeAllRewards();

        // Disable block scripts.
        BlockScript[] scripts = mCurrentBlock.GetComponents<BlockScript>();
        foreach (BlockScript bs in scripts)
        {
            bs.StopBlockScript();
            bs.BlockComplete();
        }

        BlockStats stats = null;
        if (mCurrentBlock != null)
        {
            stats = LevelStats.Singleton.DoBlockEndStats(mCurrentBlock, GameModeType);
        }

        // Advances before the bounds check, so finishing the last group leads to Victory instead
        // of another transition.
        mTransitionIndex++;

        if (BlockTransitions.Length <= mTransitionIndex)
        {
            Victory();
        }
        else
        {
            if (!PlayerStatus.Singleton.DebugMode)
            {
                AudioSourceCueManager.Singleton.GetCue("NewBlockStinger", LevelAudioListener.Singleton.gameObject, true);
            }

            AudioSourceCueManager.Singleton.GetCue("BoardSlideUp", LevelAudioListener.Singleton.gameObject, true);
            BeginCityBlockTransition(false, skipBlock);

            if (mCurrentGrid != null)
            {
                mCurrentGrid.GiveRewards(rewards);
            }

            if (GameModeType != GameModeType.Campaign)
            {
                GameObject go = mCurrentTransitionGroup.Transitions[mCurrentTransitionGroup.Transitions.Length-1].gameObject;
                if (go.GetComponent<BlockScoreText>() != null)
                {
                    go.GetComponent<BlockScoreText>().SetupScoreData(GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex], stats);
                }
            }

            if (mCurrentGrid != null)
            {
                LevelStats.Singleton.BlockComplete();
            }            

            // Saved so that LoadLevel can resume at this group after a reload.
            GlobalData.LastTransitionIndex = mTransitionIndex;
        }
    }

    /// <summary>
    /// Check if the game is finished.
    /// </summary>
    public bool GameEnd
    {
        get
        {
            return mVictoryDefeatComplete;
        }
    }

    public void RestartGrid()
    {

    }

    /// <summary>
    /// Test if the game has ended in a victory or defeat.
    /// </summary>
    public bool TestVictoryDefeat
    {
        get
        {
            // Blocks a second result after the game has ended, and holds off the check while tiles
            // are still settling.
            if (TilesUpdating || mVictoryDefeatComplete)
            {
                return false;
            }

            return true;
        }
    }

    public void GameOver(bool victory)
    {
        BlockStats score = LevelStats.Singleton.BuildFinalStats();

        if (victory)
        {
            StartVictoryScreenSlide(score);
            PlayerStatus.Singleton.DoVictoryAudio();
            PlayerStatus.Singleton.HidePauseButton();
        }
        else
        {
            StartLossScreenSlide(score);
            PlayerStatus.Singleton.DoDefeatAudio();
            PlayerStatus.Singleton.HidePauseButton();
        }
    }

    public bool UseVictoryCheer = true;

    public void Victory()
    {
        // Setting mVictoryDefeatComplete makes TestVictoryDefeat false from now on.
        mVictoryDefeatComplete = true;
        mGameVictoryState = true;
        mGameEndRequest = true;

        if (!string.IsNullOrEmpty(VictoryAchievement))
        {
            AchievementManager.Singleton.UnlockOnetimeAchievement(VictoryAchievement);
        }

        if (UseVictoryCheer && CurrentGrid != null)
        {
            CurrentGrid.VictoryCheer();
        }
    }

    public void CompleteLevel()
    {
        Victory();
    }

    public void Defeat()
    {
        mVictoryDefeatComplete = true;
        mGameVictoryState = false;
        mGameEndRequest = true;

        // Unlike Victory, this uses CurrentGrid without a null check.
        CurrentGrid.DefeatCheer();
    }

    private void StartVictoryScreenSlide(BlockStats score)
    {
        switch (LevelCompleteMenuType)
        {
            case LevelCompleteMenuType.ActComplete:
                GameMenuManager.Singleton.ActCompleteEnter();
                break;
            case LevelCompleteMenuType.SurvivalComplete:
                GameMenuManager.Singleton.SurvivalVictoryEnter();
                break;
            case LevelCompleteMenuType.ChapterComplete:
            default:
                GameMenuManager.Singleton.ChapterCompleteEnter();
                break;
        }
    }

    private void StartLossScreenSlide(BlockStats score)
    {
        switch (GameModeType)
        {
            case GameModeType.Campaign:
            default:
                GameMenuManager.Singleton.FailureEnter();
                break;
            case GameModeType.SurvivorBase:
                GameMenuManager.Singleton.SurvivalFailureEnter();
                GameMenuManager.Singleton.SurvivalFailureScoreSetText(score);
                GameMenuManager.Singleton.SurvivalFailureScoreEnter();
                break;
        }
    }

    public bool GamePaused
    {
        get
        {
            return mGamePaused;
        }
    }

    public void PauseGame()
    {
        // A time scale of zero also stops Time.deltaTime, so StartDelay stops counting down.
        Time.timeScale = 0.0f;
        mGamePaused = true;
    }

    public void UnpauseGame()
    {
        Time.timeScale = 1.0f;
        mGamePaused = false;
    }

	#endregion
}
