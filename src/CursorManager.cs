using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Managers/Cursor Manager")]
public class CursorManager : MonoBehaviour
{
	private static CursorManager mInstance;
	/// <summary>
	/// Returns the instance already in the scene if there is one, otherwise adds one on a new
	/// object. The result is cached for later calls.
	/// </summary>
	public static CursorManager Singleton
	{
		get
		{
			if (!mInstance)
			{
				// Check if an instance already exists in scene
				mInstance = FindObjectOfType(typeof(CursorManager)) as CursorManager;
				if (!mInstance)
				{
					// Make a new instance if one doesnt already exist
					GameObject container = new GameObject();
					
					container.name = "CursorManagerContainer";
					
					mInstance = container.AddComponent(typeof(CursorManager)) as CursorManager;
				}
			}
			return mInstance;
		}
	}
	
	// Reference to cursors
	public CursorData[] Cursors;
	/// <summary>
	/// Keyed by CursorName. An empty mActiveCursor means no cursor is active.
	/// </summary>
	private Dictionary<string, Cursor> mCursorDictionary;
	private string mActiveCursor = string.Empty;
	
	// Keeps track of whats hovered over
	private Tile mCurrentTile;
	private BlockObject mCurrentBlockObject;
	
	// Coordinate offset
	private int mXOffset;
	private int mYOffset;
	private bool mUseOffset;
	
	/// <summary>
	/// Clears the offset flag even when no cursor is active.
	/// </summary>
	public void DisableActiveCursor()
	{
		mUseOffset = false;
		if (mActiveCursor == string.Empty)
			return;
		
		mCursorDictionary[mActiveCursor].DisableCursor();
		mActiveCursor = string.Empty;
	}
	
	/// <summary>
	/// Called when CursorManager is attached to an object
	/// </summary>
	void Awake()
	{
		// Initialize the cursor dictionary
		mCursorDictionary = new Dictionary<string, Cursor>(Cursors.Length);
		// Each cursor object is instantiated once and starts hidden. With a duplicate CursorName
		// the later entry replaces the earlier one in the dictionary.
		foreach (CursorData c in Cursors)
		{
			GameObject newIndicator = (GameObject)Instantiate(c.CursorObject);
			newIndicator.SetActiveRecursively(false);
			mCursorDictionary[c.CursorName] = newIndicator.GetComponent<Cursor>();
			mCursorDictionary[c.CursorName].DisableCursor();
		}
	}
	
	void Start()
	{
	}
	
	/// <summary>
	/// Select a block object
	/// </summary>
	/// <param name='b'>
	/// The block object to select
	/// </param>
	/// <param name='cursorType'>
	/// Key of the cursor type i.e. 'Select' or 'Attack'
	/// </param>
	public void SelectBlockObject(BlockObject b, string cursorType)
	{
		// Selecting the same object again with the same cursor type leaves everything as it is.
		if (mCurrentBlockObject == b && cursorType == mActiveCursor)
			return;
		
		// This runs before the type check, so an unknown type still hides the current cursor.
		DisableActiveCursor();
		
		// Check if the cursortype accessed is a valid cursor type
		if (!mCursorDictionary.ContainsKey(cursorType))
		{
			Debug.LogError("Could not find cursor type - " + cursorType);
			return;
		}
		
		// Attach the cursor object to a tile
		mCursorDictionary[cursorType].AttachToBlockObject(b);
		mActiveCursor = cursorType;
		
		mCurrentBlockObject = b;
		// A tile selection and a block object selection are never held at the same time.
		mCurrentTile = null;
	}
	
	public int XOffset
	{
		get { return mXOffset; }
	}
	
	public int YOffset
	{
		get { return mYOffset; }
	}
	
	public bool UseOffset
	{
		get { return mUseOffset; }
	}
	
	/// <summary>
	/// Select a tile
	/// </summary>
	public void SelectTile(Tile t, int xOffset, int yOffset, string cursorType)
	{
		// Check if valid cursor type
		if (!mCursorDictionary.ContainsKey(cursorType))
		{
			Debug.LogError("Could not find cursor type - " + cursorType);
			return;
		}
		
		// The offset is applied first, so the same-tile check below compares against the offset
		// tile.
		Cursor currentCursor = mCursorDictionary[cursorType];
		
		// Get offset if cursor needs it
		if (currentCursor.FindOffsetTile)
			t = t.GameGrid.GetTileFromOffset(t, xOffset, yOffset);
		
		// Just update the cursor if the selected tile is the same tile
		if (mCurrentTile == t && mActiveCursor == cursorType)
		{
			// When the tile and type are unchanged, the cursor is refreshed rather than
			// reattached, and XOffset and YOffset keep their earlier values.
			mCursorDictionary[cursorType].UpdateCursor();
			return;
		}
		
		// Reset the offset variables
		mUseOffset = false;
		
		// Turn off all other cursors
		DisableActiveCursor();
		
		// Set the offset if the cursor needs it
		if (currentCursor.FindOffsetTile)
		{
			// Offsets are recorded only for cursors that use them, and are read back through
			// XOffset, YOffset and UseOffset.
			mUseOffset = true;
			mXOffset = xOffset;
			mYOffset = yOffset;
		}
		
		// Attach the cursor object to a tile
		mCursorDictionary[cursorType].AttachToTile(t);
		mActiveCursor = cursorType;
		
		mCurrentTile = t;
		mCurrentBlockObject = null;		
	}
	
	/// <summary>
	/// Select a tile
	/// </summary>
	/// <param name='t'>
	/// The tile to select
	/// </param>
	/// <param name='cursorType'>
	/// Key of the cursor type i.e. 'Select' or 'Attack'
	/// </param>
	public void SelectTile(Tile t, string cursorType)
	{
		// Just update the cursor if the selected tile is the same tile
		if (mCurrentTile == t && mActiveCursor == cursorType)
		{
			mCursorDictionary[cursorType].UpdateCursor();
			return;
		}
		
		// Turn off all other cursors
		DisableActiveCursor();
		
		// Check if the cursortype accessed is a valid cursor type
		if (!mCursorDictionary.ContainsKey(cursorType))
		{
			Debug.LogError("Could not find cursor type - " + cursorType);
			return;
		}
		
		// Attach the cursor object to a tile
		mCursorDictionary[cursorType].AttachToTile(t);
		mActiveCursor = cursorType;
		
		mCurrentTile = t;
		mCurrentBlockObject = null;
	}
	
	/// <summary>
	/// Deselect the current selected tile
	/// </summary>
	public void DeselectTile()
	{
		// Clears both references so the next selection of the same tile or object is not skipped
		// as a repeat.
		DisableActiveCursor();
		
		mCurrentTile = null;
		mCurrentBlockObject = null;
	}
	
	/// <summary>
	/// Get the block object that the current active cursor is attached to
	/// </summary>
	public BlockObject GetActiveBlockObject()
	{
		// Requires an active cursor. With mActiveCursor empty, the lookup throws
		// KeyNotFoundException.
		return mCursorDictionary[mActiveCursor].GetAttachedBlockObject();
	}
	
	/// <summary>
	/// Get the indexes of a cursor type when its attached to the tile it is currently attached to i.e. if the cursor is visible
	/// </summary>
	public List<int> GetActiveCursorIndexes()
	{
		// If no cursor is active - return an empty list
		if (mActiveCursor != string.Empty)
			return mCursorDictionary[mActiveCursor].GetCursorIndexes();
		else
			return new List<int>();
	}
	
	/// <summary>
	/// Get the indexes of a cursor type if its attached to a input tile
	/// </summary>
	/// <param name='cursorType'>
	/// Key of the cursor type i.e. 'Select' or 'Attack'
	/// </param>
	/// <param name='t'>
	/// The tile to base the cursor on
	/// </param>
	public List<int> GetCursorIndexes(string cursorType, Tile t)
	{
		// An unknown type returns null, not an empty list.
		if (!mCursorDictionary.ContainsKey(cursorType))
		{
			Debug.LogError("No cursor found - " + cursorType);
			return null;
		}
		
		// The cursor is attached to t only long enough to read its indexes. It is then put back on
		// its previous tile or, when it is the active cursor on a block object, on that object;
		// otherwise it is disabled.
		Tile currentTile = mCursorDictionary[cursorType].MainAttachTile;
		mCursorDictionary[cursorType].AttachToTile(t);
		// A copy, since re-attaching the cursor below clears its own list.
		List<int> retVal = new List<int>(mCursorDictionary[cursorType].GetCursorIndexes());
		
		// Check if this cursor was attached to anything before this function
		if (currentTile == null)
		{
			mCursorDictionary[cursorType].DisableCursor();
			if (mActiveCursor == cursorType && mCurrentBlockObject != null)
				mCursorDictionary[cursorType].AttachToBlockObject(mCurrentBlockObject);
			return retVal;
		}
		
		mCursorDictionary[cursorType].AttachToTile(currentTile);
		return retVal;
	}
}
