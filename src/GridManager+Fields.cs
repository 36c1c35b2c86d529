using UnityEngine;
using System.Collections.Generic;

public partial class GridManager : MonoBehaviour {
	#region Private Fields
    /// <summary>
    /// Player actions already sent to the grid. Update sends the difference and then catches up to
    /// mPlayerActions.
    /// </summary>
    private int mPreviousActionCount = 0;
    private int mPlayerActions = 0;

	/// <summary>
	/// Container holding all tiles that need to update after moving finishes.
	/// </summary>
    private List<Tile> mUpdatingTiles = new List<Tile>();

    /// <summary>
    /// Flag that lets us know if any tile is still in motion.
    /// </summary>
    private bool mTileMoving;

    /// <summary>
    /// Total number of tiles currently in motion.
    /// </summary>
    private int NumMoving = 0;

    /// <summary>
    /// Reset to None after each drop finishes.
    /// </summary>
    private TileMoveType CurrentMoveType;

    /// <summary>
    /// All grids currently loaded in. (should ever only have two, one for the current
    /// transition group and another for the one we're transitioning from.)
    /// </summary>
	private List<GameGrid> mGameGrids;

    /// <summary>
    /// Grid we are currently processing.
    /// </summary>
    private GameGrid mCurrentGrid;

    /// <summary>
    /// Block we are currently setting up/playing.
    /// </summary>
    private CampaignBlock mCurrentBlock;

    /// <summary>
    /// Index into BlockTransitions. It reaching BlockTransitions.Length means the level is done.
    /// </summary>
    private int mTransitionIndex = 0;

    public CameraTransitionGroup[] BlockTransitions;

    private CameraTransitionGroup mCurrentTransitionGroup;

    public SkirmishBlockData[] SkirmishBlocks;

    /// <summary>
    /// Transition groups with an index below this get a random skirmish block in non-campaign
    /// modes.
    /// </summary>
    public int NumSkirmishBlocks = 0;

    private bool mVictoryDefeatComplete;

    /// <summary>
    /// Set by Victory or Defeat and handled on a later frame in Update, which opens the menus.
    /// </summary>
    private bool mGameEndRequest;

    private bool mGameVictoryState;

    #endregion
}
