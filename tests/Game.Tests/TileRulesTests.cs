using UnityEngine;
using Xunit;

/// <summary>
/// Tiles as the board drives them: the states they take when a zombie attacks.
/// </summary>
public class TileRulesTests : SceneTest
{
	[Fact]
	public void IdleSurvivorStrugglesWithItsAttacker()
	{
		Play("Campaign_01_01", "seconds 3");
		Tile zombie = Grid.GridTiles[8];
		for (int i = 0; i < 600 && zombie.ActiveEvent == null; i++)
		{
			Run("frames 1");
		}
		Tile target = Grid.GridTiles[zombie.GetComponent<TileInfection>().InfectIndex];
		Assert.Contains("struggle", target.CurrentAnimation);
	}
}
