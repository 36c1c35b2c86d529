using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The board of a block as GridManager runs it on the frame loop, played through the console:
/// loading, swaps, surrounds, drops, infections, off-map attacks, and how a block is won or lost.
/// </summary>
public class GridTests : SceneTest
{
	/// <summary>
	/// Block01 of Campaign_01_01, as its blueprint lays it out.
	/// </summary>
	private static readonly string[] mFirstBlock = new string[] { "CSPLSC", "LPZPCL", "SCSPLS", "CLCSCP", "PCLZSL", "LSCCPC" };

	private static BlockStats Stats
	{
		get { return GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex]; }
	}

	private static int Count(string type)
	{
		return Array.FindAll(GridManager.Singleton.CurrentGrid.GridTiles, t => t != null && t.TileType == type).Length;
	}

	/// <summary>
	/// Loads Campaign_01_01 without running a frame, so its first block's blueprint can be changed
	/// before the grid manager loads it.
	/// </summary>
	private static BlockBlueprint LoadFirstBlueprint()
	{
		EngineHost.LoadScene("Campaign_01_01");
		return GridManager.Singleton.BlockTransitions[0].Transitions[0].GetComponent<CampaignBlock>().Blueprint;
	}

	/// <summary>
	/// Campaign_01_01 with seed 1 up to Block02 and its off-map zombie: the swap and a grenade on
	/// cell 27 clear the first block.
	/// </summary>
	private void PlayToBlock02()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Run(mSwap);
		Run("key Alpha1", "tile 27", "down", "up", "seconds 4");
	}

	/// <summary>
	/// Every cell holds its own tile, which knows its cell and stands on it.
	/// </summary>
	private void AssertSettled()
	{
		for (int i = 0; i < Grid.GridCount; i++)
		{
			Assert.Equal(i, Grid.GridTiles[i].GridIndex);
			Assert.Equal(Grid.GetPositionFromIndex(i), Grid.GridTiles[i].transform.position);
		}
	}

	[Fact]
	public void LoadingPutsTheBlueprintTilesInTheirCells()
	{
		Play("Campaign_01_01", "seconds 1");
		Assert.Equal("Block01", GridManager.Singleton.CurrentBlock.name);
		for (int i = 0; i < 36; i++)
		{
			Assert.Equal(LevelKit.TileType(mFirstBlock[i / 6][i % 6]), Grid.GridTiles[i].TileType);
		}
		AssertSettled();
	}

	/// <summary>
	/// Cells the blueprint leaves open get the starting tiles first, then tiles by weight.
	/// </summary>
	[Fact]
	public void LoadingFillsOpenCellsWithStartingTilesThenByWeight()
	{
		BlockBlueprint blueprint = LoadFirstBlueprint();
		blueprint.InitialTiles.RemoveAll(cell => cell.Row > 1);
		StartingTile zombies = new StartingTile();
		zombies.TileType = "ZombieTile";
		zombies.Count = 3;
		blueprint.StartingTiles.Add(zombies);
		blueprint.TileWeights.RemoveAll(weight => weight.TileType != "CivTile");
		Run("seconds 1");

		Assert.Equal("SoldierTile", Grid.GridTiles[3].TileType);
		Assert.Equal(3, Count("ZombieTile"));
		Assert.Equal(2 + 27, Count("CivTile"));
		AssertSettled();
	}

	[Fact]
	public void SwapExchangesTwoSurvivorsButNotAZombie()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Tile civ = Grid.GridTiles[0];
		Tile scientist = Grid.GridTiles[1];
		Run("tile 0", "down", "up", "tile 1", "down", "up", "seconds 1");
		Assert.Same(scientist, Grid.GridTiles[0]);
		Assert.Same(civ, Grid.GridTiles[1]);
		AssertSettled();
		Assert.Equal(1, Stats.NumTileMoves);

		Run("tile 8", "down", "up", "tile 14", "down", "up", "seconds 1");
		Assert.Equal("ZombieTile", Grid.GridTiles[8].TileType);
		Assert.Equal(1, Stats.NumTileMoves);
	}

	/// <summary>
	/// Four cops around the zombie of cell 8 kill it: its points, the kill and the surround counts.
	/// </summary>
	[Fact]
	public void SurroundKillsTheZombieAndScores()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Run(mSwap);
		Assert.Equal(1, Count("ZombieTile"));
		Assert.Equal(100, Stats.Score);
		Assert.Equal(1, Stats.ZombiesKilled);
		Assert.Equal("ZombieTile", Stats.TilesSurrounded[0].TileType);
		Assert.Equal(1, Stats.TilesSurrounded[0].Count);
		Assert.Equal("CopTile", Stats.SurrounderTypes[0].TileType);
		Assert.Equal(4, Stats.SurrounderTypes[0].Count);
		Assert.Null(Stats.SurrounderTypes[1]);
	}

	/// <summary>
	/// A zombie holding a surround reward gives its item to the player who surrounds it.
	/// </summary>
	[Fact]
	public void SurroundGivesTheItemTheTileHolds()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Scenes.Add<TileSurroundReward>(Grid.GridTiles[8].gameObject).ItemReward = "Tranq00";
		Run(mSwap);
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Tranq00"));
	}

	/// <summary>
	/// The block's tile destroy script empties its cells as the block loads: cell 30's soldier is
	/// gone and the column above falls in.
	/// </summary>
	[Fact]
	public void DestroyScriptEmptiesItsCellsAsTheBlockLoads()
	{
		UnityEngine.Random.seed = 1;
		EngineHost.LoadScene("Campaign_01_01");
		GameObject block = GridManager.Singleton.BlockTransitions[0].Transitions[0].gameObject;
		Scenes.Add<TileDestroyScript>(block).Indexes = new int[] { 30 };
		Run("seconds 3");
		for (int row = 1; row < 6; row++)
		{
			Assert.Equal(LevelKit.TileType(mFirstBlock[row - 1][0]), Grid.GridTiles[row * 6].TileType);
		}
		AssertSettled();
	}

	/// <summary>
	/// A grenade on cell 27 kills the column's three lowest tiles: the three above fall in order to
	/// the bottom and three new ones fill the top.
	/// </summary>
	[Fact]
	public void KilledTilesDropAndNewOnesFillTheTop()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Tile[] column = new Tile[] { Grid.GridTiles[3], Grid.GridTiles[9], Grid.GridTiles[15] };
		Run("key Alpha1", "tile 27", "down", "up", "seconds 3");
		Assert.Same(column[0], Grid.GridTiles[21]);
		Assert.Same(column[1], Grid.GridTiles[27]);
		Assert.Same(column[2], Grid.GridTiles[33]);
		foreach (int cell in new int[] { 3, 9, 15 })
		{
			Assert.DoesNotContain(Grid.GridTiles[cell], column);
		}
		AssertSettled();
		Assert.Equal(1, Count("ZombieTile"));
	}

	/// <summary>
	/// Both zombies turn a neighbour by eight seconds: the survivors lost and the infections count.
	/// </summary>
	[Fact]
	public void ZombieInfectsASurvivor()
	{
		UnityEngine.Random.seed = 3;
		Play("Campaign_01_01", "seconds 8");
		Assert.Equal(4, Count("ZombieTile"));
		Assert.Equal(2, Stats.SurvivorsLost);
		Assert.Equal("ZombieTile", Stats.ZombieInfectTypes[0].TileType);
		Assert.Equal(2, Stats.ZombieInfectTypes[0].Count);
	}

	/// <summary>
	/// Block02's off-map zombie walks in after three or four player actions and turns cell 12;
	/// it leaves the board's attackers and is due again.
	/// </summary>
	[Fact]
	public void OffmapZombieInfectsItsCellAndIsDueAgain()
	{
		PlayToBlock02();
		Assert.Equal("Block02", GridManager.Singleton.CurrentBlock.name);
		Assert.Equal("OffmapZombieTile", Grid.OffmapAttackers[0].TileType);

		for (int i = 0; i < 4; i++)
		{
			Run("tile 0", "down", "up", "tile 1", "down", "up", "seconds 1");
		}
		Run("seconds 3");
		Assert.Equal("ZombieTile", Grid.GridTiles[12].TileType);
		Assert.Empty(Grid.OffmapAttackers);
		Assert.Equal(1, Grid.NumOffmapAttackers);
	}

	/// <summary>
	/// Block02's off-map zombie, with no blocked idle clip, waits while a zombie stands in cell 12,
	/// on its walk and in its swing; once a civilian is back there it infects it.
	/// </summary>
	[Fact]
	public void OffmapZombieWithoutABlockedClipWaitsWhileItsCellIsAZombie()
	{
		PlayToBlock02();
		Tile attacker = Grid.OffmapAttackers[0];
		attacker.TileOffmapAggression.BlockedIdle = null;
		for (int i = 0; i < 4 && attacker.CurrentAnimation == "offmap_idle"; i++)
		{
			Run("tile 0", "down", "up", "tile 1", "down", "up", "seconds 0.5");
		}
		foreach (string clip in new string[] { "offmap_walk", "offmap_attack" })
		{
			for (int frame = 0; frame < 300 && attacker.CurrentAnimation != clip; frame++)
			{
				Run("frames 1");
			}
			Grid.ReplaceTile("ZombieTile", 12, null, string.Empty, string.Empty);
			Run("seconds 1");
			Assert.Contains(attacker, Grid.OffmapAttackers);
			Grid.ReplaceTile("CivTile", 12, null, string.Empty, string.Empty);
		}
		Run("seconds 3");
		Assert.Equal("ZombieTile", Grid.GridTiles[12].TileType);
		Assert.Empty(Grid.OffmapAttackers);
	}

	/// <summary>
	/// A capture-target block is won once every civilian is held by one side: not while the zombie
	/// of cell 27 stands beside the civilian of cell 33, but once a sniper has shot it.
	/// </summary>
	[Fact]
	public void CaptureTargetIsWonWhenEveryTargetIsCaptured()
	{
		UnityEngine.Random.seed = 1;
		BlockBlueprint blueprint = LoadFirstBlueprint();
		blueprint.VictoryCondition = VictoryConditionEnum.CaptureTarget;
		blueprint.CaptureTileTypes.Add("CivTile");
		Run("seconds 3");
		Assert.Equal("Block01", GridManager.Singleton.CurrentBlock.name);

		Run("key Alpha2", "tile 27", "down", "up", "seconds 2");
		Assert.Equal("Block02", GridManager.Singleton.CurrentBlock.name);
	}

	/// <summary>
	/// TilesPlacedBlock asks for cops at cells 2 and 3: while cell 2 is held empty the block is
	/// not won.
	/// </summary>
	[Fact]
	public void TilesPlacedIsNotWonWhileATargetCellIsEmpty()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		SkipTo("TilesPlacedBlock");
		Grid.AddReserveIndex(2);
		Grid.KillTile(2);
		Run("seconds 1");
		Assert.Null(Grid.GridTiles[2]);
		Assert.Equal("TilesPlacedBlock", GridManager.Singleton.CurrentBlock.name);
	}

	/// <summary>
	/// Attacks under way when the level is lost land on a board that stands still.
	/// </summary>
	[Fact]
	public void LostBoardTakesNoMoreInfections()
	{
		UnityEngine.Random.seed = 2;
		Play("Campaign_01_01", "seconds 3");
		while (!GridManager.Singleton.GameEnd)
		{
			Run("frames 1");
		}
		string[] lost = Array.ConvertAll(Grid.GridTiles, t => t.TileType);
		Run("seconds 20");
		Assert.Equal(lost, Array.ConvertAll(Grid.GridTiles, t => t.TileType));
	}

	/// <summary>
	/// The block is won when no zombie is left, not before; the level goes on to its next block.
	/// </summary>
	[Fact]
	public void ClearingTheZombiesWinsTheBlock()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Run(mSwap);
		Assert.Equal("Block01", GridManager.Singleton.CurrentBlock.name);

		Run("key Alpha1", "tile 27", "down", "up", "seconds 2");
		Assert.Equal("Block02", GridManager.Singleton.CurrentBlock.name);
		Assert.Equal(1, GlobalStats.BlockStats[0].BlockCompleted);
		Assert.False(GridManager.Singleton.GameEnd);
	}

	/// <summary>
	/// With the loss set at 7% zombies, the first infection (3 of 36) loses the level. The lost
	/// board stands still behind the failure menu: no more infections, kills or points.
	/// </summary>
	[Fact]
	public void ZombiePercentLosesTheLevel()
	{
		UnityEngine.Random.seed = 3;
		LoadFirstBlueprint().LossPercent = 0.07f;
		Run("seconds 3");
		Assert.False(GridManager.Singleton.GameEnd);

		Run("seconds 5", "show");
		Assert.True(GridManager.Singleton.GameEnd);
		Assert.Contains("menus: FailureMenu", mOutput.ToString());

		string[] lost = Array.ConvertAll(Grid.GridTiles, t => t.TileType);
		Run("seconds 30");
		Assert.Equal(lost, Array.ConvertAll(Grid.GridTiles, t => t.TileType));
		Assert.Equal(0, Stats.Score);
	}

	/// <summary>
	/// A last block that is both won (a capture target without targets) and lost (2 zombies of 36
	/// at a 5% loss) is judged won.
	/// </summary>
	[Fact]
	public void VictoryIsJudgedBeforeDefeat()
	{
		BlockBlueprint blueprint = LoadFirstBlueprint();
		GridManager.Singleton.BlockTransitions = new CameraTransitionGroup[] { GridManager.Singleton.BlockTransitions[0] };
		blueprint.VictoryCondition = VictoryConditionEnum.CaptureTarget;
		blueprint.LossPercent = 0.05f;
		Run("seconds 3", "show");
		Assert.True(GridManager.Singleton.GameEnd);
		Assert.Contains("menus: ChapterCompleteMenu", mOutput.ToString());
	}

	/// <summary>
	/// In drag mode the line drawn by a drag swap stays while the pointer is on the board and goes
	/// when the pointer leaves it, as the tile under it gets OnMouseExit.
	/// </summary>
	[Fact]
	public void DragLineGoesWhenThePointerLeavesTheBoard()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3", "button PauseButton", "seconds 1", "button PauseMenu_TileSelect", "button PauseMenu_Resume", "seconds 1");
		try
		{
			Assert.Equal(1, PlayerPrefs.GetInt(GlobalData.UseDragKey));
			Run("tile 0", "down", "tile 1", "frames 1", "up", "show");
			Assert.Contains("drag line: shown", mOutput.ToString());
			mOutput.GetStringBuilder().Clear();
			Run("mouse 5 5", "frames 1", "show");
			Assert.DoesNotContain("drag line", mOutput.ToString());
		}
		finally
		{
			PlayerPrefs.SetInt(GlobalData.UseDragKey, 0);
		}
	}

	/// <summary>
	/// BalanceBlock, a later block with an empty bottom row: half a second into it, survivors fall
	/// into all the empty cells in one go, and the empty cells make the top row.
	/// </summary>
	[Fact]
	public void SurvivorsFallIntoTheEmptyCellsOfALaterBlock()
	{
		Play("Campaign_01_01", "seconds 3");
		SkipTo("BalanceBlock");
		Run("seconds 1");
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal("InvisibleWildcard", Grid.GridTiles[i].TileType);
			Assert.NotEqual("InvisibleWildcard", Grid.GridTiles[30 + i].TileType);
		}
	}
}
