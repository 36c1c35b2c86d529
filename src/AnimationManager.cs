/*
 * Counts the tiles currently animating, keeping their game objects in a list so each tile counts
 * once, and pauses or resumes a grid's tile animations against an idle-animation cap. The counter
 * moves only through TileAnimationStarted and TileAnimationStopped, which the grid-wide methods
 * call per tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class AnimationManager : MonoBehaviour
{
	private static AnimationManager mInstance;

	private int mCurrentActiveAnimations;
	/// <summary>
	/// Negative means not yet read; MaxActiveAnimations fills it from GlobalData on first use.
	/// </summary>
	private int mMaxActiveAnimations = -1;

	private List<GameObject> mActiveTiles = new List<GameObject>(128);

	public static AnimationManager Singleton
	{
		get
		{
			if(!mInstance)
			{
				mInstance = FindObjectOfType(typeof(AnimationManager)) as AnimationManager;
				if (!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "AnimationManagerContainer";		
					mInstance = container.AddComponent(typeof(AnimationManager)) as AnimationManager;
				}
			}
			return mInstance;
		}
	}

	public int MaxActiveAnimations
	{
		get
		{
			if(mMaxActiveAnimations < 0)
			{
				mMaxActiveAnimations = GlobalData.MaxIdleAnimations;
			}
			return mMaxActiveAnimations;
		}
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.F12))
		{
			Debug.LogWarning("Number of active anims = "+mCurrentActiveAnimations.ToString());
		}
	}

	public void PauseAll(GameGrid grid)
	{
		foreach(Tile tile in grid.GridTiles)
		{
			if(tile == null || !tile.HasAnimation) continue;

			tile.AnimationPaused = true;

			TileAnimationStopped(tile);
		}
	}

	public void UnpauseAll(GameGrid grid)
	{
		// Walks from the last grid slot down to 0; non-zombie tiles stop resuming once the count
		// reaches the cap, while zombie tiles always resume and are counted, so the total can pass
		// the cap.
		for(int i=grid.GridCount - 1; i>=0; --i)
		{
			Tile tile = grid.GridTiles[i];

			if(tile == null || !tile.HasAnimation) continue;

			if(!tile.Blueprint.IsZombie && mCurrentActiveAnimations >= MaxActiveAnimations)
			{
				continue;
			}

			tile.AnimationPaused = false;

			TileAnimationStarted(tile);
		}
	}

	public void GridDeactivated(GameGrid grid)
	{
        foreach(Tile tile in grid.GridTiles)
        {	
			if(tile == null || !tile.HasAnimation) continue;

            TileAnimationStopped(tile);
        }
	}

    /// <summary>
    /// Registers every animated tile in the grid without checking the cap.
    /// </summary>
    public void AddGrid(GameGrid grid)
    {
        foreach(Tile tile in grid.GridTiles)
        {	
			if(tile == null) continue;
			
			TileAnimationStarted(tile);
		}
    }

	public void TileAnimationStopped(GameObject obj)
	{
		Tile tile = obj.GetComponent<Tile>();
		if(tile == null)
		{
			return;
		}

		TileAnimationStopped(tile);
	}

	public void TileAnimationStopped(Tile t)
	{
        // Tiles not in the list are ignored, so stopping a tile twice decrements only once.
        if(!t.HasAnimation || !mActiveTiles.Contains(t.gameObject))
        {
            return;
        }

        mActiveTiles.Remove(t.gameObject);
         
		mCurrentActiveAnimations --;
	}

	public void TileAnimationStarted(GameObject obj)
	{
		Tile tile = obj.GetComponent<Tile>();
		if(tile == null)
		{
			return;
		}

		TileAnimationStarted(tile);
	}

	public void TileAnimationStarted(Tile t)
	{
        // The membership check keeps a tile from being counted twice.
        if(mActiveTiles.Contains(t.gameObject))
        {
            return;
        }

        if(!t.HasAnimation)
        {
            return;
        }

		mActiveTiles.Add(t.gameObject);
		mCurrentActiveAnimations ++;
	}
}
