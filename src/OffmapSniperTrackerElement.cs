using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Awards points itself for off-grid tiles, which have a negative GridIndex.
/// </summary>
public class OffmapSniperTrackerElement : ItemElement
{
    //TILE
	public override void ApplyElement(Tile t)
	{
		base.ApplyElement(t);
		//have to wrack points because we are tile accurate but our zombie doesn't go there	
		if (t.GridIndex < 0 &&
			t.PointsAwarded == false)
		{
            // The flag is set first so the points are added only once per tile.
            t.PointsAwarded = true;
			int points = t.GetPointValue();
            GridManager.Singleton.ScoreManager.CurrentScoreEvent.Score += points;
		}
	}
}
