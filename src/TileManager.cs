/*
 * Pools Tile instances by prefab name so tiles are reused instead of being created and destroyed.
 * Awake prebuilds NumBuildAtLoad instances of each prefab, GetTile hands out a pooled tile or
 * builds one from the matching prefab, and SetTileUnused detaches a tile from its grid and returns
 * it to its type's list. Each handed-out tile is reported to AnimationManager as started, and each
 * returned one as stopped.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Managers/Tile Manager")]
public class TileManager : MonoBehaviour {
	
	public GameObject[] PreloadTiles;

	/// <summary>
	/// Keyed by prefab name, which BuildTile also stores as TileType, so returned tiles find their
	/// own list.
	/// </summary>
	private Dictionary<string, List<Tile>> mTileDictionary;
	
	/// <summary>
	/// Defines the modifications to tiles based on the types of the surrounding tiles
	/// </summary>
	public SurroundTypeData[] SurroundDataSets;
	
	private static TileManager mInstance;
	public static TileManager Singleton {
		get {
			if(!mInstance) {
				mInstance = FindObjectOfType(typeof(TileManager)) as TileManager;
				if(!mInstance) {
					Debug.LogError( "No Tile Manager setup in the scene. You need one of those things." );
				}
			}
			return mInstance;
		}
	}
    
    // Use this for initialization
    void Awake() {
		mTileDictionary = new Dictionary<string, List<Tile>>(PreloadTiles.Length);
		foreach(GameObject prefab in PreloadTiles) {
			if ( prefab == null ) {
				continue;
			}
			var tile = prefab.GetComponent<Tile>();
			// Reserves room for twice the preloaded count, e.g. NumBuildAtLoad 3 gives 6; zero
			// preloads still get capacity 4.
			int capacity = tile.Blueprint.NumBuildAtLoad * 2;
			if ( capacity == 0) {
				capacity = 4;
			}
			var list = new List<Tile>(capacity);
			string key = tile.name;

			// Build a number of preloaded instances
			for ( int i = 0; i < tile.Blueprint.NumBuildAtLoad; i++ ) {
				var thisTile = BuildTile(prefab);
				list.Add(thisTile);
			}
			mTileDictionary[key] = list;
		}
	}
	
	public Tile GetTile (string tileId, GameGrid grid) 
	{
		return GetTile(tileId, grid, true);
	}

	public Tile GetTile (string tileId, GameGrid grid, bool playEnterAnim) 
	{	
		if (string.IsNullOrEmpty(tileId)) {
			return null;
		}

		Tile tileToUse;
		// Takes the first pooled instance and removes it from the list so it cannot be handed out
		// twice.
		if ( mTileDictionary.ContainsKey(tileId) && mTileDictionary[tileId].Count > 0 ) {
			tileToUse = mTileDictionary[tileId][0];
			mTileDictionary[tileId].Remove(tileToUse);
		}
		else {
			// When the pool is missing or empty, a fresh instance is built from the prefab of that
			// name, or null results if no prefab matches.
			tileToUse = BuildTile(tileId);
		}
		if ( !tileToUse ) {
			Debug.LogError ("No tile found to return - " + tileId);
			return null;
		}
		tileToUse.GameGrid = grid;
		tileToUse.SetUsed( playEnterAnim );
		AnimationManager.Singleton.TileAnimationStarted( tileToUse );
		return tileToUse;
	}
	
	private Tile BuildTile ( string tileId ) 
	{
		foreach(GameObject prefab in PreloadTiles) {
			if ( prefab == null || tileId != prefab.name) {
				continue;
			}
			return BuildTile( prefab );
		}

		return null;
	}

	private Tile BuildTile ( GameObject tilePrefab ) 
	{
		GameObject obj = Instantiate(tilePrefab) as GameObject;
		var tScript = obj.GetComponent<Tile>();
		tScript.TileType = tilePrefab.name;
		tScript.SetUnused();
		return tScript;
	}
	
	public void SetTileUnused ( Tile t ) 
	{
		t.OnDestroy();
		
		// Remove any infector on this tile
		if ( t.TileInfection && t.GameGrid != null ) {
			t.GameGrid.RemoveInfector( t.TileInfection );
		}
		t.SetUnused();
		AnimationManager.Singleton.TileAnimationStopped( t );
		t.GameGrid = null;

		// Add the tile to the list of the same type
		if ( !mTileDictionary.ContainsKey( t.TileType )) {
			Debug.LogError ("Dictionary doesn't have key for tile type - " + t.TileType);
		}
		mTileDictionary[t.TileType].Add( t );
	}
}
