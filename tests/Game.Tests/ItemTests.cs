using Xunit;

/// <summary>
/// Each kind of item, used as the player uses it in Campaign_01_01, and its effect on the first
/// block: zombies in cells 8 and 27, survivors everywhere else.
/// </summary>
public class ItemTests : SceneTest
{
	/// <summary>
	/// Zombies infect and tiles drop at random: a fixed seed gives each test the same play.
	/// </summary>
	public ItemTests()
	{
		UnityEngine.Random.seed = 1;
	}

	/// <summary>
	/// Readies an item with the command given (key or item bar button), uses it on the cell and
	/// lets it play out.
	/// </summary>
	private void UseOn(string ready, int cell)
	{
		Play("Campaign_01_01", "seconds 3", ready, "tile " + cell, "down", "up", "seconds 3");
	}

	private static BlockStats Stats(int block)
	{
		return GlobalStats.BlockStats[block];
	}

	[Fact]
	public void GrenadeBlastsTheCrossAroundTheCell()
	{
		UseOn("key Alpha1", 8);
		Assert.Equal(1, Stats(0).ZombiesKilled);
		Assert.Equal(4, Stats(0).SurvivorsLost);
	}

	[Fact]
	public void SniperKillsOnlyTheZombieAimedAt()
	{
		UseOn("key Alpha2", 8);
		Assert.Equal(1, Stats(0).ZombiesKilled);
		Assert.Equal(0, Stats(0).SurvivorsLost);
		Assert.NotEqual("ZombieTile", Grid.GridTiles[8].TileType);
	}

	[Fact]
	public void MolotovBurnsTheZombieIntoACivilian()
	{
		UseOn("key Alpha3", 8);
		Assert.Equal(1, Stats(0).ZombiesKilled);
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
	}

	[Fact]
	public void LightningHurtsAndStunsTheZombie()
	{
		UseOn("button Lightning00Button", 8);
		Tile zombie = Grid.GridTiles[8];
		Assert.Equal("ZombieTile", zombie.TileType);
		Assert.Equal(50f, zombie.CurrentHealth);
		Assert.IsType<StunEvent>(zombie.ActiveEvent);
	}

	[Fact]
	public void AirStrikeSweepsTheWholeRow()
	{
		UseOn("button AirStrike00Button", 8);
		Assert.Equal(1, Stats(0).ZombiesKilled);
		Assert.Equal(5, Stats(0).SurvivorsLost);
	}

	/// <summary>
	/// The first block's chest fires the random crush at the zombies the grid finds: both fall and
	/// no survivor is hit.
	/// </summary>
	[Fact]
	public void RandomCrushHitsTheZombiesTheGridPicks()
	{
		Play("Campaign_01_01", "seconds 3", "mouse 778 517", "down", "up", "seconds 1");
		Assert.Equal(2, Stats(0).ZombiesKilled);
		Assert.Equal(0, Stats(0).SurvivorsLost);
	}

	[Fact]
	public void CureTurnsTheZombieBackIntoACivilian()
	{
		UseOn("button Cure00Button", 8);
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
		Assert.Equal(50, Stats(0).Score);
	}

	/// <summary>
	/// A click on a bar button, at the screen point show gives it, readies its item through the
	/// item camera: the bar gives way to the cancel button, and a tap on the zombie uses the item.
	/// </summary>
	[Fact]
	public void ClickedBarButtonReadiesItsItemForTheNextTap()
	{
		Play("Campaign_01_01", "seconds 3", "show");
		Assert.Contains("[Cure00Button 982 60]", mOutput.ToString());
		Run("click 982 60", "show");
		Assert.Contains("items (hidden):", mOutput.ToString());
		Run("tile 8", "down", "up", "seconds 3");
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
	}
}
