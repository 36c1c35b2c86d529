/*
 * Unlocks the one-time "grenadeSurvivors" achievement when an applied index list holds exactly
 * five tiles that are all default friend types.
 */
#define USER_DEBUG
using System;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeTrackerElement : ItemElement
{
    public override void ApplyElement(List<int> indexes)
	{
		base.ApplyElement(indexes);
		if(AchievementManager.Singleton.IsUnlocked("grenadeSurvivors") == true )
		{
			return;
		}
		// Every tile must match, and each match adds one, so count reaches 5 only for lists of
		// exactly five.
		if(indexes.Count < 5)
		{
			return;
		}
		int count = 0;
		foreach(int ind in indexes)
		{
			Tile t = Item.GameGrid.GridTiles[ind];
			// A null or non-friend tile ends the check without unlocking.
			if(t == null){return;}
			string tileType = t.TileType;
			bool found = false;
			foreach(string s in GlobalData.DefaultFriendTypes)
			{
				if(s == tileType)
				{
					count++;
					found = true;
					break;
				}
			}
			if(found == false)
			{
				return;
			}
		}
		
		if(count == 5)
		{
			AchievementManager.Singleton.UnlockOnetimeAchievement("grenadeSurvivors");
		}
	}
}
