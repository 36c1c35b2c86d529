using UnityEngine;

[AddComponentMenu("LevelScript/Force Infection Block Script")]
public class ForceInfectionScript : BlockScript 
{

	// Force the infection on this index day 1. Do to design decisions there is no nice way to do this outside of script code

	public int InfectIndex;

	protected override void BlockStartBody ()
	{
		base.BlockStartBody ();

		Tile tile = mGameGrid.GetTileAtIndex (InfectIndex);
		if (tile == null)
		{
			Debug.LogError ("Tile index invalide for ForceInfectionScript");
			return;
		}

		if (tile.TileInfection != null)
		{
			// Zero remaining moves is what forces the infection. Tiles without an infection
			// component are left alone.
			tile.TileInfection.SetInfectionMoves (0);
		}
	}
}
