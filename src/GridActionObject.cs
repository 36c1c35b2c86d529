using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A scripted grid action, registered by name in BlueprintManager and run by the grid: it replaces
/// the tile in a slot with a tile of TileType.
/// </summary>
[AddComponentMenu("Blueprint/Grid Action Object")]
public class GridActionObject : MonoBehaviour
{
	public string TileType;

	/// <summary>
	/// False when the index is outside the grid or its slot is empty.
	/// </summary>
	public bool DoAction(GameGrid grid, int index)
	{
		if (grid.GetTileAtIndex(index) == null)
		{
			return false;
		}

		grid.ReplaceTile(TileType, index, null, "", "");
		return true;
	}

	/// <summary>
	/// A random occupied slot, or -1 when every slot is empty.
	/// </summary>
	public int ChooseIndex(GameGrid grid)
	{
		List<int> occupied = new List<int>(grid.GridTiles.Length);
		grid.FindTilesExcluding(ref occupied, new List<string>());

		if (occupied.Count == 0)
		{
			return -1;
		}

		return occupied[Random.Range(0, occupied.Count)];
	}
}
