using UnityEngine;
using Xunit;

/// <summary>
/// The course of Campaign_01_01: its chests, its blocks won one after the other up to the
/// chapter-complete menu, its defeat, the pause menu and the end menus.
/// </summary>
public class LevelFlowTests : SceneTest
{
	/// <summary>
	/// Where the chest of each block stands on screen, and the double touch that opens it.
	/// </summary>
	private static readonly string[] mOpenChest = new string[] { "mouse 778 517", "down", "up" };

	/// <summary>
	/// Zombies infect and tiles drop at random: a fixed seed gives each test the same play.
	/// </summary>
	public LevelFlowTests()
	{
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// The names of the menus on screen, as the host shows them.
	/// </summary>
	private string ShownMenus()
	{
		mOutput.GetStringBuilder().Clear();
		Run("show");
		foreach (string line in mOutput.ToString().Split('\n'))
		{
			if (line.StartsWith("menus: "))
			{
				return line.Substring(7).Trim();
			}
		}
		return string.Empty;
	}

	/// <summary>
	/// The tile types of the board, cell by cell.
	/// </summary>
	private string Board()
	{
		string board = string.Empty;
		foreach (Tile tile in Grid.GridTiles)
		{
			board += (tile == null ? "-" : tile.TileType) + " ";
		}
		return board;
	}

	private void WinLevel()
	{
		Play("Campaign_01_01", mWinLevel);
		SkipRest();
	}

	[Fact]
	public void ChestGivesItsItemOnce()
	{
		// The first chest's crush clears the first block; the second chest holds a grenade.
		Play("Campaign_01_01", "seconds 3");
		Run(mOpenChest);
		Run("seconds 3");
		Run(mOpenChest);
		Run("seconds 1");
		Run(mOpenChest);
		Run("seconds 1");
		Assert.Equal(2, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));
		Assert.Equal(1, GlobalStats.BlockStats[1].ChestsOpened);
	}

	[Fact]
	public void ClearingTheBlocksCompletesTheChapter()
	{
		WinLevel();
		Assert.Equal("ChapterCompleteMenu", ShownMenus());
	}

	[Fact]
	public void NextLevelLoadsTheLevelAfter()
	{
		WinLevel();
		Run("button ChapterComplete_NextLevel", "seconds 2");
		Assert.Equal("Campaign_02_05", Application.loadedLevelName);
		Assert.Equal("GorillaBlock", GridManager.Singleton.CurrentBlock.name);
	}


	[Fact]
	public void FailureRestartBlockPutsTheBlockBack()
	{
		Play("Campaign_01_01", "seconds 3");
		string start = Board();
		Run("seconds 22", "button Failure_RestartBlock", "seconds 2");
		Assert.Equal("none", ShownMenus());
		Assert.Equal(start, Board());
	}

	[Fact]
	public void PauseStopsTheGameUntilResumed()
	{
		Play("Campaign_01_01", "seconds 3", "button PauseButton", "seconds 1");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("PauseMenu", ShownMenus());
		string board = Board();
		Run("seconds 30");
		Assert.Equal(board, Board());

		Run("button PauseMenu_Resume", "seconds 1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("none", ShownMenus());
	}

	[Fact]
	public void PauseRestartBlockUndoesTheMoves()
	{
		Play("Campaign_01_01", "seconds 3");
		string start = Board();
		Run(mSwap);
		Assert.NotEqual(start, Board());
		Run("button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 2");
		Assert.Equal(start, Board());
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>
	/// Restarting Block02 gives back the items held when it began, the grenade used since
	/// included.
	/// </summary>
	[Fact]
	public void PauseRestartBlockGivesBackTheItemsHeldAtItsStart()
	{
		Play("Campaign_01_01", "seconds 3");
		Run(mOpenChest);
		Run("seconds 3");
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));
		Run("key Alpha1", "tile 27", "down", "up", "seconds 2");
		Assert.Equal(0, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));

		Run("button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 3");
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Cure00"));
	}

	/// <summary>
	/// TankerBlock's restart reloads the level: it resumes at the block with the items held when
	/// the block began.
	/// </summary>
	[Fact]
	public void RestartThatReloadsTheLevelGivesBackTheItemsHeldAtTheBlocksStart()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("TankerBlock");
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));
		Run("button Grenade00Button", "tile 8", "down", "up", "seconds 2");
		Assert.Equal(0, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));

		Run("button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 3");
		Assert.Equal("TankerBlock", GridManager.Singleton.CurrentBlock.name);
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Grenade00"));
	}

	/// <summary>
	/// A restarted block starts its stats from zero, under its own name.
	/// </summary>
	[Fact]
	public void PauseRestartBlockStartsItsStatsAgain()
	{
		Play("Campaign_01_01", "seconds 3");
		Run(mSwap);
		Assert.Equal(1, GlobalStats.BlockStats[0].NumTileMoves);
		Run("button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 3");
		BlockStats stats = GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex];
		Assert.Equal(0, stats.Score);
		Assert.Equal(0, stats.NumTileMoves);
		Assert.Equal("Block01", stats.BlockName);
	}

	[Fact]
	public void PauseRestartLevelStartsAgainFromTheFirstBlock()
	{
		Play("Campaign_01_01", "seconds 3");
		Run(mOpenChest);
		Run("seconds 3");
		Assert.Equal("Block02", GridManager.Singleton.CurrentBlock.name);
		Run("button PauseButton", "seconds 1", "button PauseMenu_RestartLevel", "seconds 3");
		Assert.Equal("Block01", GridManager.Singleton.CurrentBlock.name);
		Assert.True(Time.timeSinceLevelLoad < 4f);
	}

	/// <summary>
	/// The switch is kept in the player's preferences; pressing it twice leaves them as they were.
	/// </summary>
	[Fact]
	public void PauseTileSelectSwitchesTheTouchMode()
	{
		Play("Campaign_01_01", "seconds 3", "button PauseButton", "seconds 1");
		OnTouchDown touch = Object.FindObjectOfType(typeof(OnTouchDown)) as OnTouchDown;
		bool drag = touch.useDrag;
		Run("button PauseMenu_TileSelect");
		Assert.Equal(!drag, touch.useDrag);
		Assert.Equal(drag ? 0 : 1, PlayerPrefs.GetInt(GlobalData.UseDragKey));

		Run("button PauseMenu_TileSelect");
		Assert.Equal(drag, touch.useDrag);
		Assert.Equal(drag ? 1 : 0, PlayerPrefs.GetInt(GlobalData.UseDragKey));
	}

	[Fact]
	public void PauseMainMenuLeavesTheLevel()
	{
		Play("Campaign_01_01", "seconds 3", "button PauseButton", "seconds 1", "button PauseMenu_MainMenu", "seconds 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}
}
