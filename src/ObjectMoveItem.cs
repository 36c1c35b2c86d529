/*
 * An item that moves an object across the grid block. UseItem sets start and end points from
 * offsets in the campaign block's space and starts a timer, FixedUpdate moves the object between
 * the points, and tiles struck by its trigger colliders receive ApplyElement through TileHit.
 * Targeted tiles become triggers when the item is used and turn solid again once hit. When the
 * timer runs out, the item is released, kills are reported, and hit tiles marked AlwaysTrigger
 * become triggers again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Object Move Item")]
public class ObjectMoveItem : Item
{
	public Vector3 StartPositionOffset;
	public Vector3 EndPositionOffset;
	public float Duration;
	public GameObject EffectChildObject;
	
	Vector3 TargetPosition;
	Vector3 StartPosition;
	
	/// <summary>
	/// Negative means idle; UseItem sets it to Duration, FixedUpdate counts it down and ResetBody
	/// puts it back.
	/// </summary>
	float RemainingTime = -1.0f;
	
	List<Tile> mHitTiles = new List<Tile>(8);

	protected override void ResetBody()
	{
		base.ResetBody();
		RemainingTime = -1.0f;
	}
	
	void FixedUpdate()
	{
		// A paused game freezes both the movement and the countdown.
		if (GridManager.Singleton.GamePaused)
		{
			return;
		}
		RemainingTime -= Time.fixedDeltaTime;
		
		if (RemainingTime > 0.0f)
		{
			// Progress runs from 0 to 1 as time drains; e.g. Duration 2 with 0.5 left gives
			// remainder 0.25 and puts the object 75% of the way to TargetPosition.
			float remainder = RemainingTime/Duration;
			transform.position = Vector3.Lerp(StartPosition, TargetPosition, (1.0f - remainder));
		}
		else
		{
			// Reached once the timer has run out; animations on this grid resume before the item
			// is released.
			AnimationManager.Singleton.UnpauseAll(mGameGrid);
			
			//we are done
			ItemManager.Singleton.SetItemUnused(this);
			LevelStats.Singleton.ItemKills(
				Blueprint.ItemType,
				mNumSurvivorKills,
				mNumZombieKills);
			
			foreach (Tile t in mHitTiles)
			{
				//sniper doesn't hit 
				if (t == null)
				{
					continue;
				}
				
				if (t.gameObject.active)
				{
					// Only tiles flagged AlwaysTrigger get their trigger back; other hit tiles
					// stay solid.
					if (t.collider != null && t.AlwaysTrigger)
					{
						t.collider.isTrigger = true;
					}
				}
			}
		}
	}
	
	public override bool UseItem( BlockObject blockObject )
	{
		if (Blueprint == null)
		{
			return false;
		}
		
		// This path charges the player without checking usesCost and does not turn the object 180
		// degrees.
		this.GameGrid = blockObject.GameGrid;
		mHitTiles.Clear();
		gameObject.SetActiveRecursively(true);

		PlayerStatus.Singleton.ItemUsed(this);
		LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		
		RemainingTime = Duration;

		transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;
		
		StartPosition = GameGrid.CampaignBlock.gameObject.transform.TransformPoint(StartPositionOffset);
		TargetPosition = GameGrid.CampaignBlock.gameObject.transform.TransformPoint(EndPositionOffset);
		
		Updating = true;
		
		PlaySound(transform.position);

		return true;
	}

	/// <summary>
	/// The effect child's authored local position is captured on first use, so later shifts start
	/// from it and do not add up.
	/// </summary>
	bool mEffectOffsetStored = false;
	Vector3 mEffectChildOffset;
	public override bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		if (Blueprint == null)
		{
			return false;
		}
		
		if (t != null)
		{
			this.GameGrid = t.GameGrid;
		}
		else
		{
			this.GameGrid = GridManager.Singleton.CurrentGrid;
		}
		
		mHitTiles.Clear();
		
			gameObject.SetActiveRecursively(true);

			if (usesCost)
			{
				PlayerStatus.Singleton.ItemUsed(this);
			}
			
			StartPosition = GameGrid.CampaignBlock.gameObject.transform.TransformPoint(StartPositionOffset);
			TargetPosition = GameGrid.CampaignBlock.gameObject.transform.TransformPoint(EndPositionOffset);
			
			if (usesCost)
			{
				LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
			}
			
			transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;
			//rotate for "uvs"
			transform.Rotate(0,180,0);
			
			RemainingTime = Duration;
		
		Updating = true;
		
		foreach (int index in itemIndexes)
		{
			// Targeted tiles and their child colliders become triggers before the move; TileHit
			// makes them solid again when they are struck.
			if (GameGrid.GridTiles[index] == null ||
				GameGrid.GridTiles[index].collider == null)
				{
					continue;
				}
			
			GameGrid.GridTiles[index].collider.isTrigger = true;
			if (GameGrid.GridTiles[index].ChildColliders != null)
			{
				foreach (Collider c in GameGrid.GridTiles[index].ChildColliders)
				{
					c.isTrigger = true;
				}
			}
			
		}
		
		// An extra index returned by GlobalData is set up the same way; a negative result means
		// there is none.
		int gorillaindex = GlobalData.GetGorillaIndex(mGameGrid, itemIndexes);
		if (gorillaindex >= 0)
		{
			GameGrid.GridTiles[gorillaindex].collider.isTrigger = true;
			if (GameGrid.GridTiles[gorillaindex].ChildColliders != null)
			{
				foreach (Collider c in GameGrid.GridTiles[gorillaindex].ChildColliders)
				{
					c.isTrigger = true;
				}
			}
		}
		
		if (EffectChildObject != null && itemIndexes.Count > 0)
		{
			Vector3 pos = GameGrid.GetPositionFromIndex(itemIndexes[0]);
			
			Vector3 local = GameGrid.CampaignBlock.gameObject.transform.InverseTransformPoint(pos);

			// This is the distance along the block's z axis from StartPositionOffset to the first
			// target; e.g. a start z of 10 and a target local z of 4 shift the effect child by 6.
			float offset = StartPositionOffset.z - local.z;

			if (mEffectOffsetStored == false)
			{
				mEffectOffsetStored = true;
				mEffectChildOffset = EffectChildObject.transform.localPosition;
			}
			
			EffectChildObject.transform.localPosition = new Vector3(mEffectChildOffset.x, mEffectChildOffset.y, mEffectChildOffset.z + offset);
		}
		PlaySound(transform.position);

		return true;
	}
	
	public override void TileHit(Collider collider)
	{
		base.TileHit(collider);
		
		Tile t = collider.gameObject.GetComponent<Tile>();
		
		// A collider with no live Tile may belong to a child object, so the parent and then the
		// grandparent are searched for a living tile.
		if (t == null || t.GetCurrentHealth() <= 0)
		{
			if (collider.transform.parent == null)
			{
				return;
			}

			Tile parentTile = collider.transform.parent.gameObject.GetComponent<Tile>();
			if (parentTile == null)
			{
				GameObject parentObject = collider.transform.parent.gameObject;
				if (parentObject.transform.parent != null)
				{
					parentTile = parentObject.transform.parent.gameObject.GetComponent<Tile>();
				}
			}
			
			if (parentTile == null || parentTile.GetCurrentHealth() <= 0)
			{
				return;
			}
			
			t = parentTile;
		}
		
		
		//don't double hit
		if (mHitTiles.Contains(t))
		{
			return;
		}
		
		// The struck tile and its child colliders become solid again, and together with mHitTiles
		// this keeps a tile from getting ApplyElement twice in one move.
		collider.isTrigger = false;
		foreach (Collider c in t.ChildColliders)
		{
			c.isTrigger = false;
		}
		mHitTiles.Add(t);
		
		// Elements on this object act on the struck tile and raise the kill counters checked just
		// below.
		SendMessage("ApplyElement", t, SendMessageOptions.DontRequireReceiver);
		
		// Once this item type's survivor kill counter reaches 8, a one-time achievement is
		// unlocked.
		if (Blueprint.ItemType == "AirStrike00" && NumSurvivorKills >= 8)
		{
			AchievementManager.Singleton.UnlockOnetimeAchievement("airStrikeSurvivors");
		}
	}
}
