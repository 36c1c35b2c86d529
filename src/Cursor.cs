using UnityEngine;
using System.Collections.Generic;

[System.Serializable()]
public class CursorShapeObject
{
	public int XOffset; //can't use bytes, because we need to be able to support negative offsets.  However we are losing 16 bits per shape object, but it should be fine.
	public int YOffset;
}

[System.Serializable()]
public class CursorTypeTransform
{
	public GameObject CursorType;
	public Vector3 Offset;
	
	public Vector3 RotationData;
}

[AddComponentMenu("GameObjects/Cursor")]
public class Cursor : MonoBehaviour 
{
    public CursorShapeObject [] CursorShape;
    public GameObject [] CursorObjects;
	
	public string[] ValidTileTypes;
	
	//these objects will show on top of tiles that are wrong for the cursor shape.
	public GameObject [] InvalidCursorObjects;
	
	//cache the original rotation values so we can restore them, instead of zeroing, because values could be set in editor.
	private Vector3[] CursorObjectRotations;
    public Vector3 CursorObjectPositionOffset;
	private Vector3 InitialRotationVec;
	
	public bool FindOffsetTile = false;
	
	private Tile mMainAttachTile;
	
	//cached for general use
	private List<Tile> mAttachedTiles;
	
	private BlockObject mBlockObjectAttach;
	
	//cache handling items that should not reside on identical tiles, like robots and items.
	private List<int> mCursorIndexes;
	
	public Tile MainAttachTile
	{
		get { return mMainAttachTile; }
	}
	
	void Awake()
	{
		if ( CursorShape.Length > 0 )
		{
			mAttachedTiles = new List<Tile>( CursorShape.Length );
			mCursorIndexes = new List<int>( CursorShape.Length );
		}
		else
		{
			mAttachedTiles = new List<Tile>( 4 );
			mCursorIndexes = new List<int>( 4 );
		}
		
		// CursorObjects is indexed in step with this array, so both must keep the same length
		// after Awake.
		CursorObjectRotations = new Vector3[CursorObjects.Length];
		int counter = 0;
		foreach( GameObject item in CursorObjects )
		{
			CursorObjectRotations[counter] = item.transform.localEulerAngles;
			counter++;
		}
	}
	
	public void UpdateCursor()
	{
		if ( mMainAttachTile == null )
		{
			return;
		}
		
		//if we don't have a cached tile, we are not on tile attachment mode.
		foreach( Tile tile in mAttachedTiles )
		{
			// Any tile whose grid index no longer matches the cached indexes makes the cursor
			// rebuild from the main tile.
			if ( mCursorIndexes.Contains( tile.GridIndex ) == false )
			{
				//we need an invalidation if for instance a crate spawns in the middle of the item cursor.
				AttachToTile( mMainAttachTile );
				return;
			}
		}
		
	}
	
	public void AttachToTile( Tile t )
	{
		mAttachedTiles.Clear();
		mCursorIndexes.Clear();
		mMainAttachTile = t;
		
		mBlockObjectAttach = null;
		
		if ( t == null )
		{
			Debug.LogError("No tile to attach unto");
			return;
		}
		
		gameObject.transform.position = t.gameObject.transform.position; 
		gameObject.transform.rotation = t.GameGrid.CampaignBlock.transform.rotation;
		// Turned 180 degrees from the block's rotation so it faces the grid's viewing side.
		gameObject.transform.Rotate ( 0.0f, 180.0f,0.0f);
		
		gameObject.SetActiveRecursively( true );
		
		foreach( GameObject item in InvalidCursorObjects )
		{
			item.active = false;
		}
		
		// With no shape, the cursor covers only the target tile and skips the valid-type checks.
		if ( CursorShape.Length == 0 )
		{
			mAttachedTiles.Add( t );
			
			if ( CursorObjects.Length > 0 )
			{
				CursorObjects[0].transform.position = t.gameObject.transform.TransformPoint( CursorObjectPositionOffset );
				CursorObjects[0].transform.localEulerAngles = CursorObjectRotations[0];
			}
			GetCursorIndexes();
			return;
		}
		
		foreach( GameObject item in CursorObjects )
		{
			item.active = false;
		}
		
		int numTilesEnabled = 0;
		int invalidTilesEnabled = 0;
		foreach( CursorShapeObject obj in CursorShape )
		{
			// Offsets that fall off the grid are skipped silently.
			Tile offsetTile = t.GameGrid.GetTileFromOffset( t, obj.XOffset, obj.YOffset );
			if ( offsetTile == null )
			{
				continue;
			}
			
			// An empty or null ValidTileTypes lets every tile type through.
			if ( ValidTileTypes != null && ValidTileTypes.Length > 0 )
			{
				bool found = false;
				foreach( string validType in ValidTileTypes )
				{
					if ( offsetTile.TileType == validType )
					{
						found = true;
						break;
					}
				}
				
				//we need to check for invalid placement sprite then continue out, this placement will be wrong.
				if ( found == false )
				{
					//find remaining invalid cursor
					if ( invalidTilesEnabled < InvalidCursorObjects.Length )
					{
						InvalidCursorObjects[invalidTilesEnabled].active = true;
						InvalidCursorObjects[invalidTilesEnabled].transform.position = offsetTile.gameObject.transform.TransformPoint( CursorObjectPositionOffset );
						invalidTilesEnabled++;
					}
					continue;
				}
			}
			
			mAttachedTiles.Add( offsetTile );
			
			// numTilesEnabled keeps counting even when it runs past the available CursorObjects,
			// so extra valid tiles still attach but get no visual.
			if ( CursorObjects.Length > numTilesEnabled )
			{
				CursorObjects[numTilesEnabled].active = true;
				CursorObjects[numTilesEnabled].transform.position = offsetTile.gameObject.transform.TransformPoint( CursorObjectPositionOffset );
			}
			numTilesEnabled++;
			
		}
		//now fix cursor indexes.
		GetCursorIndexes();
	}
	
	public void AttachToBlockObject( BlockObject b )
	{
		mAttachedTiles.Clear();
		mCursorIndexes.Clear();
		mMainAttachTile = null;
		mBlockObjectAttach = b;
		
		gameObject.transform.position = b.gameObject.transform.position; 
		gameObject.transform.rotation = b.GameGrid.CampaignBlock.transform.rotation;
		gameObject.transform.Rotate ( 0.0f, 180.0f,0.0f);
		
		gameObject.SetActiveRecursively( true );
		
		// A block object shows the first cursor object alone.
		foreach( GameObject item in InvalidCursorObjects )
		{
			item.active = false;
		}
		for ( int i = 1; i < CursorObjects.Length; ++i )
		{
			CursorObjects[i].active = false;
		}
		
		// The first transform whose CursorType name appears in this cursor's name wins. Otherwise
		// the default offset is used.
		foreach( CursorTypeTransform trans in b.CursorTypeTransforms )
		{
			if ( gameObject.name.Contains( trans.CursorType.name ) )
			{
				CursorObjects[0].transform.position = b.gameObject.transform.TransformPoint( trans.Offset ); 
				// This rotation adds to the current one. DisableCursor restores the cached
				// rotations, which stops repeated attaches from piling up.
				CursorObjects[0].transform.Rotate(trans.RotationData);
				return;
			}
		}
		
		CursorObjects[0].transform.position = b.gameObject.transform.TransformPoint( CursorObjectPositionOffset ); 
		return;
	}
	
	public BlockObject GetAttachedBlockObject()
	{
		return mBlockObjectAttach;
	}
	
	/// <summary>
	/// Null tiles are skipped, so this list can be shorter than the attached tile list.
	/// </summary>
	public List<int> GetCursorIndexes()
	{
		mCursorIndexes.Clear();
		
		foreach( Tile t in mAttachedTiles )
		{
			if ( t == null )
			{
				continue;
			}
			
			mCursorIndexes.Add( t.GridIndex );
		}
		
		return mCursorIndexes;
	}
	
	public void DisableCursor()
	{
		mMainAttachTile = null;
		gameObject.SetActiveRecursively(false);
		
		mAttachedTiles.Clear();
		for ( int i = 0; i < CursorObjects.Length; ++i )
		{
			CursorObjects[i].transform.localEulerAngles = CursorObjectRotations[i];
		}
	}
	
}
