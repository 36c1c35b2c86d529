/*
 * Holds a fixed, static table that maps each level or scene name to the list of asset bundle file
 * names that level needs, and exposes it through one read-only property. The table is built by a
 * collection initializer the first time the class is used, and no instance of the component has to
 * exist in a scene to read it. There are 17 entries: fifteen campaign levels named by chapter and
 * stage, plus TownHallSurvival and Credits. Every list begins with the same ten shared bundles
 * followed by BuildingBundle, and the remaining names vary from level to level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from MonoBehaviour but declares only static members, so attaching it to a game object
/// adds no per-instance data; callers reach the table through the class name.
/// </summary>
public class LevelBundleData : MonoBehaviour
{
	#region statics
	
	/// <summary>
	/// Keys use the default, case-sensitive string comparer, so a lookup must match the scene name
	/// exactly, e.g. "Campaign_01_01" and not "campaign_01_01". Each key may appear only once: a
	/// repeated key here makes Add throw while the type initializes, and every later use of the
	/// class then fails with a TypeInitializationException. Each list keeps the order written here,
	/// so Campaign_01_05 lists HospitalBundle before SuburbBundle while Campaign_01_01 lists
	/// SuburbBundle first. List sizes range from 12 (Campaign_01_03, Campaign_01_04) to 17
	/// (TownHallSurvival).
	/// </summary>
	private static Dictionary<string,List<string>> mBundleData = new Dictionary<string, List<string>>()
	{
		{
			"Campaign_01_01", 
			new List<string>() {
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"HospitalBundle.unity3d"
			}
		},
		{
			"Campaign_01_02",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"HospitalBundle.unity3d"
			}
		},
		{
			"Campaign_01_03",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"HospitalBundle.unity3d" 
			}
		},
		{
			"Campaign_01_04",
			new List<string>() {
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d"
			}
		},
		{
			"Campaign_01_05",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"HospitalBundle.unity3d",
				"SuburbBundle.unity3d",
				"ConstructionBundle.unity3d"
			}
		},
		{
			"Campaign_02_01",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"ConstructionBundle.unity3d"
			}
		},
		{
			"Campaign_02_02",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d"
			}
		},
		{
			"Campaign_02_03",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d"
			}
		},
		{
			"Campaign_02_04",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d"
			}
		},
		{
			"Campaign_02_05",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"WizardZombieBundle.unity3d",
				"TownHallBundle.unity3d"
			}
		},
		{
			"Campaign_03_01",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d"
			}
		},
		{
			"Campaign_03_02",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d"
			}
		},
		{
			"Campaign_03_03",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d",
				"ExplodaZombieBundle.unity3d"
			}
		},
		{
			"Campaign_03_04",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d",
				"WizardZombieBundle.unity3d",
				"ExplodaZombieBundle.unity3d"
			}
		},
		{
			"Campaign_03_05",
			new List<string>()
			{ 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"WizardZombieBundle.unity3d",
				"TownHallBundle.unity3d",
				"ExplodaZombieBundle.unity3d"
			}
		},
		{
			"TownHallSurvival",
			new List<string>() { 
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"WizardZombieBundle.unity3d",
				"ExplodaZombieBundle.unity3d",
				"TownHallBundle.unity3d",
				"ParkMaterials.unity3d",
				"GeneratorBundle.unity3d"
			}
		},
		{
			"Credits",
			new List<string>() {
				"Shaders.unity3d",
				"TileMaterials.unity3d",
    			"TileSounds.unity3d",
	    		"DefaultEffectsBundle.unity3d",
				"CursorsBundle.unity3d",
				"AudioBundle.unity3d",
	    		"MiscGlobalBundle.unity3d",
	    		"CarMaterials.unity3d",
	    		"StreetMaterials.unity3d",
	    		"GlobalEnvMaterials.unity3d",
				"BuildingBundle.unity3d",
				"SuburbBundle.unity3d",
				"ParkMaterials.unity3d"
			}
		}
	};
	
	/// <summary>
	/// Returns the same dictionary instance the initializer built, not a copy, so adding, removing
	/// or editing an entry or one of its lists changes it for every later reader for the rest of
	/// the run. Reading a name with no entry through the indexer throws KeyNotFoundException;
	/// TryGetValue or ContainsKey avoids that for scenes that are not listed. Campaign_01_03 leaves
	/// out SuburbBundle and Campaign_01_04 leaves out HospitalBundle, so no bundle beyond the
	/// shared eleven appears in every level.
	/// </summary>
	public static Dictionary<string,List<string>> BundleData { get { return mBundleData; } }
	
	#endregion
}
