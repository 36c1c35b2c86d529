/*
 * Maps asset bundle file names to integer version numbers, every one currently 100. The table is a
 * single static dictionary, filled once when the class is first used and shared by all callers
 * through a getter.
 */
using UnityEngine;
using System.Collections.Generic;

public class BundleVersionData : MonoBehaviour
{
	/// <summary>
	/// Keys include the ".unity3d" extension and use the default case-sensitive string comparison,
	/// so lookups must match exactly. A duplicate key here would make the initializer throw when
	/// the type is first used.
	/// </summary>
	private static Dictionary<string, int> mVersionDictionary = new Dictionary<string, int>
	{
		{ "Shaders.unity3d", 100 },
		{ "TileMaterials.unity3d", 100 },
		{ "TileSounds.unity3d", 100 },
		
		{ "ExplodaZombieBundle.unity3d", 100 },
		{ "WizardZombieBundle.unity3d", 100 },
		{ "GorillaZombieBundle.unity3d", 100 },
		
		{ "GeneratorBundle.unity3d", 100 },
		{ "DefaultEffectsBundle.unity3d", 100 },
		{ "CursorsBundle.unity3d", 100 },
		{ "AudioBundle.unity3d", 100 },
		{ "MiscGlobalBundle.unity3d", 100 },
		
		{ "CarMaterials.unity3d", 100 },
		{ "StreetMaterials.unity3d", 100 },
		{ "GlobalEnvMaterials.unity3d", 100 },
		{ "BuildingBundle.unity3d", 100 },
		{ "SuburbBundle.unity3d", 100 },
		{ "HospitalBundle.unity3d", 100 },
		{ "ConstructionBundle.unity3d", 100 },
		
		{ "MainMenu.unity3d", 100 },
		{ "MainMenuDemo.unity3d", 100 },
		{ "MainMenuBundle.unity3d", 100 },
		{ "TownHallBundle.unity3d", 100 },
		
		{ "ParkMaterials.unity3d", 100 },
		
		// Campaign levels
		{ "Campaign_01_01.unity3d", 100 },
		{ "Campaign_01_02.unity3d", 100 },
		{ "Campaign_01_03.unity3d", 100 },
		{ "Campaign_01_04.unity3d", 100 },
		{ "Campaign_01_05.unity3d", 100 },
		
		{ "Campaign_02_01.unity3d", 100 },
		{ "Campaign_02_02.unity3d", 100 },
		{ "Campaign_02_03.unity3d", 100 },
		{ "Campaign_02_04.unity3d", 100 },
		{ "Campaign_02_05.unity3d", 100 },
		
		{ "Campaign_03_01.unity3d", 100 },
		{ "Campaign_03_02.unity3d", 100 },
		{ "Campaign_03_03.unity3d", 100 },
		{ "Campaign_03_04.unity3d", 100 },
		{ "Campaign_03_05.unity3d", 100 },
		
		{ "TownHallSurvival.unity3d", 100 },
		
		// Campaign Original files
		{ "CampaignLevel01.unity3d", 100 },
		{ "CampaignLevel02.unity3d", 100 },
		{ "CampaignLevel03.unity3d", 100 },
	};
	/// <summary>
	/// Hands out the stored dictionary itself rather than a copy, so any entry a caller adds or
	/// changes is seen everywhere.
	/// </summary>
	public static Dictionary<string, int> VersionDictionary
	{
		get { return mVersionDictionary; }
	}
}
