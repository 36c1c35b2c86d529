/*
 * Base behaviour for a usable item. Each UseItem overload activates the item object, broadcasts
 * ApplyElement to the components on the same object with a block object or a list of grid indexes,
 * then records the use with the player and level stats, plays a sound and hands the item back to
 * the item manager. Elements report back through the shared ItemUsed flag and the zombie and
 * survivor kill counters, which ResetItem clears between uses. Unity lifecycle messages are
 * forwarded to virtual Body methods so subclasses such as ObjectMoveItem can extend them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;

[AddComponentMenu("Items/Item")]
public class Item : MonoBehaviour 
{
	public string ItemType;
	public int PreloadNumber;
	public bool SelectOffmap;
	
	public string[] TargetTileTypes;

	public ItemBlueprint Blueprint;
	public string AudioCue;
	public AudioClip AudioClip;
	public float AudioPitch = 1.0f;
	public float AudioVolume = 1.0f;
	public AudioSource AudioSource;
	
	/// <summary>
	/// Raised by elements as tiles die, reported to LevelStats at the end of a use and zeroed by
	/// ResetItem.
	/// </summary>
	protected int mNumZombieKills;
	public int NumZombieKills
	{
		set { mNumZombieKills = value; }
		get { return mNumZombieKills;  }
	}
	protected int mNumSurvivorKills;
	public int NumSurvivorKills
	{
		set { mNumSurvivorKills = value; }
		get { return mNumSurvivorKills; }
	}
	
	/// <summary>
	/// Set by an element when it affected something; the BlockObject overload of UseItem treats
	/// false as a use that had no effect.
	/// </summary>
	protected bool mItemUsed;
	public bool ItemUsed
	{
		set { mItemUsed = value; }
		get { return mItemUsed; }
	}

	protected GameGrid mGameGrid;
	public GameGrid GameGrid
	{
		set { mGameGrid = value; }
		get { return mGameGrid; }
	}

	void Awake()
	{
		AwakeBody();
	}
	protected virtual void AwakeBody()
	{
		mLocalIndexes = new List<int>(8);
		// The component's own AudioSource wins; a child's source is looked up only when none was
		// assigned in the inspector.
		if (audio != null)
		{
			AudioSource = audio;
		}
		else if (AudioSource == null)
		{
			AudioSource = GetComponentInChildren<AudioSource>();
		}
	}

	void Start()
	{
		StartBody();
	}
	protected virtual void StartBody()
	{}

	void Update()
	{
		UpdateBody();
	}
	protected virtual void UpdateBody()
	{}

	public void ResetItem()
	{
		mNumSurvivorKills = 0;
		mNumZombieKills = 0;
		
		// ResetBody runs before ItemUsed is cleared, so overrides still see the previous use's
		// flag.
		ResetBody();
		mItemUsed = false;
	}
	protected virtual void ResetBody()
	{}

	private bool mUpdating;
	public bool Updating
	{
		set { mUpdating = value; }
		get { return mUpdating; }
	}
	void UseItemRoot()
	{
		gameObject.SetActiveRecursively(true);
	}
	
	public virtual bool UseItem( BlockObject blockObject )
	{
		if (Blueprint == null)
		{
			return false;
		}
		
		UseItemRoot();
		
		// Elements run synchronously during this call and set ItemUsed, so the check right after
		// depends on this order.
		SendMessage("ApplyElement", blockObject, SendMessageOptions.DontRequireReceiver);
		
		// If no element reported an effect, the item is released without charging the player or
		// recording stats.
		if (mItemUsed == false)
		{
			ItemManager.Singleton.SetItemUnused(this);
			return false;
		}
		
		this.GameGrid = blockObject.GameGrid;
		PlayerStatus.Singleton.ItemUsed(this);
		LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		
		PlaySound(blockObject.transform.position);

		ItemManager.Singleton.SetItemUnused(this);
		LevelStats.Singleton.ItemKills(
			Blueprint.ItemType,
			mNumSurvivorKills,
			mNumZombieKills);

		return true;
	}

	protected List<int> mLocalIndexes = new List<int>(8);
	protected bool TileInfection(List<int> itemIndexes)
	{
		// With CursorSelect the result is true only if at least one given index was infected; e.g.
		// an include list of {A} over tiles of types A, B, A makes two InfectTile calls.
		bool ret = false;
		if (Blueprint.InfectMethod == ReplacementMethod.Random)
		{
			ret = true;
			List<int> candidates = new List<int>(32);
			
			if (Blueprint.TileInfectTypes.Count > 0)
			{
				GameGrid.FindTiles(ref candidates, Blueprint.TileInfectTypes);
			}
			else if (Blueprint.TileInfectExclusions.Count > 0)
			{
				GameGrid.FindTilesExcluding(ref candidates, Blueprint.TileInfectExclusions);
			}
		}
		
		if (Blueprint.InfectMethod == ReplacementMethod.CursorSelect)
		{
			ret = false;
			foreach (int itemIndex in itemIndexes)
			{
				bool infect = false;
				if (Blueprint.TileInfectTypes.Count > 0)
				{
					// The include list takes precedence; the exclusion list is consulted only when
					// the include list is empty, and with both empty every index is infected.
					if (Blueprint.TileInfectTypes.Contains(mGameGrid.GridTiles[itemIndex].TileType))
					{
						infect = true;
					}
				}
				else if (Blueprint.TileInfectExclusions.Count > 0)
				{
					if (!Blueprint.TileInfectExclusions.Contains(mGameGrid.GridTiles[itemIndex].TileType))
					{
						infect = true;
					}
				}
				else
				{
					infect = true;
				}
				
				if (infect)
				{
					ret = true;
					// The type test reads mGameGrid, but infection goes through the grid manager's
					// current grid.
					GridManager.Singleton.CurrentGrid.InfectTile(itemIndex, Blueprint.InfectDamage, Blueprint.InfectDamageType, Blueprint.InfectReplaceTileType);
				}
			}
		}
		return ret;
	}
	public virtual bool UseItem()
	{
		return UseItem(true);
	}
	public virtual bool UseItem(bool usesCost)
	{
		if (Blueprint == null)
		{
			return false;
		}
		UseItemRoot();
		// This overload has no targets, so the index buffer is cleared before TileInfection sees
		// it.
		this.GameGrid = GridManager.Singleton.CurrentGrid;

		mLocalIndexes.Clear();
		
		TileInfection(mLocalIndexes);
		// With usesCost false the player is not charged and the use is not counted, but kills are
		// still reported.
		if (usesCost)
		{
			PlayerStatus.Singleton.ItemUsed(this);
			LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
		}

		//do drop cascade if replacing tiles
		GridManager.Singleton.CurrentGrid.DropRequest = true;
		
		ItemManager.Singleton.SetItemUnused(this);
		LevelStats.Singleton.ItemKills(
			Blueprint.ItemType,
			mNumSurvivorKills,
			mNumZombieKills);
		return true;
	}
	
	public virtual bool UseItem(int index)
	{
		mLocalIndexes.Clear();
		// The single index is wrapped in the shared buffer, which the next call of this kind
		// overwrites.
		mLocalIndexes.Add(index);
		
		return UseItem(null, mLocalIndexes);
	}
	public virtual bool UseItem(int index, bool usesCost)
	{
		mLocalIndexes.Clear();
		mLocalIndexes.Add(index);
		
		return UseItem(null, mLocalIndexes, usesCost);
	}
	public virtual bool UseItem(Tile t, List<int> itemIndexes)
	{
		return UseItem(t, itemIndexes, true);
	}
	public virtual bool UseItem(Tile t, List<int> itemIndexes, bool usesCost)
	{
		if (Blueprint == null)
		{
			return false;
		}
		UseItemRoot();

		if (t != null)
		{
			this.GameGrid = t.GameGrid;
		}
		else
		{
			this.GameGrid = GridManager.Singleton.CurrentGrid;
		}

		bool ret = true;
		// ItemUsed is not checked here, so with usesCost true the use is charged whatever the
		// elements did.
		SendMessage("ApplyElement", itemIndexes, SendMessageOptions.DontRequireReceiver);
		
		TileInfection(itemIndexes);

		if (ret)
		{
			if (usesCost)
			{
				PlayerStatus.Singleton.ItemUsed(this);
				LevelStats.Singleton.ItemUsed(Blueprint.ItemType);
			}
			
			// The sound plays once, at the first non-negative index; negative indexes are skipped,
			// as the elements also skip them.
			foreach (int index in itemIndexes)
			{
				if (index < 0)
				{
					continue;
				}
				PlaySound(GameGrid.GetPositionFromIndex(index));
				break;
			}
		}
				
		//do drop cascade if replacing tiles
		GridManager.Singleton.CurrentGrid.DropRequest = true;
		
		// Kills are read after all elements have run, so they include every tile hit by this use.
		LevelStats.Singleton.ItemKills(
			Blueprint.ItemType,
			mNumSurvivorKills,
			mNumZombieKills);
		
		ItemManager.Singleton.SetItemUnused(this);

		
		return ret;
	}
	
	protected void PlaySound(Vector3 pos)
	{
		// A clip plays on the item's own source, or else on the scene's ItemAudioSource with this
		// item's pitch and volume; a named cue is played at pos separately from the clip.
		if (AudioClip != null)
		{
			if (AudioSource != null)
			{
				AudioSource.PlayOneShot(AudioClip);
			}
			else
			{
				ItemAudioSource s = GameObject.FindObjectOfType(typeof(ItemAudioSource)) as ItemAudioSource;
				s.audio.pitch = AudioPitch;
				s.audio.volume = AudioVolume;
				
				s.audio.PlayOneShot(AudioClip);
			}
		}
		
		if (AudioCue != string.Empty)
		{
			AudioSourceCueManager.Singleton.GetCue(AudioCue, pos);
		}
	}
	
	public void ItemIncreaseEvent(string itemName)
	{
		GridManager.Singleton.ScoreManager.CurrentScoreEvent.IncreaseItemCount(itemName);
	}

	/// <summary>
	/// Called by ItemCollider when a trigger is entered; the base does nothing.
	/// </summary>
	public virtual void TileHit(Collider collider)
	{}
}
