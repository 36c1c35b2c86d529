using UnityEngine;

/// <summary>
/// Serializable so the TileColors entries can be edited in the inspector.
/// </summary>
[System.Serializable]
public class TileDragColorCombo
{
	public string TileType;
	public Color DragColor;
}

/// <summary>
/// DrawLine is called while dragging and HideLine every frame. The line disappears on the first
/// frame with no DrawLine.
/// </summary>
public class DragLineManager : MonoBehaviour
{
	private static DragLineManager mInstance;
	public static DragLineManager Singleton
	{
		get
		{
			if (!mInstance)
			{
				// Check if an instance already exists in scene
				mInstance = FindObjectOfType(typeof(DragLineManager)) as DragLineManager;
				if (!mInstance)
				{
					// Make a new instance if one doesnt already exist
					GameObject container = new GameObject();
					
					container.name = "DragLineManagerContainer";
					
					mInstance = container.AddComponent(typeof(DragLineManager)) as DragLineManager;
				}
			}
			return mInstance;
		}
	}
	
	public float HeightMult = 1f;
	public Vector3 PointOffset;
	public GameObject LineRendererObject;
	private LineRenderer mLineRenderer;
	/// <summary>
	/// Holds the Time.time of the last DrawLine. HideLine compares against it so a line drawn this
	/// frame stays visible.
	/// </summary>
	private float hitTime;
	public int NumPoints;
	
	public TileDragColorCombo[] TileColors;
	
	private int mIndexStart;
	private int mIndexEnd;
	private GameGrid mGameGrid;
	
	// Use this for initialization
	void Start()
	{
		mLineRenderer = LineRendererObject.GetComponent<LineRenderer>();
		// The vertex count is fixed here. The two-point branch writes indexes 0 and 1, so
		// NumPoints is expected to be at least 2.
		mLineRenderer.SetVertexCount(NumPoints);
		LineRendererObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Draws a line from one tile to the next
	/// </summary>
	public void DrawLine(GameGrid grid, int start, int end)
	{
		if (mLineRenderer == null)
			return;
		
		// Get the line timestamp so all old line renders will not be shown next frame
		hitTime = Time.time;
		
		// Colours and positions are rebuilt only when the grid or indexes changed.
		bool linesChanged = false;
		
		if (mGameGrid == null || mGameGrid != grid)
			linesChanged = true;
		
		if (start != mIndexStart || end != mIndexEnd)
			linesChanged = true;
		
		if (linesChanged)
		{
			LineRendererObject.SetActiveRecursively(true);
			mGameGrid = grid;
			mIndexStart = start;
			mIndexEnd = end;
			
			// Set the colors of the path
			Color startColor = Color.white;
			Color Endcolor = Color.black;
			
			// Later matching entries override earlier ones. Unmatched tile types keep white and
			// black.
			foreach (TileDragColorCombo c in TileColors)
			{
				if (c.TileType == mGameGrid.GetTileAtIndex(mIndexStart).TileType)
					startColor = c.DragColor;
				
				if (c.TileType == mGameGrid.GetTileAtIndex(mIndexEnd).TileType)
					Endcolor = c.DragColor;
			}
			
			mLineRenderer.SetColors(startColor, Endcolor);
			
			// Set the linerender positions, interpolating if there is more than 1 point
			Vector3 startPos = mGameGrid.GetPositionFromIndex(mIndexStart) + PointOffset;
			Vector3 endPos = mGameGrid.GetPositionFromIndex(mIndexEnd) + PointOffset;
			
			if (NumPoints <= 2)
			{
				mLineRenderer.SetPosition(0, startPos);
				mLineRenderer.SetPosition(1, endPos);
			}
			else
			{
				// Get the number of links, will always be 1 less than the number of points
				int links = NumPoints - 1;
				
				// For example, NumPoints 5 gives 4 links, each a quarter of the span.
				Vector3 d = (endPos - startPos) / (float)links;
				Vector3 pos = startPos;
				
				for (int i = 0; i < NumPoints; i++)
				{
					// The last point is snapped to endPos, so the added arch height never shifts
					// the end.
					if (i == NumPoints - 1)
						pos = endPos;
					
					mLineRenderer.SetPosition(i, pos);
					
					pos = pos + d;
					// Adds cos(i/NumPoints·π)·HeightMult after each point. With NumPoints 5,
					// heights are 0, 1, 1.81, 2.12 times HeightMult, and then the end point.
					pos += new Vector3(0, Mathf.Cos((float)i / NumPoints * Mathf.PI) * HeightMult, 0);
				}
			}
		}
	}
	
	/// <summary>
	/// Hides the line.
	/// This is polled every frame it seems like because I cant seem to find a event for when the mouse is not dragging any more
	/// </summary>
	public void HideLine()
	{
		// If we already drew the line this frame, we dont have to check if the line shouldnt be shown
		// Also if the line renderer is null, something is wrong and theres nothing to hide
		if (mLineRenderer == null || hitTime == Time.time)
			return;
		
		mGameGrid = null;
		// -1 and a null grid make the next DrawLine count as changed for any indexes.
		mIndexStart = -1;
		mIndexEnd = -1;
		LineRendererObject.SetActiveRecursively(false);
	}
}
