/*
 * Plays an animation clip where an item is used, on a tile, a set of grid indexes or a block
 * object, and then applies the item's effect by sending "ApplyElement" messages to components on
 * the same object. UseItem records the targets, raises the grid's DropFreezes counter and starts
 * the clip. UpdateBody counts RemainingTime down from the clip length while the game isn't paused
 * and then calls DoItem. A "DoItem" clip event, for example one forwarded by
 * AnimationItemCallback, can call it earlier. RemoveFreeze then lowers DropFreezes and hands the
 * item back to ItemManager.
 */
#define USER_DEBUG
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Items/Animation Item")]
public class AnimationItem : Item
{
	public string[]	StartCue = null;
	public Animation	Animation;
	public AnimationClip	Clip;

	public int			ItemFrame;
	
	Vector3	mPosition;
	bool	mFinished = false;
	List<int>	mTargetIndexes = null;
	BlockObject	mTargetBlockObject = null;
	Tile		mTargetTile = null;
	float		RemainingTime = -1f;
	bool		mApplyTargetTile = true;
	bool		mItemDone = false;

    protected override void AwakeBody()
    {
        base.AwakeBody();
		// A positive ItemFrame adds a "DoItem" event to the clip at ItemFrame / frameRate seconds;
		// for example, frame 15 at 30 fps fires at 0.5 s. The name built from the clip and object
		// is recorded, so the event is added only once for that pair.
		if(ItemFrame > 0)
		{
			string aname = Clip.name + "_" + gameObject.name + "_AnimationItem_DoItem";
			if(TileEventAnimationManager.Singleton.AnimationAdded(aname) == false)
			{
				AnimationEvent ev = new AnimationEvent();
				ev.functionName = "DoItem";
				ev.time = ((float)ItemFrame) * (1.0f / Clip.frameRate);
				ev.messageOptions = SendMessageOptions.DontRequireReceiver;
				Clip.AddEvent(ev);
				TileEventAnimationManager.Singleton.AddAnimation(aname);
			}
		}
		// Both flags start set, so the item does nothing until ResetBody clears them for a new
		// use.
		mItemDone = true;
		mFinished = true;
	}

    protected override void ResetBody()
    {
        base.ResetBody();
		RemainingTime = -1f;
		mFinished = false;
		mApplyTargetTile = true;
		mTargetIndexes = null;
		mItemDone = false;
	}

    public void DoItem()
    {
		// DoItem runs at most once per use, whichever of the clip event or the timer reaches it
		// first.
		if(mItemDone == true){return;}
		mItemDone = true;
		if(mTargetIndexes != null)
		{
			// A non-negative index from GetGorillaIndex is appended to the same list that was
			// passed to UseItem.
			int gorillaIndex = GlobalData.GetGorillaIndex(GameGrid, mTargetIndexes);
			if(gorillaIndex >= 0)
			{
				mTargetIndexes.Add(gorillaIndex);
			}
			// If the target tile's index is already in the list, the tile is not sent again on its
			// own, so it is not applied twice.
			if(	mTargetIndexes.Count > 0 &&
				mTargetTile != null &&
				mTargetTile.GridIndex >= 0 &&
				mTargetIndexes.Contains(mTargetTile.GridIndex) == true)
			{
				mApplyTargetTile = false;
			}
			SendMessage("ApplyElement", mTargetIndexes, SendMessageOptions.DontRequireReceiver);
		}
		if(	mApplyTargetTile == true &&
			mTargetTile != null)
		{
			if(	mTargetTile.GridIndex < 0 ||
				mTargetIndexes.Contains(mTargetTile.GridIndex) == false)
			{
				SendMessage("ApplyElement", mTargetTile, SendMessageOptions.DontRequireReceiver);
			}
		}
		if(mTargetBlockObject != null)
		{
			SendMessage("ApplyElement", mTargetBlockObject, SendMessageOptions.DontRequireReceiver);
		}
    }
    protected override void UpdateBody()
	{
		base.UpdateBody();
		if(GridManager.Singleton.GamePaused == true) { return; }
		
		// Time only counts down while unpaused, so a pause delays the effect.
		RemainingTime -= Time.deltaTime;
		if(RemainingTime > 0){return;}

		// mFinished makes the completion, and so the DropFreezes decrement, happen once per use.
		if(mFinished == true){return;}
		mFinished = true;
		
		DoItem();
		
		StartCoroutine(RemoveFreeze());
	}
	
	
	IEnumerator RemoveFreeze()
	{
		yield return new WaitForSeconds(0.1f);
		// This balances the increment made in UseItem.
		GameGrid.DropFreezes--;
		ItemManager.Singleton.SetItemUnused(this);
	}
	

    public override bool UseItem(BlockObject blockObject)
	{
		if(Blueprint == null)
		{
			return false;
		}
		ResetItem();

		GameGrid = blockObject.GameGrid;
		GameGrid.DropFreezes++;
		
		gameObject.SetActiveRecursively(true);
		
		PlayerStatus.Singleton.ItemUsed(this);
		LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		
		// The timer runs for the whole clip, so the effect fires at the clip's end even without a
		// frame event.
		RemainingTime = Clip.length;

		mPosition = blockObject.transform.position;
		
		gameObject.transform.position = mPosition;
		gameObject.transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;

		mTargetIndexes = null;
		mTargetTile = null;
		mTargetBlockObject = blockObject;

		Updating = true;
		
		foreach(string c in StartCue)
		{
			AudioSourceCueManager.Singleton.GetCue(c, mPosition);
		}
		PlaySound(blockObject.transform.position);
		Animation.Play();
		return true;
	}
    public override bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		if(Blueprint == null)
		{
			return false;
		}
		ResetItem();

		// An InvisibleWildcard tile is rejected before DropFreezes is raised, so the counter stays
		// balanced.
		if(t != null && t.TileType == "InvisibleWildcard"){return false;}
		
		if(t != null)
		{
			GameGrid = t.GameGrid;
		}
		else
		{
			GameGrid = GridManager.Singleton.CurrentGrid;
		}
		GameGrid.DropFreezes++;
		
		gameObject.SetActiveRecursively(true);
		
		// When usesCost is false, neither PlayerStatus nor LevelStats records the use.
		if(usesCost == true)
		{
			PlayerStatus.Singleton.ItemUsed(this);
		}
		
		RemainingTime = Clip.length;

		// With no tile, the position comes from the first index, so itemIndexes must not be empty
		// then.
		mPosition = t != null ? t.transform.position : GameGrid.GetPositionFromIndex(itemIndexes[0]);
		
		gameObject.transform.position = mPosition;
		gameObject.transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;

		Animation.Play();
		
		if(usesCost == true)
		{
			LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		}

		mTargetTile = t;
		mTargetIndexes = itemIndexes;
		mTargetBlockObject = null;

		Updating = true;
		
		foreach(string c in StartCue)
		{
			AudioSourceCueManager.Singleton.GetCue(c, mPosition);
		}
		if(t != null)
		{
			PlaySound(t.transform.position);
		}
		else
		{
			PlaySound(GridManager.Singleton.CurrentGrid.GetPositionFromIndex(itemIndexes[0]));
		}
		return true;
	}
}
