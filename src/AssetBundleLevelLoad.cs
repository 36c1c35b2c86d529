using UnityEngine;

/// <summary>
/// Loads the next level from the main menu. GameMenuManager sends the level's name as a message,
/// so there is one method per level of LevelBundleData.BundleData.
/// </summary>
public class AssetBundleLevelLoad : MonoBehaviour
{
	#region Level messages

	public void Campaign_01_01()
	{
		LoadBundleLevel("Campaign_01_01");
	}

	public void Campaign_01_02()
	{
		LoadBundleLevel("Campaign_01_02");
	}

	public void Campaign_01_03()
	{
		LoadBundleLevel("Campaign_01_03");
	}

	public void Campaign_01_04()
	{
		LoadBundleLevel("Campaign_01_04");
	}

	public void Campaign_01_05()
	{
		LoadBundleLevel("Campaign_01_05");
	}

	public void Campaign_02_01()
	{
		LoadBundleLevel("Campaign_02_01");
	}

	public void Campaign_02_02()
	{
		LoadBundleLevel("Campaign_02_02");
	}

	public void Campaign_02_03()
	{
		LoadBundleLevel("Campaign_02_03");
	}

	public void Campaign_02_04()
	{
		LoadBundleLevel("Campaign_02_04");
	}

	public void Campaign_02_05()
	{
		LoadBundleLevel("Campaign_02_05");
	}

	public void Campaign_03_01()
	{
		LoadBundleLevel("Campaign_03_01");
	}

	public void Campaign_03_02()
	{
		LoadBundleLevel("Campaign_03_02");
	}

	public void Campaign_03_03()
	{
		LoadBundleLevel("Campaign_03_03");
	}

	public void Campaign_03_04()
	{
		LoadBundleLevel("Campaign_03_04");
	}

	public void Campaign_03_05()
	{
		LoadBundleLevel("Campaign_03_05");
	}

	public void TownHallSurvival()
	{
		LoadBundleLevel("TownHallSurvival");
	}

	public void Credits()
	{
		LoadBundleLevel("Credits");
	}

	#endregion

	/// <summary>
	/// Records the level's bundles that are not loaded yet, then loads the level.
	/// </summary>
	private void LoadBundleLevel(string level)
	{
		foreach (string bundle in LevelBundleData.BundleData[level])
		{
			if (!BundleManager.Singleton.HasBundle(bundle))
			{
				BundleManager.Singleton.AddAssetBundle(bundle);
			}
		}

		Application.LoadLevel(level);
	}
}
