/*
 * Keeps a list of asset bundle names that lasts across scene loads, so callers can ask whether a
 * bundle was recorded.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleManager : MonoBehaviour
{
    private List<string> mBundles;

	private static BundleManager mInstance;

	public static BundleManager Singleton
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(BundleManager)) as BundleManager;
				if (!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "BundleManagerContainer";		
					mInstance = container.AddComponent(typeof(BundleManager)) as BundleManager;
				}
			}
			return mInstance;
		}
	}

    void Awake()
    {
        // Surviving scene loads keeps the list for the session; AddAssetBundle does not check for
        // duplicates.
        DontDestroyOnLoad(this);
        mBundles = new List<string>(20);
    }

    public bool HasBundle(string bundleName)
    {
        return mBundles.Contains(bundleName);
    }

    public void AddAssetBundle(string bundleName)
    {
        mBundles.Add(bundleName);
    }
}
