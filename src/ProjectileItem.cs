using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Projectile item. A thrown projectile to hit blocks.
/// </summary>
[AddComponentMenu("Items/Projectile Item")]
public class ProjectileItem : Item
{
	/// <summary>
	/// Stays negative while the item is not flying; ResetBody restores this value.
	/// </summary>
	float RemainingTime = -1.0f;
	public Vector3 CameraOffset;
	public Vector3 TargetOffset;
	public float Duration;
	bool mFinished = false;
	Vector3 TargetPosition;
	Vector3 StartPosition;
	List<int> mTargetIndexes = null;
	BlockObject mTargetBlockObject = null;
	Tile mTargetTile = null;
	public string ImpactEffect;
	public float ImpactEffectDuration;
	public Vector3 ImpactEffectOffset;
	public AudioClip ImpactAudioClip;
	public string ImpactAudioCue;
	public Vector3 StartScale;
	public Vector3 EndScale;
	bool mUpdateScale = false;
	bool mApplyTargetTile = true;
	public float ImpactAudioPitch = 1.0f;

	/// <summary>
	/// Calls the base class.
	/// </summary>
	protected override void StartBody()
	{
		base.StartBody();
		// Checked only once at start, so scaling runs only when the two scales differ.
		if(StartScale != EndScale)
		{
			mUpdateScale = true;
		}
	}

	/// <summary>
	/// Calls the base class.
	/// </summary>
	protected override void ResetBody()
	{
		base.ResetBody();
		RemainingTime = -1.0f;
		mFinished = false;
		mApplyTargetTile = true;
		mTargetIndexes = null;
	}

	/// <summary>
	/// Update the projectile, and trigger the item's effect on impact.
	/// </summary>
	protected override void UpdateBody()
	{
		base.UpdateBody();
		
		// don't update while the game is paused
		if(GridManager.Singleton.GamePaused)
		{
			return;
		}
		
		RemainingTime -= Time.deltaTime;
		if(RemainingTime > 0)
		{
			// t falls from 1 to 0 over the flight. For example, Duration 2 and RemainingTime 0.5
			// give t 0.25, so the projectile is 75% of the way to the target.
			float t = RemainingTime / Duration;
			transform.position = Vector3.Lerp(StartPosition, TargetPosition, 1 - t);
			
			if(mUpdateScale)
			{
				transform.localScale = Vector3.Lerp(StartScale, EndScale, 1 - t);
			}
		}
		else if (!mFinished)
		{
			// Time keeps falling after impact until the item is freed, so this flag makes the
			// impact run only once.
			mFinished = true;
			
			if(mTargetIndexes != null)
			{
				// add the gorilla index if there is one
				int gorillaIndex = GlobalData.GetGorillaIndex(GameGrid, mTargetIndexes);
				
				if(gorillaIndex >= 0)
				{
					mTargetIndexes.Add(gorillaIndex);
				}
				
				// this would be used for a top down view, for now just check if the target index is in this list
				if(mTargetIndexes.Count > 0 &&
					mTargetTile != null &&
					mTargetTile.GridIndex >= 0 &&
					mTargetIndexes.Contains(mTargetTile.GridIndex))
				{
					// The target tile is already in the index list, so it is not applied again on
					// its own.
					mApplyTargetTile = false;
				}
				
				SendMessage("ApplyElement", mTargetIndexes, SendMessageOptions.DontRequireReceiver);
			}

			if(mApplyTargetTile)
			{
				if(mTargetTile != null)
				{
					if(mTargetTile.GridIndex < 0 || 
						mTargetIndexes == null ||
						!mTargetIndexes.Contains(mTargetTile.GridIndex))
					{
						SendMessage("ApplyElement", mTargetTile, SendMessageOptions.DontRequireReceiver);
					}
				
				}
			}

			if(mTargetBlockObject != null)
			{
				SendMessage("ApplyElement", mTargetBlockObject, SendMessageOptions.DontRequireReceiver);
			}

			// Kills are recorded once per impact, after every ApplyElement call.
			LevelStats.Singleton.ItemKills(Blueprint.ItemType, mNumSurvivorKills, mNumZombieKills);

			// play an effect at the impact
			if(ImpactEffect != string.Empty &&
				ImpactEffectDuration > 0.0f)
			{
				ParticleEffectManager.Singleton.PlayEffectAtLocation(ImpactEffect,
					TargetPosition + ImpactEffectOffset,
					ImpactEffectDuration,
					GameGrid.CampaignBlock.gameObject.transform.rotation);
			}

			if(ImpactAudioClip != null)
			{
				// This expects an ItemAudioSource in the scene. The pitch stays set on that shared
				// source after the clip plays.
				ItemAudioSource itemAudioSource = (ItemAudioSource)FindObjectOfType(typeof(ItemAudioSource));
				
				itemAudioSource.audio.pitch = ImpactAudioPitch;
				itemAudioSource.audio.PlayOneShot(ImpactAudioClip);
			}

			if(ImpactAudioCue != string.Empty)
			{
				// The cue uses the projectile's last interpolated position, not exactly
				// TargetPosition.
				AudioSourceCueManager.Singleton.GetCue(ImpactAudioCue, this.transform.position);
			}

			// The short delay comes before releasing the freeze and returning the item to the
			// pool.
			StartCoroutine(RemoveFreeze());
		}
	}

	IEnumerator RemoveFreeze()
	{
		yield return new WaitForSeconds(0.1f);
		// This balances the increment made in UseItem, so each use must end here exactly once.
		GameGrid.DropFreezes--;
		ItemManager.Singleton.SetItemUnused(this);
	}

	// these would be used for a top down view
	public override bool UseItem(BlockObject blockObject)
	{
		if(Blueprint == null)
		{
			return false;
		}
		
		ResetItem();
		
		GameGrid = blockObject.GameGrid;	
		GameGrid.DropFreezes++;
		this.gameObject.SetActiveRecursively(true);
		PlayerStatus.Singleton.ItemUsed(this);
		LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		
		// A positive remaining time starts the flight. With a zero Duration, impact happens on the
		// next update.
		RemainingTime = Duration;	
		
		// use the position of the camera, and an offset set in the inspector
		StartPosition = Camera.main.transform.position + Camera.main.transform.TransformDirection(CameraOffset);
		TargetPosition = blockObject.transform.position + GameGrid.CampaignBlock.transform.TransformDirection(TargetOffset);
		Debug.Log("Target pos = " + TargetPosition);
	
		// set the projectile's rotation to match the gorilla's rotation	
		gameObject.transform.rotation = GameGrid.CampaignBlock.transform.rotation;
		
		// set this so we can call ApplyElement on the block object - so the projectile's effect wears off correctly
		mTargetIndexes = null;
		mTargetTile = null;
		// Only the block object is applied on impact, because the tile and index branches are
		// skipped.
		mTargetBlockObject = blockObject;
		
		Updating = true;
		PlaySound(blockObject.transform.position);
		
		return true;
	}

	/// <summary>
	/// For a standard top down view - use the item on a tile with the given indexes.
	/// Should be fine to use this with isometric too.
	/// </summary>
	/// <returns>
	/// The item.
	/// </returns>
	/// <param name='t'>
	/// T - This is the top left tile in the affected area.
	/// </param>
	/// <param name='itemIndexes'>
	/// Item indexes.
	/// </param>
	/// <param name='usesCost'>
	/// Uses cost.
	/// </param>
	public override bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		if(Blueprint == null)
		{
			return false;
		}
		
		ResetItem();
		
		// Without a tile, the current grid is used, and itemIndexes must hold at least one index.
		if(t != null)
		{
			GameGrid = t.GameGrid;
		}
		else
		{
			GameGrid = GridManager.Singleton.CurrentGrid;
		}
		
		GameGrid.DropFreezes++;
		this.gameObject.SetActiveRecursively(true);
		
		// Free uses skip the player and level charges but still freeze drops.
		if(usesCost)
		{
			PlayerStatus.Singleton.ItemUsed(this);
		}
			
		StartPosition = Camera.main.transform.position + Camera.main.transform.TransformDirection(CameraOffset);
		
		if(t != null)
		{
			TargetPosition = t.transform.position;
			
			if(CursorManager.Singleton.UseOffset)
			{
				// get the position of the top right tile for impact
				int topRightIndex = t.GridIndex + CursorManager.Singleton.XOffset + 
					(CursorManager.Singleton.YOffset  * GameGrid.NumberOfColumns);
			
				TargetPosition = GameGrid.GetPositionFromIndex(topRightIndex);
			}
		}
		else
		{
			TargetPosition = GridManager.Singleton.CurrentGrid.GetPositionFromIndex(itemIndexes[0]);
			
			if(CursorManager.Singleton.UseOffset)
			{
				// get the position of the top right tile for impact
				int topRightIndex = itemIndexes[0] + CursorManager.Singleton.XOffset + 
					(CursorManager.Singleton.YOffset  * GameGrid.NumberOfColumns);
	
				TargetPosition = GameGrid.GetPositionFromIndex(topRightIndex);
			}
		}
		
		// The offset is rotated by the campaign block but not moved with it.
		TargetPosition += GameGrid.CampaignBlock.transform.TransformDirection(TargetOffset);
		
		// set the projectile's rotation to match the camera's rotation
		gameObject.transform.rotation = CameraDolly.Singleton.gameObject.transform.rotation;
		
		if(usesCost)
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
			// Sound plays at the first index, not at the offset impact tile.
			PlaySound(GridManager.Singleton.CurrentGrid.GetPositionFromIndex(itemIndexes[0]));
		}

		return true;
	}
}
