/*
 * A Unity component that holds one campaign block's blueprint and scoring tables. It converts grid
 * indexes into world positions, edits the blueprint's initial tile list, and counts active
 * invaders. Bonus multipliers come from the block's own tables, or from the GridManager defaults
 * when those tables are empty. The position lookups read Blueprint, and GetClosestIndexToPosition
 * and the invader count also need GameGrid to be assigned first.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("GameObjects/Campaign Block")]
public class CampaignBlock : MonoBehaviour {
	public BlockBlueprint Blueprint;
	public GridActionData[] GridActions;
	
	public bool RestartRequiresLevelLoad = false;
	
	public bool IgnoreDefaultRewards = false;
	public RewardBlueprint[] OverrideRewardBlueprints;
	
	public float CameraMoveToTime = 2.0f;
	
	//this list is used for everything spawned by the block, but not a part of the main level layout, ie not in blueprint tiles, or the main tiles object.
	public BlockObject[] BlockObjects;
	
	//used to add any existing objects to block objects list
	public BlockObject[] ManualAddBlockObjects;
	
	public GameObject[] CrateExcludeObjects;
		
	/// <summary>
	/// Each inner list holds grid indexes. Here they are only read by OnDrawGizmos, which draws a
	/// sphere at each index.
	/// </summary>
	public List<List<int>> SurroundGroups = new List<List<int>>( 16 );
	
	public int BlockCompleteScoreBonus;
	
	public TimeBonusData[] TimeBonus;
	public SurvivorBonusData[] SurvivorBonus;
	
	/// <summary>
	/// Picks the block's table if it has entries, otherwise the default table, and returns the
	/// first entry whose ParTime is at least time. Entries should therefore run from the lowest
	/// ParTime up: with (30, 2.0) and (60, 1.5), a time of 45 gives 1.5. If no entry matches, the
	/// result is 0.5.
	/// </summary>
	public float GetTimeMult( float time )
	{
		if ( TimeBonus == null || TimeBonus.Length == 0 )
		{
			if ( GridManager.Singleton.DefaultTimeBonusDataSet != null && GridManager.Singleton.DefaultTimeBonusDataSet.Length > 0 )
			{
				foreach ( TimeBonusData bd in GridManager.Singleton.DefaultTimeBonusDataSet )
				{
					if ( time <= bd.ParTime )
					{
						return bd.BonusMult;
					}
				}
			}
		}
		else
		{
			foreach( TimeBonusData b in TimeBonus )
			{
				if ( time <= b.ParTime )
				{
					return b.BonusMult;
				}
			}
		}
		return 0.5f;
	}
	
	/// <summary>
	/// Works like GetTimeMult, using SurvivorLostPar: with (0, 2.0) and (2, 1.5), one death gives
	/// 1.5. If no entry matches, the result is 0.5.
	/// </summary>
	public float GetSurvivorMult( int numDeaths )
	{
		if ( SurvivorBonus == null || SurvivorBonus.Length == 0 )
		{
			if ( GridManager.Singleton.DefaultSurvivorBonusDataSet != null && GridManager.Singleton.DefaultSurvivorBonusDataSet.Length > 0 )
			{
				foreach( SurvivorBonusData sbd in GridManager.Singleton.DefaultSurvivorBonusDataSet )
				{
					if ( numDeaths <= sbd.SurvivorLostPar )
					{
						return sbd.BonusMult;
					}
				}
			}
		}
		else
		{
			foreach( SurvivorBonusData sb in SurvivorBonus)
			{
				if ( numDeaths <= sb.SurvivorLostPar )
				{
					return sb.BonusMult;
				}
			}
		}
		return 0.5f;
	}
	
	private BlockScript[] mBlockScripts;
	/// <summary>
	/// Looked up once on first read and cached, so BlockScript components added after that are not
	/// included.
	/// </summary>
	public BlockScript[] BlockScripts
	{
		get
		{
			if ( mBlockScripts == null )
			{
				mBlockScripts = GetComponents<BlockScript>();
			}
			return mBlockScripts;
		}
	}
	
	private GameGrid mGameGrid;
	public GameGrid GameGrid
	{
		get { return mGameGrid; }
		set { mGameGrid = value; }
	
	}
	
	private Vector3 mGridOffset;
	private bool mGridOffsetSet = false;
	/// <summary>
	/// Computed on first read from the transform's position at that moment, and not recomputed if
	/// the block later moves.
	/// </summary>
	public Vector3 GridOffset
	{
		get
		{
			if ( mGridOffsetSet == false )
			{
				mGridOffsetSet = true;
				mGridOffset = new Vector3( gameObject.transform.position.x + ( Blueprint.GridPositionX + GlobalData.TileSize)/2, gameObject.transform.position.y + GlobalData.TileSize / 2, gameObject.transform.position.z + ( Blueprint.GridPositionY + GlobalData.TileSize ) / 2 );
			}
			return mGridOffset;
		}
	}
	
	/// <summary>
	/// InitialTiles only stores non-"Random" entries, so a cell with no entry reads as "Random".
	/// </summary>
	public string GetTileFromGrid( int row, int col )
	{
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.Column == col && pos.Row == row )
			{
				return pos.TileType;
			}
		}
		return "Random";
	}
	
	/// <summary>
	/// Column is index % NumColumns and row is index / NumColumns, laid out along +x and -z. With 5
	/// columns, index 7 is column 2, row 1, giving local x = 2*TileSize and z = -TileSize before
	/// the offset. For a negative index, the large added multiple keeps the modulo non-negative,
	/// while the row uses integer division toward zero: with 5 columns and 4 rows, -1 gives column
	/// 1999 % 5 = 4 and row 0.
	/// </summary>
	public Vector3 GetPositionFromIndex( int index )
	{
		Vector3 offset = new Vector3( ( Blueprint.GridPositionX + GlobalData.TileSize)/2, GlobalData.TileSize / 2, ( Blueprint.GridPositionY + GlobalData.TileSize ) / 2 );
		
		int wrapIndex = 0;
		if ( index < 0 ) //negative index is used for special off map tiles.
		{
			wrapIndex = Blueprint.NumRows * Blueprint.NumColumns * 100;
		}
		
		return transform.TransformPoint( new Vector3( ( ( index + wrapIndex ) % Blueprint.NumColumns ) * GlobalData.TileSize, -1 * ( GlobalData.TileSize / 2 ), ( index / Blueprint.NumColumns ) * GlobalData.TileSize  * -1  ) + offset );
	}
	
	/// <summary>
	/// Same mapping as GetPositionFromIndex; the extra offset is added in block-local space before
	/// the transform is applied.
	/// </summary>
	public Vector3 GetPositionFromIndexWithOffset( int index, Vector3 offset )
	{
		Vector3 standardOffset = new Vector3( ( Blueprint.GridPositionX + GlobalData.TileSize)/2, GlobalData.TileSize / 2, ( Blueprint.GridPositionY + GlobalData.TileSize ) / 2 );
		
		int wrapIndex = 0;
		if ( index < 0 ) //negative index is used for special off map tiles.
		{
			wrapIndex = Blueprint.NumRows * Blueprint.NumColumns * 100;
		}
		
		return transform.TransformPoint( new Vector3( ( ( index + wrapIndex ) % Blueprint.NumColumns ) * GlobalData.TileSize, -1 * ( GlobalData.TileSize / 2 ), ( index / Blueprint.NumColumns ) * GlobalData.TileSize  * -1  ) + standardOffset + offset );
	}
	
	/// <summary>
	/// Compares squared distances so no square root is needed. Null and invisible tiles are
	/// skipped, and 0 is returned when no tile qualifies.
	/// </summary>
	public int GetClosestIndexToPosition( Vector3 pos )
	{
		int closestIndex = 0;
		float distance = float.MaxValue;
		for ( int i = 0; i < mGameGrid.GridCount; ++i )
		{
			if ( mGameGrid.GridTiles[i] == null )
			{
				continue;
			}
		
			float dist = Vector3.SqrMagnitude( pos - GetPositionFromIndex( i ) );
			
			if ( dist >= distance )
			{
				continue;
			}
			if ( mGameGrid.GridTiles[i].TileType == "InvisibleWildcard" || mGameGrid.GridTiles[i].TileType == "InvisibleNonWildcard" )
			{
				continue;
			}
			
			distance = dist;
			closestIndex = i;
		}
		
		return closestIndex;
	}
	
	void OnDrawGizmos()
	{
		// Turning this flag off suppresses all gizmo drawing for the block.
		if ( mDrawGridGizmos == false )
		{
			return;
		}
		
		Gizmos.color = new Color(0,0,1,0.4f);
		foreach( List<int> surGroup in SurroundGroups )
		{
			foreach ( int tile in surGroup )
			{
				Gizmos.DrawSphere( GetPositionFromIndex( tile ), 0.5f );
			}
		}
	
		if ( Blueprint == null || Blueprint.NumColumns <= 0 || Blueprint.NumRows <= 0 )
		{
			return;
		}
		
		// Runs one row past NumRows; the extra row is drawn yellow.
		for ( int i = 0; i < Blueprint.NumRows + 1; ++i )
		{
			for( int j = 0; j < Blueprint.NumColumns; ++j )
			{
				{
					bool invisibleTile = false;
					string tileType = string.Empty;
					foreach ( InitialTilePosition tile in Blueprint.InitialTiles )
					{
						// InitialTiles rows and columns start at 1, hence i + 1 and j + 1.
						if ( tile.Column == j + 1 && tile.Row == i + 1 )
						{
							tileType = tile.TileType;
							if ( tile.TileType == "InvisibleWildcard" || tile.TileType == "InvisibleNonWildcard" )
							{
								invisibleTile = true;
								break;
							}
						}
					}
					
					if ( invisibleTile )
					{
						continue;
					}
					
					Vector3 pos = GetPositionFromIndex( i * Blueprint.NumColumns + j );
					
					pos.y += 0.5f;
					
					// Moves the gizmo space to each cell, so the cubes drawn at the origin sit in
					// place with the block's rotation and scale.
					Gizmos.matrix = Matrix4x4.TRS (pos, transform.rotation, transform.lossyScale);
					Gizmos.color = new Color(0,1,0,0.1f);
					
					if ( (tileType.Contains("Zombie") || tileType.Contains("TRex")) )
					{
						Gizmos.color = new Color(1,0,0,0.1f);
					}
					if ( i >= Blueprint.NumRows )
					{
						Gizmos.color = new Color(1,1,0,0.1f);
					}
					Gizmos.DrawCube( Vector3.zero ,new Vector3( GlobalData.TileSize,1,GlobalData.TileSize ) );
					Gizmos.color = new Color(1,1,1,0.4f);
					Gizmos.DrawWireCube( Vector3.zero ,new Vector3( GlobalData.TileSize,1,GlobalData.TileSize ) );
				}
			}
		}
	}
	
	/// <summary>
	/// Returns null when the cell has no stored entry.
	/// </summary>
	public InitialTilePosition GetInitialTileData( int row, int col )
	{
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.Column == col && pos.Row == row )
			{
				return pos;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// An existing entry is changed in place and returns before cleanup runs. A new entry is
	/// appended and then pruned if its type is "Random".
	/// </summary>
	public void SetTileType( int row, int col, string type )
	{
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.Column == col && pos.Row == row )
			{
				pos.TileType = type;
				return;
			}
		}
		
		//otherwise were adding a new initial tile
		InitialTilePosition ipost = new InitialTilePosition();
		ipost.Row = row;
		ipost.Column = col;
		ipost.TileType = type;
		Blueprint.InitialTiles.Add( ipost );
		
		CleanupInitialTiles();
	}
	
	/// <summary>
	/// A cell stepping to "Random" has its entry removed by the cleanup, so a missing entry stands
	/// for "Random". A new cell starts at "CopTile".
	/// </summary>
	public void IterateTileType( int row, int col )
	{
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.Column == col && pos.Row == row )
			{
				pos.TileType = NextTileType( pos.TileType );
				CleanupInitialTiles();
				return;
			}
		}
				
		//otherwise were adding a new initial tile
		InitialTilePosition ipost = new InitialTilePosition();
		ipost.Column = col;
		ipost.Row = row;
		ipost.TileType = NextTileType( "Random" );
		Blueprint.InitialTiles.Add( ipost );
		
		CleanupInitialTiles();
	}
	
	/// <summary>
	/// Only rebuilds when at least one "Random" entry exists. Blueprint.InitialTiles is then
	/// replaced by a new list.
	/// </summary>
	private void CleanupInitialTiles()
	{
		bool needsCleanup = false;
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.TileType == "Random" )
			{
				needsCleanup = true;
				break;
			}
		}
		
		if ( needsCleanup == false )
			return;
			
		List<InitialTilePosition> newTiles = new List<InitialTilePosition>();
		foreach (InitialTilePosition pos in Blueprint.InitialTiles)
		{
			if ( pos.TileType != "Random" )
			{
				newTiles.Add( pos );
			}
		}
		Blueprint.InitialTiles = newTiles;
	}
	
	/// <summary>
	/// Cycles Random, CopTile, CivTile, SoldierTile, ScienceTile, ZombieTile and back to Random.
	/// Any other type maps to "Random".
	/// </summary>
	public string NextTileType( string lastType )
	{
		switch ( lastType )
		{
			case "Random":
				return "CopTile";
			case "CopTile":
				return "CivTile";
			case "CivTile":
				return "SoldierTile";
			case "SoldierTile":
				return "ScienceTile";
			case "ScienceTile":
				return "ZombieTile";
			case "ZombieTile":
				return "Random";
			
			default :
				return "Random";
		}
	}
	
	public void AddOffmapInfector( OffmapInfectorData data )
	{
		Blueprint.OffmapInfectors.Add( data );
	}
	
	/// <summary>
	/// Converts a row and column starting at 1 into a flat index starting at 0: row 2, column 3
	/// with 5 columns gives 1*5 + 2 = 7.
	/// </summary>
	public int GetGridIndexFromRowColumns( int row, int col )
	{
		return ( row - 1 ) * Blueprint.NumColumns+ ( col - 1 );
	}
	
	private int mNumActiveInvaders = 0;
	public int NumActiveInvaders
	{
		get
		{
			return mNumActiveInvaders;
		}		
		// Setting 0 unpauses the grid's animations and makes every tile collider solid. Going from
		// 0 to a positive count turns colliders into triggers, except on AlwaysTrigger tiles. A
		// negative value runs neither branch and is stored as 0.
		set
		{
			if ( value == 0 )
			{
				AnimationManager.Singleton.UnpauseAll( mGameGrid );
				foreach( Tile gridTile in mGameGrid.GridTiles )
				{
					if ( gridTile == null || gridTile.collider == null )
					{
						continue;
					}
					gridTile.collider.isTrigger = false;
				}
			}
			else if ( mNumActiveInvaders == 0 && value > 0 )
			{
				foreach( Tile gridTile in mGameGrid.GridTiles )
				{
					if ( gridTile == null || gridTile.collider == null )
					{
						continue;
					}
					
					if ( gridTile.AlwaysTrigger )
					{
						continue;
					}
					
					gridTile.collider.isTrigger = true;
				}
			}
			
			mNumActiveInvaders = value;
			if ( mNumActiveInvaders < 0 )
			{
				mNumActiveInvaders = 0;
			}		
		}
	}
	
	/// <summary>
	/// Writes the field directly, so none of the setter's collider or animation changes happen.
	/// </summary>
	public void ResetNumInvaders()
	{
		mNumActiveInvaders = 0;
	}
	
	public bool mDrawGridGizmos = true;
}
