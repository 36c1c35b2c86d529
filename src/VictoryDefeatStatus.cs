/*
 * Watches the current grid each frame and decides when a city block is won or lost. The Setup
 * methods must run first: they record which tile types count as enemies and which grid indexes
 * must be captured or defended, and the per-frame tests read those lists. Update runs the tests
 * only while the grid can update, the victory-defeat flag is set and the camera dolly is still. It
 * then calls CompleteCityBlock or Defeat on GridManager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Managers/Status/Victory Defeat Status")]
public class VictoryDefeatStatus : MonoBehaviour
{

	private static VictoryDefeatStatus mInstance;

	/// <summary>
	/// Lazily resolves the instance: it reuses any component in the scene, and otherwise creates a
	/// container object and adds one.
	/// </summary>
	public static VictoryDefeatStatus Singleton {
		get {
			if (!mInstance) {
				mInstance = FindObjectOfType (typeof(VictoryDefeatStatus)) as VictoryDefeatStatus;
				if (!mInstance) {
					GameObject instance = new GameObject ();
					instance.name = "VictoryDefeatStatusContainer";
					mInstance = instance.AddComponent (typeof(VictoryDefeatStatus)) as VictoryDefeatStatus;
				}
			}

			return mInstance;
		}
	}

	/// <summary>
	/// Time of the last frame in which the tests ran past every gating check in Update.
	/// </summary>
	private float mLastTestTime = 0.0f;
	public float LastTestTime {
		get {
			return mLastTestTime;
		}
	}

	private void Update ()
	{
		if (GridManager.Singleton.GamePaused || !GridManager.Singleton.CanGridUpdate ()) {
			return;
		}

		if (GridManager.Singleton.TestVictoryDefeat == false) {
			return;
		}

		if (CameraDolly.Singleton.Moving) {
			return;
		}

		mLastTestTime = Time.time;

		TestVictoryConditions ();

		// The flag is read again, so a victory test that clears it also skips the defeat test in
		// the same frame.
		if (GridManager.Singleton.TestVictoryDefeat == false) {
			return;
		}

		if (GridManager.Singleton.CurrentGrid == null) {
			return;
		}

		TestDefeatConditions ();
	} 

	List<int> mCaptureIndexes = new List<int> (16);
	List<string> mCurrentEnemyTypes = new List<string> (16);

	public List<string> CurrentEnemyTypes {
		get {
			return mCurrentEnemyTypes;
		}
	}

	/// <summary>
	/// Rebuilds the enemy type list from the global defaults plus the blueprint's own types, which
	/// may repeat entries. It also snapshots the indexes of capture-type tiles as they stand now.
	/// If this is not called, both lists stay empty: the enemy-cleared test then passes at once,
	/// and so does the capture test.
	/// </summary>
	public void SetupVictoryConditions (GameGrid grid, BlockBlueprint currentBlockBlueprint)
	{
		mCaptureIndexes.Clear ();
		mCurrentEnemyTypes.Clear ();
		foreach (string str in GlobalData.DefaultEnemyTypes) {
			mCurrentEnemyTypes.Add (str);
		}
		foreach (string str in currentBlockBlueprint.EnemyTileTypes) {
			mCurrentEnemyTypes.Add (str);
		}
		foreach (Tile tile in grid.GridTiles) {
			if (tile == null) {
				continue;
			}

			if (currentBlockBlueprint.CaptureTileTypes.Contains (tile.TileType)) {
				mCaptureIndexes.Add (tile.GridIndex);
			}	
		}
	}

	public void ReportEventVictory ()
	{
		GridManager.Singleton.CompleteCityBlock ();
	}

	/// <summary>
	/// Same checks as TestVictoryConditions, but it only reports the result and does not complete
	/// the block; any other condition gives false.
	/// </summary>
	public bool IsVictory ()
	{
		if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.EnemyCleared) {
			return EnemyClearedVictoryTest ();
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.OffmapAndEnemyCleared) {
			return EnemyClearedVictoryTest () && OffmapClearedVictoryTest ();			
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.CaptureTarget) {
			return CaptureTargetVictoryTest ();			
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.TilesPlaced) {
			return TilesPlacedVictoryTest ();
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.TilesPlacedEnemyCleared) {
			return TilesPlacedVictoryTest () && EnemyClearedVictoryTest ();
		}
		
		return false;
	}

	void TestVictoryConditions ()
	{
		if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.EnemyCleared) {
			if (EnemyClearedVictoryTest ()) {
				GridManager.Singleton.CompleteCityBlock ();	
			}
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.OffmapAndEnemyCleared) {
			if (EnemyClearedVictoryTest () && OffmapClearedVictoryTest ()) {
				GridManager.Singleton.CompleteCityBlock ();				
			}
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.CaptureTarget) {
			if (CaptureTargetVictoryTest ()) {
				GridManager.Singleton.CompleteCityBlock ();				
			}
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.TilesPlaced) {
			if (TilesPlacedVictoryTest ()) {
				GridManager.Singleton.CompleteCityBlock ();
			}
		} else if (GridManager.Singleton.CurrentGrid.VictoryCondition == VictoryConditionEnum.TilesPlacedEnemyCleared) {
			if (TilesPlacedVictoryTest () && EnemyClearedVictoryTest ()) {
				GridManager.Singleton.CompleteCityBlock ();
			}
		} 
	}

	bool EnemyClearedVictoryTest ()
	{
		foreach (Tile tile in GridManager.Singleton.CurrentGrid.GridTiles) {		
			if (tile != null) {
				if (mCurrentEnemyTypes.Contains (tile.TileType)) {
					return false;
				}
			}
		}
		
		return true;
	}

	bool OffmapClearedVictoryTest ()
	{
		if (GridManager.Singleton.CurrentGrid.NumOffmapAttackers > 0) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// Passes only when every index recorded at setup is reported captured by the grid.
	/// </summary>
	bool CaptureTargetVictoryTest ()
	{
		foreach (int index in mCaptureIndexes) {
			string tileType;
			if (!GridManager.Singleton.CurrentGrid.IsTileCaptured (index, out tileType)) {
				return false;
			}
		}
		
		return true;
	}

	bool TilesPlacedVictoryTest ()
	{
		// Every victory index must hold one of the blueprint's victory tile types; an empty one
		// holds none.
		foreach (int index in GridManager.Singleton.CurrentGrid.Blueprint.VictoryIndexes) {
			if (GridManager.Singleton.CurrentGrid.GridTiles [index] == null
				|| !GridManager.Singleton.CurrentGrid.Blueprint.VictoryTiles.Contains (GridManager.Singleton.CurrentGrid.GridTiles [index].TileType)) {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Grid indexes of defend-type tiles, in row-major order; SwitchDefendIndex moves entries as
	/// tiles move.
	/// </summary>
	List<int> DefendIndexes = new List<int> (16);
	
	/// <summary>
	/// The list is rebuilt only for the DefendTarget condition; for other conditions it is left as
	/// it was.
	/// </summary>
	public void SetupDefeatConditions (GameGrid grid, BlockBlueprint currentBlockBlueprint)
	{		
		if (currentBlockBlueprint.DefeatCondition == DefeatConditionEnum.DefendTarget) {
			DefendIndexes.Clear ();
			foreach (Tile tile in grid.GridTiles) {
				if (tile == null) {
					continue;
				}
				
				if (currentBlockBlueprint.DefendTileTypes.Contains (tile.TileType)) {
					DefendIndexes.Add (tile.GridIndex);
				}
			}
		}
	}

	/// <summary>
	/// Rows and columns are 1-based and turned into a 0-based row-major index. For example, with 5
	/// columns, row 2 and column 3 give (2-1)*5+3-1 = 7. Nothing changes unless the start index is
	/// already being defended.
	/// </summary>
	public void SwitchDefendIndex (int startRow, int startColumn, int endRow, int endColumn)
	{
		if (!DefendIndexes.Contains ((startRow - 1) * GridManager.Singleton.CurrentGrid.NumberOfColumns + startColumn - 1)) {
			return;
		}

		DefendIndexes.Remove ((startRow - 1) * GridManager.Singleton.CurrentGrid.NumberOfColumns + startColumn - 1);
		DefendIndexes.Add ((endRow - 1) * GridManager.Singleton.CurrentGrid.NumberOfColumns + endColumn - 1);
	}

	/// <summary>
	/// A defeat condition other than these three never triggers Defeat here.
	/// </summary>
	private void TestDefeatConditions ()
	{
		if (GridManager.Singleton.CurrentGrid.DefeatCondition == DefeatConditionEnum.EnemyPercent) {
			if (EnemyPercentDefeatTest ()) {
				GridManager.Singleton.Defeat ();
			}
		} else if (GridManager.Singleton.CurrentGrid.DefeatCondition == DefeatConditionEnum.DefendTarget) {
			if (KingOfHillDefeatTest ()) {
				GridManager.Singleton.Defeat ();
			}
		} else if (GridManager.Singleton.CurrentGrid.DefeatCondition == DefeatConditionEnum.OutOfItems) {
			if (OutOfItemsDefeatTest ()) {				
				GridManager.Singleton.Defeat ();
			}
		}
	}

	/// <summary>
	/// Last enemy share computed by EnemyPercentDefeatTest; it only changes while that condition is
	/// being tested.
	/// </summary>
	float EnemyPercent = 0.0f;
	 

	/// <summary>
	/// Scales the enemy share by the loss threshold, so 0.2 enemies against a LossPercent of 0.5
	/// gives 0.4, and reaching 1 means defeat. It returns 0 when there is no grid or the threshold
	/// is zero.
	/// </summary>
	public float GetEnemyDefeatPercent ()
	{
		if (GridManager.Singleton.CurrentGrid == null || GridManager.Singleton.CurrentGrid.Blueprint.LossPercent == 0.0f) {
			return 0;
		}

		return EnemyPercent / GridManager.Singleton.CurrentGrid.Blueprint.LossPercent;
	}

	/// <summary>
	/// Enemy tiles are counted against every non-null tile not in the skip types. For example, 6
	/// enemies among 20 counted tiles give 0.3, which is a defeat when LossPercent is 0.3 or lower.
	/// </summary>
	bool EnemyPercentDefeatTest ()
	{
		int enemyTiles = 0;
		int gameTiles = 0;
		foreach (Tile tile in GridManager.Singleton.CurrentGrid.GridTiles) {
			if (tile == null) {
				continue;
			}
			
			if (mCurrentEnemyTypes.Contains (tile.TileType)) {
				enemyTiles++;	
			}
			
			if (!GlobalData.TileSkipTypes.Contains (tile.TileType)) {
				gameTiles++;
			}
		}
		
		EnemyPercent = (float)enemyTiles / (float)gameTiles;
		if (EnemyPercent >= GridManager.Singleton.CurrentGrid.Blueprint.LossPercent) {
			return true;
		}

		// if min surround needed is greator than max avaliable
		if (GridManager.Singleton.CurrentGrid.MinSurroundersNeeded < Int32.MaxValue && GridManager.Singleton.CurrentGrid.MaxSurroundersAvailable < GridManager.Singleton.CurrentGrid.MinSurroundersNeeded) {
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Defeat happens only when every defended index is captured and holds a "Zombie" tile. An
	/// empty list counts as defeat.
	/// </summary>
	bool KingOfHillDefeatTest ()
	{
		string tileType;
		foreach (int index in DefendIndexes) {
			if (!GridManager.Singleton.CurrentGrid.IsTileCaptured (index, out tileType)) {
				return false;
			}
			
			if (tileType != "Zombie") {
				return false;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Never reports defeat while the grid cannot update. Otherwise it is a defeat once the
	/// player's usable item total reaches zero or below.
	/// </summary>
	bool OutOfItemsDefeatTest ()
	{
		if (!GridManager.Singleton.CanGridUpdate ()) {
			return false;
		}

		if (PlayerStatus.Singleton.GetTotalUseableItemCount () <= 0) {
			Debug.LogWarning ("OutOfItemDefeat");
			return true;
		}

		return false;
	}
}
