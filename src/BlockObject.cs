using UnityEngine;

/// <summary>
/// A board object that is not a tile: invaders, triggers, chests and the like. It is owned by a
/// grid, pooled by BlockObjectManager, touched and swiped by the player and has health.
/// </summary>
public class BlockObject : MonoBehaviour
{
	private const float StartHealth = 100f;

	public int NumBuildAtLoad;
	public bool RequiresItem;
	public CursorTypeTransform[] CursorTypeTransforms;

	protected GameGrid mGameGrid;
	protected bool mDeathStarted = false;
	private float mCurrentHealth = StartHealth;

	public GameGrid GameGrid
	{
		get { return mGameGrid; }
		set { mGameGrid = value; }
	}

	public float CurrentHealth
	{
		get { return mCurrentHealth; }
	}

	void Start()
	{
		StartBody();
	}

	void Update()
	{
		UpdateBody();
	}

	protected virtual void StartBody()
	{
	}

	protected virtual void UpdateBody()
	{
	}

	/// <summary>
	/// Takes the object from the pool: activates and resets it for its grid. BlockObjectManager's
	/// playEnterAnim is not handed on: no block object has an enter animation.
	/// </summary>
	public void SetUsed()
	{
		gameObject.SetActiveRecursively(true);
		ResetObject(mGameGrid);
	}

	public void SetUnused()
	{
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Sets the grid, restores the default health of 100 and clears the death flag.
	/// </summary>
	public virtual void ResetObject(GameGrid grid)
	{
		GameGrid = grid;
		mCurrentHealth = StartHealth;
		mDeathStarted = false;
	}

	public virtual void StopObject()
	{
	}

	public virtual void ObjectDoubleTouch()
	{
	}

	public virtual void ObjectSwipe(Vector2 swipeVec)
	{
	}

	/// <summary>
	/// A negative amount is damage. The first time health reaches zero the death starts and
	/// "OnDeath" is sent to the components of this object.
	/// </summary>
	public virtual void AdjustHealth(float adjustAmount)
	{
		mCurrentHealth += adjustAmount;

		if (mCurrentHealth <= 0f && !mDeathStarted)
		{
			mDeathStarted = true;
			SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Looks among the events on this object and its children; null if none has the name.
	/// </summary>
	public BlockObjectEvent GetEventByName(string eventName)
	{
		BlockObjectEvent[] events = GetComponentsInChildren<BlockObjectEvent>();
		foreach (BlockObjectEvent ev in events)
		{
			if (ev.EventName == eventName)
			{
				return ev;
			}
		}

		return null;
	}
}
