/*
 * Builds lookup tables from the prefab lists set on the component: items keyed by their
 * blueprint's ItemType, rewards by RewardName, callouts by CalloutType and grid actions by object
 * name. The tables stay null until Awake fills all four. The Get methods return null for an
 * unknown key instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Managers/Blueprint Manager")]
public class BlueprintManager : MonoBehaviour
{
	private static BlueprintManager mInstance;
    private Dictionary<string, ItemBlueprint> mItemBlueprints;
    private Dictionary<string, RewardBlueprint> mRewardBlueprints;
    private Dictionary<string, CalloutBlueprint> mCalloutBlueprints;

    private Dictionary<string, GridActionObject> mGridActions;

    /// <summary>
    /// Null entries in these arrays are skipped, and a later entry with an already used key
    /// replaces the earlier one in its table.
    /// </summary>
    public GameObject[] ItemObjects;
    public GameObject[] RewardObjects;
    public GameObject[] CalloutObjects;
    public GameObject[] GridActionObjects;

	public static BlueprintManager Singleton
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(BlueprintManager)) as BlueprintManager;
				if (!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "BlueprintManagerContainer";		
					mInstance = container.AddComponent(typeof(BlueprintManager)) as BlueprintManager;
				}
			}
			return mInstance;
		}
	}

    /// <summary>
    /// These return the live dictionaries, so a caller's changes alter the shared tables.
    /// </summary>
    public Dictionary<string, ItemBlueprint> ItemBlueprints
    {
        get { return mItemBlueprints; }
    }

    public Dictionary<string, RewardBlueprint> RewardBlueprints
    {
        get { return mRewardBlueprints; }
    }

    public Dictionary<string, CalloutBlueprint> CalloutBlueprints
    {
        get { return mCalloutBlueprints; }
    }

    public Dictionary<string, GridActionObject> GridActions
    {
        get { return mGridActions; }
    }

    void Awake()
    {
        // Each table's starting capacity is its array's length, null entries included.
        mItemBlueprints = new Dictionary<string, ItemBlueprint>(ItemObjects.Length);

        foreach(GameObject obj in ItemObjects)
        {
            if(obj == null)
            {
                continue;
            }

            // Items are read through their Item component's Blueprint, while the other three lists
            // take their component straight off the object.
            ItemBlueprint itemBp = obj.GetComponent<Item>().Blueprint;
            mItemBlueprints[itemBp.ItemType] = itemBp;
        }

        mRewardBlueprints = new Dictionary<string, RewardBlueprint>(RewardObjects.Length);
        foreach(GameObject obj in RewardObjects)
        {
            if(obj == null)
            {
                continue;
            }
            RewardBlueprint rewardBp = obj.GetComponent<RewardBlueprint>();
            mRewardBlueprints[rewardBp.RewardName] = rewardBp;
        }

        mCalloutBlueprints = new Dictionary<string, CalloutBlueprint>(CalloutObjects.Length);
        foreach(GameObject obj in CalloutObjects)
        {
            if(obj == null)
            {
                continue;
            }
            CalloutBlueprint cBp = obj.GetComponent<CalloutBlueprint>();
            mCalloutBlueprints[cBp.CalloutType] = cBp;
        }

		mGridActions = new Dictionary<string, GridActionObject>(GridActionObjects.Length);
		foreach(GameObject obj in GridActionObjects)
		{
			if(obj == null)
			{
				continue;
			}
			GridActionObject gao = obj.GetComponent<GridActionObject>();
			// Grid actions are keyed by the component's object name rather than by a field on the
			// component.
			mGridActions[gao.name] = gao;
		}
    }

    void OnGUI()
    {
        // A manager the accessor made on a new object has no text to place.
        if (guiText != null)
        {
            guiText.transform.position = new Vector3(0.1f, 0.9f, 0.9f);
        }
    }
    
	private string guiString;

    /// <summary>
    /// Checking ContainsKey before indexing lets an unknown type return null; the callout and grid
    /// action lookups follow the same pattern.
    /// </summary>
    public ItemBlueprint GetItemBlueprint(string itemType)
    {
        if(mItemBlueprints.ContainsKey(itemType))
        {
            return mItemBlueprints[itemType];
        }
        return null;
    }

    public CalloutBlueprint GetCalloutBlueprint(string calloutType)
    {
        if(mCalloutBlueprints.ContainsKey(calloutType))
        {
            return mCalloutBlueprints[calloutType];
        }
        return null;
    }

    public GridActionObject GetGridActionObject(string name)
    {
        if(mGridActions.ContainsKey(name))
        {
            return mGridActions[name];
        }
        return null;
    }
}
