using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Items used as the game uses them: instant items from the chests and the pillar slam, a dart
/// whose cells run off the board, a strike past an empty cell, items aimed at a chest or given no
/// cells, items a tile's lifetime fires at its cell.
/// </summary>
public class ItemRulesTests : SceneTest
{
	private BlockStats Stats
	{
		get { return GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex]; }
	}

	[Fact]
	public void InstantDropHitsCellZero()
	{
		Play("Campaign_01_01", "seconds 3");
		PlayerStatus.Singleton.UseInstantItem(0, "FallingExploda", false);
		Run("seconds 0.5");
		Assert.Equal(1, Stats.SurvivorsLost);
	}

	[Fact]
	public void InstantItemGoesBackToThePoolOnce()
	{
		Play("Campaign_01_01", "seconds 3");
		PlayerStatus.Singleton.UseInstantItem(-1, "Cure00", false);
		Assert.NotSame(ItemManager.Singleton.GetItem("Cure00"), ItemManager.Singleton.GetItem("Cure00"));
	}

	[Fact]
	public void InstantAirStrikeSweepsItsRow()
	{
		Play("Campaign_01_01", "seconds 3");
		PlayerStatus.Singleton.UseInstantItem(14, "AirStrike00", false);
		Run("frames 1");
		Assert.Equal(0, Stats.SurvivorsLost);
		Run("seconds 2");
		Assert.Equal(6, Stats.SurvivorsLost);
	}

	[Fact]
	public void InstantItemHitsItsCellWhileTheCursorIsElsewhere()
	{
		// The sniper readied over cell 20 holds the single-cell cursor the drop also uses.
		Play("Campaign_01_01", "seconds 3", "key Alpha2", "tile 20", "frames 2");
		PlayerStatus.Singleton.UseInstantItem(3, "FallingExploda", false);
		Run("seconds 0.5");
		Assert.Equal(1, Stats.SurvivorsLost);
	}

	/// <summary>
	/// A dart whose cells hold one off the board fells the zombie of cell 8 all the same.
	/// </summary>
	[Fact]
	public void DartSkipsACellOffTheBoard()
	{
		Play("Campaign_01_01", "seconds 3");
		Item dart = ItemManager.Singleton.GetItem("Tranq00");
		dart.UseItem(Grid.GridTiles[8], new List<int>(new int[] { -1, 8 }), false);
		Run("seconds 1");
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
	}

	/// <summary>
	/// The sniper's kill in cell 29 leaves it empty while the lightning aimed at cell 28 holds the
	/// drop: the strike passes the empty cell and stuns the zombie of cell 27 after it.
	/// </summary>
	[Fact]
	public void LightningStunsPastACellLeftEmpty()
	{
		Play("Campaign_01_01", "seconds 3", "key Alpha2", "tile 29", "down", "up", "seconds 0.3");
		Run("button Lightning00Button", "tile 28", "down", "up", "seconds 0.5");
		Assert.IsType<StunEvent>(Grid.GridTiles[27].ActiveEvent);
	}

	/// <summary>
	/// A grenade thrown at Block02's chest, a block away from the world's origin, bursts on it.
	/// </summary>
	[Fact]
	public void GrenadeAtABlockObjectBurstsOnIt()
	{
		Play("Campaign_01_01", "seconds 3");
		SkipTo("Block02");
		BlockObject chest = GridManager.Singleton.CurrentBlock.GetComponentInChildren<PlacedTreasureBlockObject>();
		ItemManager.Singleton.GetItem("Grenade00").UseItem(chest);
		Run("seconds 0.6");
		List<Vector3> bursts = new List<Vector3>();
		foreach (ParticleEffect effect in Object.FindObjectsOfType(typeof(ParticleEffect)))
		{
			if (effect.gameObject.active && effect.name == "Explosion")
			{
				bursts.Add(effect.transform.position);
			}
		}
		Assert.Equal(new Vector3[] { chest.transform.position }, bursts);
	}

	/// <summary>
	/// A molotov dropped on the first block's chest burns the chest's 100 health away.
	/// </summary>
	[Fact]
	public void MolotovOnABlockObjectTakesItsHealth()
	{
		Play("Campaign_01_01", "seconds 3");
		BlockObject chest = GridManager.Singleton.CurrentBlock.GetComponentInChildren<PlacedTreasureBlockObject>();
		ItemManager.Singleton.GetItem("Molotov00").UseItem(chest);
		Run("seconds 1");
		Assert.Equal(0f, chest.CurrentHealth);
	}

	/// <summary>
	/// A molotov dropped on the zombie of cell 8 with no list of cells burns it into a civilian,
	/// and the board is free to drop again.
	/// </summary>
	[Fact]
	public void MolotovWithoutCellsBurnsItsTile()
	{
		Play("Campaign_01_01", "seconds 3");
		ItemManager.Singleton.GetItem("Molotov00").UseItem(Grid.GridTiles[8], null, false);
		Run("seconds 2");
		Assert.Equal("CivTile", Grid.GridTiles[8].TileType);
		Assert.Equal(0, Grid.DropFreezes);
	}

	[Fact]
	public void LifetimeDropFallsOnTheTilesCell()
	{
		Play("Campaign_01_01", "seconds 3");
		Expire(14, "Molotov00");
		Run("seconds 0.3");
		Vector3 cell = Grid.GetPositionFromIndex(14);
		Vector3 drop = Fired("Molotov00").transform.position;
		Assert.Equal(new Vector2(cell.x, cell.z), new Vector2(drop.x, drop.z));
	}

	[Fact]
	public void LifetimeLightningStrikesTheTilesCell()
	{
		Play("Campaign_01_01", "seconds 3");
		Expire(14, "Lightning00");
		Run("seconds 0.3");
		Assert.Equal(Grid.GetPositionFromIndex(14), Fired("Lightning00").transform.position);
	}

	/// <summary>
	/// Gives the tile of the cell a lifetime that ends at once and fires the item at its cell.
	/// </summary>
	private void Expire(int index, string item)
	{
		TileLifetime lifetime = Grid.GridTiles[index].gameObject.AddComponent<TileLifetime>();
		lifetime.Lifetime = 0.1f;
		lifetime.SetLifetime(0.1f);
		lifetime.LifetimeInstantItem = item;
	}

	private static Item Fired(string itemType)
	{
		foreach (Item item in Object.FindObjectsOfType(typeof(Item)))
		{
			if (item.gameObject.active && item.ItemType == itemType)
			{
				return item;
			}
		}
		return null;
	}
}
