/*
 * Drops an item's object from a start position to a target position over Duration seconds, easing
 * its position and optionally its scale. On landing it sends "ApplyElement" messages for its
 * targets, plays an impact effect and audio, sends "EndElement" and reports kills. UseItem picks
 * the positions, raises the grid's DropFreezes counter and sends "StartElement". UpdateBody
 * animates the drop and completes it once. RemoveFreeze lowers the counter and returns the item to
 * ItemManager.
 */
#define USER_DEBUG
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("Items/Drop Item")]
public class DropItem : Item
{
	public Vector3	DropOffset;
	public Vector3	TargetOffset;
	public float	Duration;
	public float	ImpactAudioPitch = 1.0f;
	
	public string	ImpactEffect;
	public float	ImpactEffectDuration;
	public Vector3	ImpactEffectOffset;
	
	public AudioClip	ImpactAudioClip;
	public string		ImpactAudioCue;

	bool		mFinished = false;
	float		RemainingTime = -1f;
	Vector3	TargetPosition;
	Vector3	StartPosition;
	List<int>	mTargetIndexes = null;
	BlockObject	mTargetBlockObject = null;
	Tile		mTargetTile = null;
	
	bool		mApplyTargetTile = true;
	
	public Vector3	StartScale;
	public Vector3	EndScale;
	
	bool	mUpdateScale = false;

    protected override void StartBody()
    {
        base.StartBody();
		// Scaling is decided once at start; equal scales skip the per-frame scale interpolation.
		if(StartScale != EndScale){mUpdateScale = true;}
	}

    protected override void ResetBody()
    {
        base.ResetBody();
		RemainingTime = -1f;
		mFinished = false;
		mApplyTargetTile = true;
		mTargetIndexes = null;
	}

    protected override void UpdateBody()
	{
		base.UpdateBody();
		if(GridManager.Singleton.GamePaused == true) { return; }
		
		RemainingTime -= Time.deltaTime;
		if(RemainingTime > 0)
		{
			// percent falls from 1 to 0; for example, Duration 2 with 0.5 s left gives percent
			// 0.25, so the object is 75% of the way there.
			float percent = (RemainingTime / Duration);
			transform.position = Vector3.Lerp(StartPosition, TargetPosition, 1.0f - percent);
			
			if(mUpdateScale == true)
			{
				transform.localScale = Vector3.Lerp(StartScale, EndScale, 1.0f - percent);
			}
			
			return;
		}

		if(mFinished == true){return;}
		// Snapping to the exact end values removes any leftover gap from the last interpolated
		// frame.
		transform.position = TargetPosition;
		transform.localScale = EndScale;
		mFinished = true;
		if(mTargetIndexes != null)
		{
			int gorillaIndex = GlobalData.GetGorillaIndex(mGameGrid, mTargetIndexes);
			if(gorillaIndex >= 0)
			{
				mTargetIndexes.Add(gorillaIndex);
			}
			// The target tile is skipped if its index is already in the list, so it is not applied
			// twice.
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
				mTargetIndexes == null ||
				mTargetIndexes.Contains(mTargetTile.GridIndex) == false)
			{
				SendMessage("ApplyElement", mTargetTile, SendMessageOptions.DontRequireReceiver);
			}
		}
		if(mTargetBlockObject != null)
		{
			SendMessage("ApplyElement", mTargetBlockObject, SendMessageOptions.DontRequireReceiver);
		}
		// The impact effect plays only when it has a positive duration.
		if(	ImpactEffect != string.Empty &&
			ImpactEffectDuration > 0)
		{
			ParticleEffectManager.Singleton.PlayEffectAtLocation(ImpactEffect, TargetPosition + ImpactEffectOffset, ImpactEffectDuration);
		}
		if(ImpactAudioClip != null)
		{
			// The shared ItemAudioSource is looked up in the scene on each impact, and its pitch
			// is set before the clip plays.
			ItemAudioSource i = FindObjectOfType(typeof(ItemAudioSource)) as ItemAudioSource;
			i.audio.pitch = ImpactAudioPitch;
			i.audio.PlayOneShot(ImpactAudioClip);
		}
		if(ImpactAudioCue != string.Empty)
		{
			AudioSourceCueManager.Singleton.GetCue(ImpactAudioCue, transform.position);
		}
		SendMessage("EndElement", this, SendMessageOptions.DontRequireReceiver);

		// Kill counts are reported after the ApplyElement messages have been sent.
		LevelStats.Singleton.ItemKills(Blueprint.ItemType, mNumSurvivorKills, mNumZombieKills);
		
		StartCoroutine(RemoveFreeze());
	}
	
	
	IEnumerator RemoveFreeze()
	{
		yield return new WaitForSeconds(0.1f);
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
		
		RemainingTime = Duration;
		
		// A block-object drop starts from the main camera offset in world space, not from the
		// grid.
		StartPosition = Camera.main.transform.position + DropOffset;
		TargetPosition = blockObject.transform.position + TargetOffset;
		
		gameObject.transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;

		mTargetIndexes = null;
		mTargetTile = null;
		mTargetBlockObject = blockObject;

		Updating = true;
		
		PlaySound(blockObject.transform.position);
		
		SendMessage("StartElement", this, SendMessageOptions.DontRequireReceiver);
		
		return true;
	}
    public override bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		if(Blueprint == null)
		{
			return false;
		}
		ResetItem();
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
		
		if(usesCost == true)
		{
			PlayerStatus.Singleton.ItemUsed(this);
		}
		
		// The drop lands on the tile's own index, or on the first listed index when there is no
		// tile.
		int index = t != null ? t.GridIndex : itemIndexes[0];
		Vector3 vec = GameGrid.GetPositionFromIndex(index);
		if(CursorManager.Singleton.UseOffset == true)
		{
			// Cursor offsets shift the landing cell in row-major order; for example, index 10,
			// XOffset 1, YOffset 2 and 8 columns give 10 + 1 + 16 = 27.
			int ind = index + CursorManager.Singleton.XOffset + CursorManager.Singleton.YOffset * GameGrid.NumberOfColumns;
			vec = GameGrid.GetPositionFromIndex(ind);
		}
		
		// The offsets are rotated into the grid block's orientation, so the drop follows a tilted
		// grid.
		StartPosition = vec + GameGrid.CampaignBlock.transform.TransformDirection(DropOffset);
		TargetPosition = vec + GameGrid.CampaignBlock.transform.TransformDirection(TargetOffset);
		
		gameObject.transform.rotation = GameGrid.CampaignBlock.gameObject.transform.rotation;

		if(usesCost == true)
		{
			LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		}

		RemainingTime = Duration;

		mTargetTile = t;
		mTargetIndexes = itemIndexes;
		mTargetBlockObject = null;

		Updating = true;
		
		if(t != null)
		{
			PlaySound(t.transform.position);
		}
		else
		{
			// The sound plays at the shifted cell, not at the first index.
			PlaySound(vec);
		}
		
		SendMessage("StartElement", this, SendMessageOptions.DontRequireReceiver);
		
		return true;
	}
}
