/*
 * Kills the tile at each of Indexes on whatever grid the caller passes.
 */
using UnityEngine;

[AddComponentMenu("LevelScript/Tile Destroy Script")]
public class TileDestroyScript : MonoBehaviour
{
	public int[] Indexes;
	
	public void DoDestroyIndexes(GameGrid grid)
	{
		foreach(int i in Indexes)
		{
			grid.KillTile(i);
		}
	}
}
