using UnityEngine;

public class FountainKillScript : BlockObject
{
	public int[] KillIndexes;

	public string FountainStartCue;
	public float FountainDamageAmount;
	public string FountainDamageType;
	public string FountainReplaceType;

	public GameObject Timeline;

	bool mActivated;

	public void TriggerFountain ()
	{
		// Fires once per reset; ResetObject clears the flag.
		if (mActivated)
		{
			return;
		}

		mActivated = true;

		if (!string.IsNullOrEmpty (FountainStartCue))
		{
			AudioSourceCueManager.Singleton.GetCue (FountainStartCue, gameObject);
		}

		float rad = gameObject.GetComponent<CapsuleCollider> ().radius;

		// these can potentially be scaled, so account for that (assume only scale uniformly)
		rad *= gameObject.transform.localScale.x;
		float rad2 = rad * rad;

		foreach (Tile t in GameGrid.OffmapAttackers)
		{
			// get distance from fountain to tile
			// we can just use the collider distance since the items are all the same size (UGH)
			Vector3 closestPos = collider.ClosestPointOnBounds (t.transform.position);

			// Squared distances are compared with the squared radius, which avoids a square root.
			float dist = Vector3.SqrMagnitude (closestPos - t.transform.position);

			if (dist <= rad2)
			{
				// take damage!
				t.AdjustHealth (-1f * FountainDamageAmount, FountainDamageType);
			}
		}

		foreach (int index in KillIndexes)
		{
			if (GameGrid.GridTiles[index] == null)
				continue;

			GameGrid.DamageTile (index, FountainDamageAmount, FountainDamageType);
			// Each damaged tile is queued to respawn as FountainReplaceType.
			GameGrid.AddRespawnTile (index, FountainReplaceType);
		}

		if (Timeline != null)
		{
			CinematicTimelineObject timeline = Timeline.GetComponent <CinematicTimelineObject>();

			timeline.BeginTimeline ();
		}
	}

	public override void ResetObject (GameGrid grid)
	{
		base.ResetObject (grid);

		mActivated = false;
	}
}
