using UnityEngine;
using Xunit;

/// <summary>
/// The boss level Campaign_02_05 (the gorilla, then the T-Rex, then blocks of level scripts) and
/// the survival level TownHallSurvival, whose skirmish blocks come at random: seed 1 gives
/// Skirmish01 then Skirmish02.
/// </summary>
public class BossAndSurvivalTests : SceneTest
{
	/// <summary>
	/// Zombies infect and tiles drop at random: a fixed seed gives each test the same play.
	/// </summary>
	public BossAndSurvivalTests()
	{
		UnityEngine.Random.seed = 1;
	}

	private int Zombies()
	{
		int count = 0;
		foreach (Tile tile in Grid.GridTiles)
		{
			if (tile != null && tile.TileType == "ZombieTile")
			{
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// Whether the menu's enter clip holds it on screen.
	/// </summary>
	private static bool Shown(GameObject menu, AnimationClip enterClip)
	{
		return menu.animation.IsPlaying(enterClip.name);
	}

	/// <summary>
	/// The text of a value of a block score panel.
	/// </summary>
	private static string PanelText(string panel, string value)
	{
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (go.name == panel)
			{
				return go.transform.Find(value).GetComponent<TextMesh>().text;
			}
		}
		return null;
	}

	/// <summary>
	/// Clears Skirmish01 (zombies in cells 27 and 8) with its grenade and sniper.
	/// </summary>
	private void ClearFirstSkirmish()
	{
		Play("TownHallSurvival", "seconds 3");
		Assert.Equal("Skirmish01", GridManager.Singleton.CurrentBlock.name);
		Run("key Alpha1", "tile 27", "down", "up", "seconds 1", "key Alpha2", "tile 8", "down", "up", "seconds 4");
	}

	[Fact]
	public void GorillaGroundPoundsWhenHurtDownTo800()
	{
		Play("Campaign_02_05", "seconds 3", "key Alpha2", "tile 14", "down", "up", "seconds 2");
		Tile gorilla = Grid.GridTiles[14];
		Assert.Equal(900f, gorilla.CurrentHealth);
		Assert.Equal(1, Zombies());

		// The grenade's 100 brings it to 800: the pound infects 10% of the 31 survivors, rounded up.
		Run("key Alpha1", "tile 14", "down", "up", "seconds 3");
		Assert.Equal(800f, gorilla.CurrentHealth);
		Assert.Equal(5, Zombies());
		Assert.Equal("gorilla_idle_hurt", gorilla.IdleAnimationClips[0].name);
	}

	/// <summary>
	/// The boss and its body cells stay where they are when the cells below them are emptied.
	/// </summary>
	[Fact]
	public void GorillaStaysInPlaceWhenItsColumnDrops()
	{
		Play("Campaign_02_05", "seconds 3", "key Alpha2", "tile 26", "down", "up", "seconds 2");
		Assert.Equal("BossZombieTile01", Grid.GridTiles[14].TileType);
		foreach (int body in new int[] { 8, 9, 15 })
		{
			Assert.Equal("InvisibleZombieTileInvulnerable", Grid.GridTiles[body].TileType);
		}
	}

	/// <summary>
	/// After ten player actions the gorilla attacks a survivor of its ring, with the event of the
	/// target's side: with only the row above it left to attack, the north event.
	/// </summary>
	[Fact]
	public void GorillaAttacksTheRowAboveWithItsNorthEvent()
	{
		Play("Campaign_02_05", "seconds 3");
		foreach (int ring in new int[] { 7, 10, 13, 16, 19, 20, 21, 22 })
		{
			Grid.ReplaceTile("InvisibleWildcard", ring, null, string.Empty, string.Empty);
		}
		for (int action = 0; action < 10; action++)
		{
			GridManager.Singleton.AddPlayerAction();
		}
		Run("frames 2");
		Assert.Equal("InfectNorth", Grid.GridTiles[14].ActiveEvent.TileEventName);
	}

	/// <summary>
	/// The gorilla block is skipped as the game's skip does; the T-Rex comes in with the camera
	/// move and infects a survivor of its ring after three or four player actions (four with seed
	/// 1: the cop east of it, in cell 16).
	/// </summary>
	[Fact]
	public void TRexComesInAndInfectsItsRing()
	{
		Play("Campaign_02_05", "seconds 3");
		GridManager.Singleton.CompleteCityBlock();
		Run("seconds 1.5");
		Assert.Equal("TRexTile01", Grid.GridTiles[20].TileType);
		foreach (int body in new int[] { 14, 15, 21 })
		{
			Assert.Equal("InvisibleZombieTileInvulnerable", Grid.GridTiles[body].TileType);
		}

		for (int move = 0; move < 4; move++)
		{
			Assert.Equal("CopTile", Grid.GridTiles[16].TileType);
			Run("tile 0", "down", "up", "tile 1", "down", "up", "seconds 0.4");
		}
		Run("seconds 2");
		Assert.Equal("ZombieTile", Grid.GridTiles[16].TileType);
	}

	/// <summary>
	/// The wizard block's gorilla, in cell 14, casts its shield within five seconds of coming; a
	/// grenade's hit drops it for a second.
	/// </summary>
	[Fact]
	public void WizardGorillaShieldDropsForASecondUnderAGrenade()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("WizardBlock");
		Run("seconds 5");
		GameObject gorilla = Grid.GridTiles[14].gameObject;
		Run("key Alpha1", "tile 14", "down", "up", "seconds 0.7");
		Assert.Empty(gorilla.GetComponentsInChildren<ParticleEffect>());
		Run("seconds 1");
		Assert.Single(gorilla.GetComponentsInChildren<ParticleEffect>());
	}

	/// <summary>
	/// A sniper's hit on the gorilla before its first cast raises its shield at once, which the
	/// cast keeps.
	/// </summary>
	[Fact]
	public void WizardGorillaHitBeforeItsCastWearsOneShield()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("WizardBlock");
		Run("key Alpha2", "tile 14", "down", "up", "seconds 5");
		Assert.Single(Grid.GridTiles[14].GetComponentsInChildren<ParticleEffect>());
	}

	/// <summary>
	/// The gorilla's shield goes back to the pool once as the block restarts: the pool hands out
	/// none that a wizard still wears.
	/// </summary>
	[Fact]
	public void WizardShieldGoesBackToThePoolOnceOnARestart()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("WizardBlock");
		Run("seconds 5", "button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 5");
		Assert.False(ParticleEffectManager.Singleton.GetEffect("WizardShield").gameObject.active);
	}

	/// <summary>
	/// The wizard zombies' shields go back to the pool once as the block restarts, their tiles
	/// reused: after three restarts the pool hands out none that a wizard still wears.
	/// </summary>
	[Fact]
	public void WizardZombieShieldsGoBackToThePoolOnceOnRestarts()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("WizardBlock");
		for (int i = 0; i < 3; i++)
		{
			Run("seconds 5", "button PauseButton", "seconds 1", "button PauseMenu_RestartBlock");
		}
		Run("seconds 5");
		// The next two shields the pool hands out: neither is one a wizard wears.
		Assert.False(ParticleEffectManager.Singleton.GetEffect("WizardShield").gameObject.active);
		Assert.False(ParticleEffectManager.Singleton.GetEffect("WizardShield").gameObject.active);
	}

	/// <summary>
	/// Campaign_02_05's generator block, which follows the sniper block, asks for its corner cells
	/// 0 and 5 held by civilians and by cops, once each in an order it draws, also when the block is
	/// restarted before the first is done: held by civilians, then by cops (the order seed 2 draws
	/// from the sniper block on), the generator comes on.
	/// </summary>
	[Fact]
	public void GeneratorAsksForEachColourOnceAfterARestart()
	{
		Play("Campaign_02_05", "seconds 3");
		SkipTo("SniperBlock");
		UnityEngine.Random.seed = 2;
		Run("button SkipButton", "seconds 2");
		GeneratorSimonScript generator = GridManager.Singleton.CurrentBlock.GetComponent<GeneratorSimonScript>();
		Run("seconds 1", "button PauseButton", "seconds 1", "button PauseMenu_RestartBlock", "seconds 3");
		foreach (string type in new string[] { "CivTile", "CopTile" })
		{
			foreach (int side in new int[] { 1, 6, 4, 11 })
			{
				Grid.ReplaceTile(type, side, null, string.Empty, string.Empty);
			}
			Run("seconds 0.5");
		}
		Assert.True(generator.EnableWithCaptureObjects[0].active);
	}

	[Fact]
	public void SkirmishBlocksComeToTheCameraStopsWithTheirItems()
	{
		ClearFirstSkirmish();
		CampaignBlock block = GridManager.Singleton.CurrentBlock;
		Assert.Equal("Skirmish02", block.name);
		Assert.Equal(LevelKit.BlockSpacing, block.transform.position.x);
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Lightning00"));
		Assert.Equal(1, PlayerStatus.Singleton.GetUseableItemCount("Cure00"));
	}

	/// <summary>
	/// Seed 2 picks Skirmish02 first among all the skirmish blocks; it is laid out for the second
	/// stop only, so the first stop gets Skirmish01.
	/// </summary>
	[Fact]
	public void SkirmishBlockComesOnlyToTheCameraStopItAllows()
	{
		UnityEngine.Random.seed = 2;
		Play("TownHallSurvival", "seconds 3");
		Assert.Equal("Skirmish01", GridManager.Singleton.CurrentBlock.name);
	}

	[Fact]
	public void SecondStopScorePanelShowsTheFirstBlock()
	{
		ClearFirstSkirmish();
		Assert.Equal("2", PanelText("SurvivalStop02", "ZombiesKilled"));
		Assert.Equal("500", PanelText("SurvivalStop02", "VictoryBonus"));
		Assert.Equal("1", PanelText("SurvivalStop02", "Round"));
	}

	/// <summary>
	/// Skirmish02 is won by curing the zombie of cell 7 and surrounding the one of cell 21 with
	/// civilians (swapping cells 9 and 15).
	/// </summary>
	[Fact]
	public void WinningBothSkirmishesOpensTheSurvivalVictoryMenu()
	{
		ClearFirstSkirmish();
		Run("button Cure00Button", "tile 7", "down", "up", "seconds 1", "tile 9", "down", "up", "tile 15", "down", "up", "seconds 5");
		GameMenuManager menus = GameMenuManager.Singleton;
		Assert.True(Shown(menus.SurvivalVictoryMenu, menus.SurvivalVictoryEnterClip));
	}

	[Fact]
	public void LosingASkirmishOpensTheSurvivalFailureMenuAndScore()
	{
		Play("TownHallSurvival", "seconds 30");
		GameMenuManager menus = GameMenuManager.Singleton;
		Assert.True(Shown(menus.SurvivalFailureMenu, menus.SurvivalFailureEnterClip));
		Assert.True(Shown(menus.SurvivalFailureScore, menus.SurvivalFailureScoreEnterClip));
		Assert.Equal("1", PanelText("SurvivalFailureScore", "Round"));
	}
}
