/*
 * A treasure chest on the grid that the player opens once, by swipe or double touch, to receive a
 * reward chosen by weighted chance. Opening the chest picks the reward, reports the opened chest
 * to the grid and fires the reward's named block event. At start, each reward's event has its
 * callback pointed at DoTreasure, which grants the item and closes the chest. ResetObject restores
 * the material, the hidden objects and the flags so the chest can be opened again.
 */
using System;
using UnityEngine;

[Serializable]
public class TreasureReward
{
    public string BlockEventName;
    public TreasureType TreasureType;
    public string TreasureId;
    public float TreasureWeight;
}

[AddComponentMenu("Block Objects/Placed Treasure Block Object")]
public class PlacedTreasureBlockObject : BlockObject
{
    private bool mOpening = false;
    public Material StartMaterial;
    public Material OpenedMaterial;
    public TreasureReward[] Rewards;

    private TreasureReward mCurrentReward = null;
    /// <summary>
    /// Set on the first accepted open and cleared only by ResetObject, so repeated gestures cannot
    /// open the chest twice.
    /// </summary>
    private bool mRewardGiven = false;
    public GameObject[] DisableWhenOpenObjects;

    public string AchievementTrackingType;

    public bool Opening
    {
        get
        {
            return mOpening;
        }
        set
        {
            // The reward is drawn only on a change from closed to open; assigning true while the
            // chest is already open does not draw again.
            if (!mOpening && value)
            {
                GetTreasure();
            }

            mOpening = value;
            if (OpenedMaterial != null)
            {
                Renderer rend = GetComponentInChildren<Renderer>();
                if (rend != null)
                {
                    rend.sharedMaterial = OpenedMaterial;
                }
            }

            // Decorations are hidden only when opening; ResetObject shows them again.
            if (mOpening)
            {
                foreach (GameObject disableObject in DisableWhenOpenObjects)
                {
                    if (disableObject == null) continue;
                    disableObject.SetActiveRecursively(false);
                }
            }
        }
    }

    protected override void StartBody()
    {
        base.StartBody();
        
        // A reward whose event name matches no event is logged and skipped.
        foreach (TreasureReward reward in Rewards)
        {
            BlockObjectEvent blockEvent = GetEventByName(reward.BlockEventName);
            if (blockEvent == null)
            {
                Debug.LogError("Could not find event for blockobecjt = " + name + " - EventName = " + reward.BlockEventName);
                continue;
            }
            GetEventByName(reward.BlockEventName).Callback = DoTreasure;
        }
    }

    public override void ResetObject(GameGrid grid)
    {
        base.ResetObject(grid);
        mCurrentReward = null;
        mRewardGiven = false;
        mOpening = false;
        // The component stays disabled until an open gesture turns it on.
        enabled = false;
        if (StartMaterial != null)
        {
            Renderer rend = GetComponentInChildren<Renderer>();
            if (rend != null)
            {
                rend.sharedMaterial = StartMaterial;
            }
        }

        foreach (GameObject disableObject in DisableWhenOpenObjects)
        {
            if (disableObject == null) continue;
            disableObject.SetActiveRecursively(true);
        }
    }

    public Vector3 Position
    {
        get
        {
            return gameObject.transform.position;
        }
        set
        {
            gameObject.transform.position = value;
        }
    }

    public override void ObjectSwipe(Vector2 swipeVec)
    {
        base.ObjectSwipe(swipeVec);
        if (CameraDolly.Singleton.Moving)
            return;
        if (PlayerStatus.Singleton.TileSelected)
            return;
        if (PlayerStatus.Singleton.CurrentItem != null)
            return;
        // Squared lengths are compared to avoid a square root; the gesture is ignored while the
        // camera moves, while a tile is selected or while an item is held.
        if (swipeVec.sqrMagnitude > GlobalData.SwipeDistanceSq)
        {
            if (mRewardGiven)
                return;
            mRewardGiven = true;
            enabled = true;
            Opening = true;
        }
    }

    public override void ObjectDoubleTouch()
    {
        base.ObjectDoubleTouch();
        if (CameraDolly.Singleton.Moving)
            return;
        if (PlayerStatus.Singleton.TileSelected)
            return;
        if (PlayerStatus.Singleton.CurrentItem != null)
            return;
        if (mRewardGiven)
            return;
        mRewardGiven = true;
        enabled = true;
        Opening = true;
    }

    void DoTreasure()
    {
        // When the chest sits on a grid other than the current one, its event grants nothing and
        // the chest stays open.
        if (GameGrid != GridManager.Singleton.CurrentGrid)
        {
            return;
        }
        if (mCurrentReward == null)
        {
            Debug.LogError("No fucking reward fucker fuck");
            return;
        }
        // Only instant items and item rewards are granted here; other types, such as
        // SpawnBlockObject, are handled in GetTreasure by configuring the spawn event.
        switch (mCurrentReward.TreasureType)
        {
            case TreasureType.InstantItem:
                PlayerStatus.Singleton.UseInstantItem(-1, mCurrentReward.TreasureId, false);
                break;
            
            case TreasureType.ItemReward:
                PlayerStatus.Singleton.AddItem(mCurrentReward.TreasureId);
                break;
        }
        mCurrentReward = null;
        enabled = false;
        Opening = false;
    }

    void GetTreasure()
    {
        // Weighted pick: with weights 1 and 3 the sum is 4, and a roll of 2.5 passes the first
        // running total of 1 and stops at 4, choosing the second reward. If all weights are zero,
        // the roll is 0 and the first reward is chosen.
        float weightSum = 0f;
        foreach (TreasureReward reward in Rewards)
        {
            weightSum += reward.TreasureWeight;
        }
        float rand = UnityEngine.Random.Range(0, weightSum);

        mCurrentReward = null;
        float currentWeight = 0f;
        foreach (TreasureReward reward in Rewards)
        {
            currentWeight += reward.TreasureWeight;
            if (rand <= currentWeight)
            {
                mCurrentReward = reward;
                break;
            }
        }
        if (mCurrentReward == null)
        {
            Debug.LogError("Final reward not found fuckface");
            return;
        }

        // A chest that is not yet tied to a grid takes the current grid before reporting itself
        // opened.
        if (GameGrid == null)
            GameGrid = GridManager.Singleton.CurrentGrid;
        GameGrid.ChestOpened(this);

        BlockObjectEvent eventObj = GetEventByName(mCurrentReward.BlockEventName);
        if (eventObj == null)
        {
            Debug.Log("Could not find BlockObjectEvent - " + mCurrentReward.BlockEventName);
            return;
        }
        // For spawn rewards, the TreasureId becomes the type the spawn event creates, and it is
        // set before the event runs.
        if (mCurrentReward.TreasureType == TreasureType.SpawnBlockObject &&
            eventObj is BlockObjectSpawnEvent)
        {
            BlockObjectSpawnEvent spawn = eventObj as BlockObjectSpawnEvent;
            spawn.SpawnType = mCurrentReward.TreasureId;
        }
        eventObj.DoEvent();
    }
}
