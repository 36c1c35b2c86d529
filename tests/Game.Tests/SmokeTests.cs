using Xunit;

public class SmokeTests : SceneTest
{
	[Fact]
	public void SwapSurroundsTheZombie()
	{
		Play("Campaign_01_01", "seconds 3", "tile 14", "down", "up", "tile 15", "down", "up", "seconds 2");
		Assert.Equal("CopTile", Grid.GridTiles[8].TileType);
	}
}
