/*
 * Pools inactive Item instances so they can be reused instead of created on demand. Awake fills
 * one list per preloaded prefab, keyed by the item's blueprint type, with PreloadNumber disabled
 * copies. GetItem hands out a pooled copy when its type's list is non-empty and otherwise
 * instantiates a fresh one from the matching prefab, resetting it either way. SetItemUnused
 * deactivates an item and appends it to its type's list, so callers must return items here for
 * them to be reused.
 */
using UnityEngine;
using System.Collections.Generic;


/******************************************
 * 
 * ItemManager
 * 
 * This class manages items that may be moved by tiles or processed.
 * 
 *****************************************/

[AddComponentMenu("Managers/Item Manager")]
public class ItemManager : MonoBehaviour {
	#region Public Fields

    public GameObject[] PreloadItems;

    Dictionary<string, List<Item>> mItemDictionary;

    private static ItemManager mInstance;

    #endregion

    #region Public Properties

    /// <summary>
    /// Finds an existing manager in the scene but never creates one; with none present it logs an
    /// error and returns null.
    /// </summary>
    public static ItemManager Singleton
    {
        get
        {
            // Instance required for the item manager
            if (!mInstance)
            {
                mInstance = FindObjectOfType(typeof(ItemManager)) as ItemManager;
                if (!mInstance)
                {
                    Debug.LogError("No Item Manager setup in the scene. You need one of those things.");
                }
            }

            return mInstance;
        }
    }
	#endregion
	
	#region Monobehaviour Functions
	private void Awake()
	{
        mItemDictionary = new Dictionary<string, List<Item>>(PreloadItems.Length);

        foreach (GameObject go in PreloadItems)
        {
            // Empty slots in PreloadItems are skipped.
            if (go == null)
            {
                continue;
            }
            Item item = go.GetComponent<Item>();
            int numPreload = item.PreloadNumber;
            List<Item> newList = new List<Item>(numPreload);

            string type = item.Blueprint.ItemType;
            for (int i = 0; i < item.PreloadNumber; i++)
            {
                Item addedItem = BuildItem(go);
                newList.Add(addedItem);
            }
            // Plain assignment, so a later prefab of the same type replaces the earlier prefab's
            // list.
            mItemDictionary[type] = newList;
        }
	}
	#endregion

	#region Public Functions

    public Item GetItem(string bpId)
    {
        return GetItem(BlueprintManager.Singleton.GetItemBlueprint(bpId));
    }

    public Item GetItem(ItemBlueprint bp)
    {
        if (bp == null)
        {
            return null;
        }
        if (mItemDictionary.ContainsKey(bp.ItemType) && mItemDictionary[bp.ItemType].Count > 0)
        {
            // Takes the first pooled entry and removes it, so the same instance is never handed
            // out twice.
            Item foundItem = mItemDictionary[bp.ItemType][0];
            mItemDictionary[bp.ItemType].Remove(foundItem);
            foundItem.ResetItem();
            return foundItem;
        }

        // Pool miss: the new instance joins the pool only when passed back through SetItemUnused.
        Item nextItem = BuildItem(bp);
        nextItem.ResetItem();
        return nextItem;
    }

    private Item BuildItem(GameObject itemPrefab)
    {
        GameObject go = Instantiate(itemPrefab) as GameObject;
        Item item = go.GetComponent<Item>();
        // Inactive so pooled copies stay hidden until a caller uses them.
        go.SetActiveRecursively(false);
        return item;
    }
    
    private Item BuildItem(ItemBlueprint bp)
    {
        foreach (GameObject go in PreloadItems)
        {
            if (go == null)
            {
                continue;
            }

            Item item = go.GetComponent<Item>();

            // The first prefab with a matching type is cloned.
            if (bp.ItemType == item.ItemType)
            {
                GameObject retGO = Instantiate(go) as GameObject;
                Item retItem = retGO.GetComponent<Item>();
                retGO.SetActiveRecursively(false);
                return retItem;
            }
        }

        return null;
    }

    public void SetItemUnused(Item t)
    {
        t.gameObject.SetActiveRecursively(false);

        // An item whose type has no list is left disabled and not pooled.
        if (!mItemDictionary.ContainsKey(t.ItemType))
        {
            Debug.LogError("Dictionary doesn't have key for item type - " + t.ItemType);
            return;
        }
        mItemDictionary[t.ItemType].Add(t);
    }

	#endregion
}
