/*
 * Pools block objects by prefab name: Awake builds a set number of inactive copies of each preload
 * prefab, GetBlockObject hands one out or builds a new one when that name's pool is empty, and
 * SetBlockObjectUnused returns it. Copies are renamed to the prefab's name, which is the key a
 * returned object uses to find its list.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Managers/Block Object Manager")]
public class BlockObjectManager : MonoBehaviour
{
	public GameObject[]		PreloadBlockObjects;

	private Dictionary<string, List<BlockObject> >  mBlockObjectDictionary;

	private static BlockObjectManager mInstance;

	public static BlockObjectManager Singleton
	{
		get 
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(BlockObjectManager)) as BlockObjectManager;
				if (!mInstance)
				{
					Debug.LogError("No BlockObject Manager setup in the scene. You need one of those things.");
				}
			}
			
			return mInstance;
		}
	}

    void Awake()
    {
		mBlockObjectDictionary = new Dictionary<string, List<BlockObject> >(PreloadBlockObjects.Length);

		foreach(GameObject bo in PreloadBlockObjects)
		{
			if(bo == null) continue;

			BlockObject bproto = bo.GetComponent<BlockObject>();
			// Capacity is twice the preload count, or 4 when nothing is preloaded; NumBuildAtLoad
			// 3 gives a list with room for 6 holding 3 built objects.
			int initialSize = bproto.NumBuildAtLoad * 2;
			if(initialSize == 0)
			{
				initialSize = 4;
			}

			List<BlockObject> blockObjectList = new List<BlockObject>(initialSize);

			string boID = bo.name;

			for(int j = 0; j < bproto.NumBuildAtLoad; j++)
			{
				BlockObject b = BuildBlockObject(bo);
				blockObjectList.Add(b);
			}
			
			mBlockObjectDictionary[boID] = blockObjectList;
		}
    }

	public BlockObject GetBlockObject(string BlockObjectId, GameGrid grid)
	{
		return GetBlockObject(BlockObjectId, grid, true);
	}

    public BlockObject GetBlockObject(string BlockObjectId, GameGrid grid, bool playEnterAnim)
	{
		BlockObject newBlockObject;

        // Takes the first pooled object; when the name is unknown or its list is empty a fresh
        // copy is built instead, and that builder returns null for a name matching no preload
        // prefab.
        if(mBlockObjectDictionary.ContainsKey(BlockObjectId) && mBlockObjectDictionary[BlockObjectId].Count > 0)
		{
			newBlockObject = mBlockObjectDictionary[BlockObjectId][0];
			mBlockObjectDictionary[BlockObjectId].Remove(newBlockObject);
		}
		else
		{
			newBlockObject = BuildBlockObject(BlockObjectId);
		}

        newBlockObject.GameGrid = grid;
		
		newBlockObject.SetUsed();

		return newBlockObject;
	}
			
	private BlockObject BuildBlockObject(string BlockObjectId)
	{
		foreach(GameObject bo in PreloadBlockObjects)
		{
			if(bo == null) continue;

			BlockObject bproto = bo.GetComponent<BlockObject>();
			// Matches on the prefab's object name, the same key Awake stores pools under.
			if(BlockObjectId == bproto.gameObject.name)
			{
				GameObject newBlockObject = Instantiate(bo) as GameObject ;
				newBlockObject.name = bo.name;
				BlockObject bp = newBlockObject.GetComponent<BlockObject>();
				bp.SetUnused();
				return bp;
			}
		}

		return null;
	}

	private BlockObject BuildBlockObject(GameObject BlockObjectPrefab)
	{
		GameObject newBlockObject = Instantiate(BlockObjectPrefab) as GameObject;
		newBlockObject.name = BlockObjectPrefab.name;
		BlockObject bp = newBlockObject.GetComponent<BlockObject>();
		bp.SetUnused();
		return bp;
	}

	public void SetBlockObjectUnused(BlockObject b)
	{
		b.SetUnused();

		// Objects whose name has no pool are destroyed rather than kept.
		if(!mBlockObjectDictionary.ContainsKey(b.gameObject.name))
		{
			Destroy(b.gameObject);
		}
		else
		{
            mBlockObjectDictionary[b.gameObject.name].Add(b);
		}
	}
}
