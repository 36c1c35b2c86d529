using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board of one city block: NumRows x NumColumns cells indexed row by row (row *
/// NumberOfColumns + column; row 0 is the far edge, tiles fall towards the last row and new ones
/// come in above row 0), with its off-map attackers, block objects and rules. A connected group
/// of zombie tiles is surrounded when every cell around it on the board holds a living
/// survivor-side tile or a wildcard, the survivor-side ones of one MatchType (the board edge counts
/// as held). GridManager creates one per block and ticks it by hand.
/// </summary>
public class GameGrid
{
	#region Private Fields

	private CampaignBlock mCampaignBlock;
	private BlockBlueprint mBlueprint;
	private int mRows;
	private int mColumns;
	private Tile[] mTiles = new Tile[0];

	private VictoryConditionEnum mVictoryCondition;
	private DefeatConditionEnum mDefeatCondition;
	private List<TileWeight> mDefaultTileWeights;

	private int mDropFreezes;
	private bool mDropRequest;
	private bool mDropNeeded;

	/// <summary>
	/// Type of the last swap or drop this grid started. GridManager resets its own copy right
	/// after TileMoveEnd, so a drop started there is known only here.
	/// </summary>
	private TileMoveType mMoveType = TileMoveType.None;

	/// <summary>
	/// Type of the next drop: MatchExplode after surround kills (a cascade), else GridUpdate.
	/// </summary>
	private TileMoveType mDropMoveType = TileMoveType.GridUpdate;

	/// <summary>
	/// Tiles were replaced, infected or respawned outside a move: the board is checked for
	/// surrounds (traps) on the next free update.
	/// </summary>
	private bool mBoardChanged;
	private bool mStarted;
	private bool mCompleted;

	/// <summary>
	/// Tiles to remove on the next update; kills come from inside tile events and loops.
	/// </summary>
	private List<Tile> mKillQueue = new List<Tile>(16);
	private Dictionary<int, string> mRespawns = new Dictionary<int, string>();
	private List<int> mReservedIndexes = new List<int>(8);

	/// <summary>
	/// Infectors holding a target (InfectIndex set), counted against MaxInfectors.
	/// </summary>
	private List<TileInfection> mInfectors = new List<TileInfection>(16);

	private bool mOffmapEnabled = true;
	private List<Tile> mOffmapAttackers = new List<Tile>(8);

	/// <summary>
	/// Target index to the attacker holding it.
	/// </summary>
	private Dictionary<int, Tile> mOffmapClaims = new Dictionary<int, Tile>();

	/// <summary>
	/// Per Blueprint.OffmapInfectors entry: seconds or player actions until its attacker
	/// (re)spawns, negative when none is due.
	/// </summary>
	private float[] mOffmapSpawnTimes = new float[0];
	private int[] mOffmapSpawnMoves = new int[0];

	private int mMinSurroundersNeeded = int.MaxValue;
	private int mMaxSurroundersAvailable;
	private int mPlayerActions;

	private List<BlockObject> mBlockObjects = new List<BlockObject>(8);

	/// <summary>
	/// Reward crates still closed on the board, and those already opened.
	/// </summary>
	private List<BlockObject> mRewardObjects = new List<BlockObject>(4);
	private List<BlockObject> mOpenedRewards = new List<BlockObject>(4);

	private InfectDirection[] mDirections = new InfectDirection[]
	{
		InfectDirection.Up, InfectDirection.Down, InfectDirection.Left, InfectDirection.Right
	};

	#endregion

	#region Public Properties

	public CampaignBlock CampaignBlock
	{
		get { return mCampaignBlock; }
	}

	public BlockBlueprint Blueprint
	{
		get { return mBlueprint; }
	}

	public BlockScript[] BlockScripts
	{
		get { return mCampaignBlock.BlockScripts; }
	}

	/// <summary>
	/// Cell to tile, null when empty. A tile killed this move stays until the next update.
	/// </summary>
	public Tile[] GridTiles
	{
		get { return mTiles; }
	}

	public int GridCount
	{
		get { return mTiles.Length; }
	}

	public int NumberOfRows
	{
		get { return mRows; }
	}

	public int NumberOfColumns
	{
		get { return mColumns; }
	}

	public VictoryConditionEnum VictoryCondition
	{
		get { return mVictoryCondition; }
		set { mVictoryCondition = value; }
	}

	public DefeatConditionEnum DefeatCondition
	{
		get { return mDefeatCondition; }
		set { mDefeatCondition = value; }
	}

	/// <summary>
	/// Weights of new random tiles: the blueprint's, or the global survivor weights.
	/// </summary>
	public List<TileWeight> DefaultTileWeights
	{
		get { return mDefaultTileWeights; }
		set { mDefaultTileWeights = value; }
	}

	/// <summary>
	/// Above zero, drops are held (death and damage events freeze the board while they play).
	/// </summary>
	public int DropFreezes
	{
		get { return mDropFreezes; }
		set { mDropFreezes = value; }
	}

	/// <summary>
	/// Asks for a drop, and the surround check after it, on the next free update.
	/// </summary>
	public bool DropRequest
	{
		set { mDropRequest = value; }
	}

	/// <summary>
	/// Surrounders the cheapest zombie group needs, Int32.MaxValue when none can be surrounded.
	/// </summary>
	public int MinSurroundersNeeded
	{
		get { return mMinSurroundersNeeded; }
	}

	/// <summary>
	/// Living survivor-side tiles on the board.
	/// </summary>
	public int MaxSurroundersAvailable
	{
		get { return mMaxSurroundersAvailable; }
	}

	/// <summary>
	/// While false no attacker spawns and the attackers are blocked.
	/// </summary>
	public bool OffmapEnabled
	{
		get { return mOffmapEnabled; }
		set { mOffmapEnabled = value; }
	}

	/// <summary>
	/// The active off-map attackers; dead ones leave on the next update.
	/// </summary>
	public List<Tile> OffmapAttackers
	{
		get { return mOffmapAttackers; }
	}

	/// <summary>
	/// Attackers active plus those still due to spawn or respawn.
	/// </summary>
	public int NumOffmapAttackers
	{
		get
		{
			int count = mOffmapAttackers.Count;
			for (int i = 0; i < mOffmapSpawnTimes.Length; i++)
			{
				if (mOffmapSpawnTimes[i] >= 0f || mOffmapSpawnMoves[i] > 0)
					count++;
			}
			return count;
		}
	}

	#endregion

	#region Lifecycle

	public GameGrid()
	{
	}

	/// <summary>
	/// Builds the board (InitialTiles, then the StartingTiles counts in random cells, the rest by
	/// weight), wakes the block objects, sets the off-map timers, runs the grid actions due at
	/// start, empties the cells of the block's tile destroy scripts and sets up victory and defeat.
	/// Positions come from the block's transform, not pos.
	/// </summary>
	public void LoadCityBlock(GameObject block, BlockBlueprint bp, Vector3 pos)
	{
		LoadBoard(block, bp, false);

		if (mCampaignBlock.BlockObjects != null)
			mBlockObjects.AddRange(mCampaignBlock.BlockObjects);
		if (mCampaignBlock.ManualAddBlockObjects != null)
			mBlockObjects.AddRange(mCampaignBlock.ManualAddBlockObjects);
		foreach (BlockObject obj in mBlockObjects)
			obj.ResetObject(this);

		// Each attacker first comes after a random time between its MinTime and MaxTime.
		mOffmapSpawnTimes = new float[bp.OffmapInfectors.Count];
		mOffmapSpawnMoves = new int[bp.OffmapInfectors.Count];
		for (int i = 0; i < mOffmapSpawnTimes.Length; i++)
		{
			mOffmapSpawnTimes[i] = Random.Range(bp.OffmapInfectors[i].MinTime, bp.OffmapInfectors[i].MaxTime);
			mOffmapSpawnMoves[i] = -1;
		}

		RunGridActions(int.MinValue, 0);
		foreach (TileDestroyScript destroy in block.GetComponents<TileDestroyScript>())
			destroy.DoDestroyIndexes(this);
		FindSurrounds();

		VictoryDefeatStatus.Singleton.SetupVictoryConditions(this, bp);
		VictoryDefeatStatus.Singleton.SetupDefeatConditions(this, bp);
	}

	/// <summary>
	/// The outgoing board shown when a level resumes mid-way: the blueprint's hidden cells, a
	/// random survivor in every other cell, and nothing that plays.
	/// </summary>
	public void LoadCityBlockAllSurvivors(GameObject block, BlockBlueprint bp, Vector3 pos)
	{
		LoadBoard(block, bp, true);
	}

	/// <summary>
	/// Per-frame tick: tiles that left, pending kills, score and game time; then, when the grid
	/// may update, the drop or the surround check, and the off-map timers.
	/// </summary>
	public void Update()
	{
		if (mCompleted)
			return;

		SyncLeavingTiles();
		ProcessKills();
		CommitScore();
		LevelStats.Singleton.AddGameTime(Time.deltaTime);

		// The board as loaded and as the block scripts set it up at start is taken as it is.
		if (!mStarted)
		{
			mStarted = true;
			mBoardChanged = false;
		}

		if (!GridManager.Singleton.CanGridUpdate())
			return;

		if (mDropNeeded || mDropRequest)
			DropTiles();
		else if (mBoardChanged)
			ResolveBoard(TileMoveType.GridUpdate);

		UpdateOffmapSpawns(Time.deltaTime);
	}

	/// <summary>
	/// The block is won: infections and attackers stop, the score is booked, achievements tested.
	/// </summary>
	public void BlockCompleted()
	{
		mCompleted = true;
		CommitScore();

		foreach (Tile t in mTiles)
		{
			if (t != null && t.TileInfection != null)
				t.TileInfection.InfectionPaused = true;
		}
		foreach (Tile t in mOffmapAttackers)
			t.TileOffmapAggression.ForceStop();

		AchievementManager.Singleton.TestAchievements(GlobalStats.BlockStats[GlobalStats.CurrentBlockIndex]);
		AchievementManager.Singleton.TestAchievements();
	}

	/// <summary>
	/// Releases every tile, attacker and reward crate, and stops the block objects.
	/// </summary>
	public void ClearGrid()
	{
		AnimationManager.Singleton.GridDeactivated(this);

		foreach (BlockObject obj in mBlockObjects)
			obj.StopObject();
		TakeAllRewards();
		foreach (BlockObject obj in mOpenedRewards)
			BlockObjectManager.Singleton.SetBlockObjectUnused(obj);
		mOpenedRewards.Clear();

		// No respawn counter starts for the attackers released here.
		mOffmapSpawnTimes = new float[0];
		mOffmapSpawnMoves = new int[0];

		for (int i = 0; i < mTiles.Length; i++)
		{
			Tile t = mTiles[i];
			mTiles[i] = null;
			if (t != null)
				TileManager.Singleton.SetTileUnused(t);
		}
		foreach (Tile t in mOffmapAttackers.ToArray())
			TileManager.Singleton.SetTileUnused(t);

		mOffmapAttackers.Clear();
		mOffmapClaims.Clear();
		mKillQueue.Clear();
		mInfectors.Clear();
		mRespawns.Clear();
		mReservedIndexes.Clear();
		mDropNeeded = false;
		mDropRequest = false;
		mBoardChanged = false;
	}

	/// <summary>
	/// Survivors cheer, zombies despair.
	/// </summary>
	public void VictoryCheer()
	{
		Cheer(true);
	}

	/// <summary>
	/// The block is lost: zombies cheer, survivors despair, and the board stands still.
	/// </summary>
	public void DefeatCheer()
	{
		mCompleted = true;
		Cheer(false);
	}

	/// <summary>
	/// n player actions since the last call: the tiles, attackers and block scripts hear of them,
	/// due grid actions run and move-timed respawns count down.
	/// </summary>
	public void PlayerActionCount(int n)
	{
		int start = mPlayerActions;
		mPlayerActions += n;

		// Copies, because a tick can replace or kill tiles.
		foreach (Tile t in (Tile[])mTiles.Clone())
		{
			if (t != null && t.GameGrid == this && t.GridIndex >= 0)
				t.UpdatePlayerActions(n);
		}
		foreach (Tile t in mOffmapAttackers.ToArray())
			t.UpdatePlayerActions(n);
		foreach (BlockScript bs in BlockScripts)
			bs.PlayerAction(start, n);

		RunGridActions(start, mPlayerActions);

		for (int i = 0; i < mOffmapSpawnMoves.Length; i++)
		{
			if (mOffmapSpawnMoves[i] <= 0)
				continue;

			mOffmapSpawnMoves[i] -= n;
			if (mOffmapSpawnMoves[i] <= 0)
			{
				mOffmapSpawnMoves[i] = -1;
				SpawnOffmapAttacker(i);
			}
		}
	}

	private void LoadBoard(GameObject block, BlockBlueprint bp, bool allSurvivors)
	{
		mBlueprint = bp;
		mCampaignBlock = block.GetComponent<CampaignBlock>();
		// Set before any tile gets the grid, because the tile reads the block's rotation.
		mCampaignBlock.GameGrid = this;
		mCampaignBlock.ResetNumInvaders();

		mRows = bp.NumRows;
		mColumns = bp.NumColumns;
		mTiles = new Tile[mRows * mColumns];
		mVictoryCondition = bp.VictoryCondition;
		mDefeatCondition = bp.DefeatCondition;
		mDefaultTileWeights = bp.TileWeights.Count > 0 ? bp.TileWeights : new List<TileWeight>(GlobalData.TileWeights);

		// InitialTiles rows and columns count from 1; unset cells read "Random".
		string[] types = new string[mTiles.Length];
		List<int> open = new List<int>(mTiles.Length);
		for (int row = 1; row <= mRows; row++)
		{
			for (int col = 1; col <= mColumns; col++)
			{
				int index = mCampaignBlock.GetGridIndexFromRowColumns(row, col);
				string type = mCampaignBlock.GetTileFromGrid(row, col);
				if (type == "Random" || (allSurvivors && !GlobalData.TileSkipTypes.Contains(type)))
					open.Add(index);
				else
					types[index] = type;
			}
		}

		if (!allSurvivors)
		{
			foreach (StartingTile start in bp.StartingTiles)
			{
				for (int i = 0; i < start.Count && open.Count > 0; i++)
				{
					int pick = Random.Range(0, open.Count);
					types[open[pick]] = start.TileType;
					open.RemoveAt(pick);
				}
			}
		}

		List<TileWeight> weights = allSurvivors ? new List<TileWeight>(GlobalData.TileWeights) : mDefaultTileWeights;
		foreach (int index in open)
			types[index] = PickTileType(weights);

		for (int i = 0; i < mTiles.Length; i++)
		{
			mTiles[i] = CreateTile(types[i]);
			if (mTiles[i] != null)
				mTiles[i].SetPosition(GetPositionFromIndex(i), i);
		}

		AnimationManager.Singleton.AddGrid(this);
	}

	/// <summary>
	/// Runs the block's grid actions whose StartMoves lie in (after, upTo].
	/// </summary>
	private void RunGridActions(int after, int upTo)
	{
		if (mCampaignBlock.GridActions == null)
			return;

		foreach (GridActionData action in mCampaignBlock.GridActions)
		{
			if (action.StartMoves > after && action.StartMoves <= upTo)
				DoGridAction(action.GridActionObject);
		}
	}

	private void Cheer(bool survivorsWon)
	{
		foreach (Tile t in mTiles)
		{
			if (t != null && t.Blueprint.IsZombie != survivorsWon)
				t.PlaySuccess();
			else if (t != null)
				t.PlayFailure();
		}
	}

	#endregion

	#region Shape and Lookup

	/// <summary>
	/// Null when the cell is empty or off the board (-1 included).
	/// </summary>
	public Tile GetTileAtIndex(int index)
	{
		if (index < 0 || index >= mTiles.Length)
			return null;
		return mTiles[index];
	}

	/// <summary>
	/// The tile x columns right and y rows down of origin (negative: left, up); null off the board.
	/// </summary>
	public Tile GetTileFromOffset(Tile origin, int x, int y)
	{
		return origin == null ? null : GetTileAtIndex(GetIndexAtOffset(origin.GridIndex, x, y));
	}

	/// <summary>
	/// The neighbour of a cell (Up is the row before); null at an edge.
	/// </summary>
	public Tile GetTileAtDirectionIndex(int index, InfectDirection direction)
	{
		return GetTileAtIndex(GetIndexAtDirection(index, direction));
	}

	public Vector3 GetPositionFromIndex(int index)
	{
		return mCampaignBlock.GetPositionFromIndex(index);
	}

	public Vector3 GetPositionFromIndexWithOffset(int index, Vector3 offset)
	{
		return mCampaignBlock.GetPositionFromIndexWithOffset(index, offset);
	}

	/// <summary>
	/// A random cell holding one of the types, or -1.
	/// </summary>
	public int FindTile(string[] types)
	{
		List<int> found = new List<int>(mTiles.Length);
		FindTiles(ref found, types);
		return found.Count > 0 ? found[Random.Range(0, found.Count)] : -1;
	}

	/// <summary>
	/// Every cell holding one of the types; the list is cleared first.
	/// </summary>
	public void FindTiles(ref List<int> indexes, string[] types)
	{
		FindTiles(ref indexes, new List<string>(types));
	}

	public void FindTiles(ref List<int> indexes, List<string> types)
	{
		CollectTiles(indexes, types, true);
	}

	/// <summary>
	/// A random share (0 to 1, rounded up) of the cells holding one of the types.
	/// </summary>
	public void FindTiles(ref List<int> indexes, float percent, string[] types)
	{
		FindTiles(ref indexes, types);
		KeepRandom(indexes, (int)System.Math.Ceiling(percent * indexes.Count));
	}

	/// <summary>
	/// Up to count random cells holding one of the types.
	/// </summary>
	public void FindTiles(ref List<int> indexes, int count, string[] types)
	{
		FindTiles(ref indexes, types);
		KeepRandom(indexes, count);
	}

	/// <summary>
	/// Every occupied cell whose type is not listed.
	/// </summary>
	public void FindTilesExcluding(ref List<int> indexes, List<string> types)
	{
		CollectTiles(indexes, types, false);
	}

	/// <summary>
	/// Clears the list, then adds every occupied cell whose type is (or, listed false, is not) listed.
	/// </summary>
	private void CollectTiles(List<int> indexes, List<string> types, bool listed)
	{
		indexes.Clear();
		for (int i = 0; i < mTiles.Length; i++)
		{
			if (mTiles[i] != null && types.Contains(mTiles[i].TileType) == listed)
				indexes.Add(i);
		}
	}

	private void KeepRandom(List<int> indexes, int count)
	{
		while (indexes.Count > 0 && indexes.Count > count)
		{
			indexes.RemoveAt(Random.Range(0, indexes.Count));
		}
	}

	/// <summary>
	/// The cell on that side (Up is the row before), -1 off the board or for None and All.
	/// </summary>
	private int GetIndexAtDirection(int index, InfectDirection direction)
	{
		int x = direction == InfectDirection.Right ? 1 : direction == InfectDirection.Left ? -1 : 0;
		int y = direction == InfectDirection.Down ? 1 : direction == InfectDirection.Up ? -1 : 0;
		return x == 0 && y == 0 ? -1 : GetIndexAtOffset(index, x, y);
	}

	/// <summary>
	/// The cell x columns right and y rows down of a cell, -1 when either is off the board.
	/// </summary>
	private int GetIndexAtOffset(int index, int x, int y)
	{
		if (index < 0 || index >= mTiles.Length)
			return -1;

		int row = index / mColumns + y;
		int col = index % mColumns + x;
		if (row < 0 || row >= mRows || col < 0 || col >= mColumns)
			return -1;
		return row * mColumns + col;
	}

	private void NotifyNeighbors(int index)
	{
		foreach (InfectDirection dir in mDirections)
		{
			Tile n = GetTileAtDirectionIndex(index, dir);
			if (n != null)
				n.NewNeighbor(mTiles[index]);
		}
	}

	#endregion

	#region Moves

	/// <summary>
	/// Swaps two cells. The tiles slide (GridManager counts them) and TileMoveEnd checks the board
	/// once all have stopped. A defended tile takes its defend mark along.
	/// </summary>
	public void SwapTiles(int a, int b, TileMoveType moveType)
	{
		Tile ta = mTiles[a];
		Tile tb = mTiles[b];
		mTiles[a] = tb;
		mTiles[b] = ta;
		mMoveType = moveType;

		// Through a spare cell past the board, so two defended tiles swap their marks too.
		MoveDefendIndex(a, mTiles.Length);
		MoveDefendIndex(b, a);
		MoveDefendIndex(mTiles.Length, b);

		if (ta != null)
			ta.SlideToPosition(GetPositionFromIndex(b), b, moveType);
		if (tb != null)
			tb.SlideToPosition(GetPositionFromIndex(a), a, moveType);
	}

	/// <summary>
	/// A tile has arrived: its new neighbours look again at who is next to them.
	/// </summary>
	public void TileStoppedMoving(Tile t)
	{
		if (t.GameGrid == this && t.GridIndex >= 0)
			NotifyNeighbors(t.GridIndex);
	}

	/// <summary>
	/// All tiles have stopped: tiles that died or left during the move leave their cells.
	/// </summary>
	public void TileDropFinish()
	{
		SyncLeavingTiles();
		ProcessKills();
	}

	/// <summary>
	/// Resolves the finished move (surrounds, damage, score, rewards), then refills empty cells.
	/// True when new tiles were pushed, so the drop goes on.
	/// </summary>
	public bool TileMoveEnd(TileMoveType moveType)
	{
		if (moveType == TileMoveType.None)
			moveType = mMoveType;
		mMoveType = TileMoveType.None;

		ResolveBoard(moveType);

		if ((mDropNeeded || mDropRequest) && mDropFreezes <= 0 && !mCompleted)
			return DropTiles();
		return false;
	}

	private void MoveDefendIndex(int from, int to)
	{
		if (mDefeatCondition != DefeatConditionEnum.DefendTarget || GridManager.Singleton.CurrentGrid != this)
			return;

		VictoryDefeatStatus.Singleton.SwitchDefendIndex(from / mColumns + 1, from % mColumns + 1, to / mColumns + 1, to % mColumns + 1);
	}

	#endregion

	#region Surrounds and Captures

	public bool IsTileCaptured(int index)
	{
		string captureType;
		return IsTileCaptured(index, out captureType);
	}

	/// <summary>
	/// True when every cell around it on the board holds a living tile and those that are not
	/// wildcards are all on one side. captureType is "Zombie" for zombies, else the capturers'
	/// common MatchType (empty when they differ).
	/// </summary>
	public bool IsTileCaptured(int index, out string captureType)
	{
		captureType = string.Empty;
		if (GetTileAtIndex(index) == null)
			return false;

		int zombies = 0;
		List<Tile> capturers = new List<Tile>(4);
		foreach (InfectDirection dir in mDirections)
		{
			int n = GetIndexAtDirection(index, dir);
			if (n < 0)
				continue;

			Tile s = mTiles[n];
			if (s == null || s.CurrentHealth <= 0f || (!s.Blueprint.MatchWildCard && GlobalData.TileSkipTypes.Contains(s.TileType)))
				return false;
			if (s.Blueprint.MatchWildCard)
				continue;

			if (s.Blueprint.IsZombie)
				zombies++;
			capturers.Add(s);
		}

		if ((zombies > 0 && zombies < capturers.Count) || capturers.Count == 0)
			return false;

		captureType = zombies > 0 ? "Zombie" : GetSurroundType(capturers);
		return true;
	}

	/// <summary>
	/// Finds the surrounded groups and handles them as one score event of the move type. Several
	/// groups at once are a combo; surrounds made by the refill after surround kills are a
	/// cascade, those made without the player (board updates) a trap.
	/// </summary>
	private void ResolveBoard(TileMoveType moveType)
	{
		mBoardChanged = false;

		List<SurroundedGroup> groups = FindSurrounds();
		if (groups.Count == 0)
			return;

		ScoreEvent ev = GridManager.Singleton.ScoreManager.CurrentScoreEvent;
		CommitScore();
		ev.ClearScore();
		ev.MoveType = moveType;
		ev.GroupsSurrounded = groups.Count;

		bool reward = false;
		foreach (SurroundedGroup group in groups)
		{
			group.TileMoveType = moveType;
			ev.AddSurroundedGroup(group);
			if (SurroundGroup(group, ev))
				reward = true;
		}
		ev.CalculateScore();

		if (groups.Count > 1)
			LevelStats.Singleton.AddCombo();
		if (moveType == TileMoveType.MatchExplode)
			LevelStats.Singleton.AddCascade();
		else if (moveType == TileMoveType.GridUpdate)
			LevelStats.Singleton.AddTrap();

		if (reward)
			RollReward(ev);
		PlayCallout(ev, groups[0].SurroundIndexes[0]);
		AchievementManager.Singleton.TestAchievements(ev);
	}

	/// <summary>
	/// The surrounded zombie groups. Also counts MinSurroundersNeeded and MaxSurroundersAvailable.
	/// </summary>
	private List<SurroundedGroup> FindSurrounds()
	{
		List<SurroundedGroup> groups = new List<SurroundedGroup>(4);
		bool[] seen = new bool[mTiles.Length];
		mMinSurroundersNeeded = int.MaxValue;
		mMaxSurroundersAvailable = 0;
		foreach (Tile t in mTiles)
		{
			if (IsSurrounder(t))
				mMaxSurroundersAvailable++;
		}

		for (int i = 0; i < mTiles.Length; i++)
		{
			if (seen[i] || !IsLiveEnemy(mTiles[i]))
				continue;

			// Flood the group, gathering the cells around it.
			SurroundedGroup group = new SurroundedGroup();
			List<int> members = group.SurroundIndexes;
			List<int> sides = new List<int>(8);
			members.Add(i);
			seen[i] = true;
			for (int m = 0; m < members.Count; m++)
			{
				foreach (InfectDirection dir in mDirections)
				{
					int n = GetIndexAtDirection(members[m], dir);
					if (n < 0 || seen[n] || sides.Contains(n))
						continue;

					if (IsLiveEnemy(mTiles[n]))
					{
						seen[n] = true;
						members.Add(n);
					}
					else
					{
						sides.Add(n);
					}
				}
			}

			// An empty or dying side, or a surrounder of another MatchType than the first, leaves
			// the group open; a hidden non-wildcard cell can never be taken; wildcards count as held.
			bool open = false;
			bool blocked = false;
			int needed = 0;
			int surrounders = 0;
			string matchType = null;
			foreach (int n in sides)
			{
				Tile s = mTiles[n];
				if (s == null || s.CurrentHealth <= 0f)
				{
					open = true;
					needed++;
				}
				else if (IsSurrounder(s))
				{
					needed++;
					surrounders++;
					if (matchType == null)
						matchType = s.MatchType;
					else if (matchType != s.MatchType)
						open = true;
				}
				else if (!s.Blueprint.MatchWildCard)
				{
					blocked = true;
				}
			}

			if (blocked)
				continue;
			if (needed < mMinSurroundersNeeded)
				mMinSurroundersNeeded = needed;
			if (!open && surrounders > 0)
				groups.Add(group);
		}
		return groups;
	}

	/// <summary>
	/// Handles one surrounded group: counts, ReportSurrounded, damage (the surround type's data or
	/// the tile's own SurroundDamage), the tile's reaction toward a surrounder (SurroundedEnemy),
	/// points for tiles that live on, then the surrounder counts. True when a surrounded tile asks
	/// for a reward roll.
	/// </summary>
	private bool SurroundGroup(SurroundedGroup group, ScoreEvent ev)
	{
		List<Tile> surrounders = new List<Tile>(8);
		foreach (int index in group.SurroundIndexes)
		{
			foreach (InfectDirection dir in mDirections)
			{
				Tile s = GetTileAtDirectionIndex(index, dir);
				if (IsSurrounder(s) && !surrounders.Contains(s))
					surrounders.Add(s);
			}
		}

		string surroundType = GetSurroundType(surrounders);
		SurroundTypeData data = GetSurroundData(surroundType);

		bool reward = false;
		foreach (int index in group.SurroundIndexes)
		{
			Tile t = mTiles[index];
			if (t == null)
				continue;

			ev.TotalSurrounded++;
			ev.IncreaseSurroundCount(t.TileType);
			LevelStats.Singleton.TilesSurrounded(t.TileType, 1);
			reward |= t.Blueprint.RewardOnSurround;
			TileSurroundReward tileReward = t.GetComponent<TileSurroundReward>();
			if (tileReward != null)
				PlayerStatus.Singleton.AddItem(tileReward.ItemReward);
			t.ReportSurrounded(surroundType);

			if (t.Blueprint.DamageWhenSurrounded && data != null)
				t.AdjustHealth(-1f * data.SurroundDamage, data.SurroundDamageType);
			else if (t.Blueprint.DamageWhenSurrounded)
				t.AdjustHealth(-1f * t.Blueprint.SurroundDamage, t.Blueprint.SurroundDamageType);

			// Faces its first surrounder; a cell inside a big group has none (All).
			InfectDirection side = InfectDirection.All;
			foreach (InfectDirection dir in mDirections)
			{
				if (IsSurrounder(GetTileAtDirectionIndex(index, dir)))
				{
					side = dir;
					break;
				}
			}
			t.SurroundedEnemy(side);

			// A kill scores when reported; a tile that lives on scores now.
			if (t.CurrentHealth <= 0f)
				mDropMoveType = TileMoveType.MatchExplode;
			else
				ev.Score += t.GetPointValue();

			foreach (BlockScript bs in BlockScripts)
				bs.TileSurround(t);
		}

		foreach (Tile s in surrounders)
		{
			ev.IncreaseSurrounderCount(s.TileType);
			LevelStats.Singleton.SurrounderType(s.TileType, 1);
		}
		return reward;
	}

	/// <summary>
	/// The surrounders' common MatchType, empty when they differ.
	/// </summary>
	private string GetSurroundType(List<Tile> surrounders)
	{
		string type = null;
		foreach (Tile s in surrounders)
		{
			if (type == null)
				type = s.MatchType;
			else if (type != s.MatchType)
				return string.Empty;
		}
		return type == null ? string.Empty : type;
	}

	/// <summary>
	/// The tile manager's damage data for a surround type, or null.
	/// </summary>
	private SurroundTypeData GetSurroundData(string surroundType)
	{
		if (string.IsNullOrEmpty(surroundType) || TileManager.Singleton.SurroundDataSets == null)
			return null;

		foreach (SurroundTypeData data in TileManager.Singleton.SurroundDataSets)
		{
			if (data.SurroundType == surroundType)
				return data;
		}
		return null;
	}

	private bool IsLiveEnemy(Tile t)
	{
		return t != null && t.Blueprint.IsZombie && t.CurrentHealth > 0f;
	}

	/// <summary>
	/// A living survivor-side tile that is neither a wildcard nor a hidden cell.
	/// </summary>
	private bool IsSurrounder(Tile t)
	{
		return t != null && !t.Blueprint.IsZombie && t.CurrentHealth > 0f && !t.Blueprint.MatchWildCard
			&& !GlobalData.TileSkipTypes.Contains(t.TileType);
	}

	/// <summary>
	/// Plays the callout that fits the score event at the first surrounded cell.
	/// </summary>
	private void PlayCallout(ScoreEvent ev, int index)
	{
		string key = ev.GetCalloutKey();
		CalloutBlueprint callout = string.IsNullOrEmpty(key) ? null : BlueprintManager.Singleton.GetCalloutBlueprint(key);
		if (callout == null)
			return;

		if (!string.IsNullOrEmpty(callout.EffectName))
			ParticleEffectManager.Singleton.PlayEffectAtLocation(callout.EffectName, GetPositionFromIndex(index), callout.EffectDuration);
		if (!string.IsNullOrEmpty(callout.CalloutCue))
			AudioSourceCueManager.Singleton.GetCue(callout.CalloutCue, GetPositionFromIndex(index));
	}

	/// <summary>
	/// Books the points gathered on the current score event (surrounds, kills, snipes).
	/// </summary>
	private void CommitScore()
	{
		ScoreEvent ev = GridManager.Singleton.ScoreManager.CurrentScoreEvent;
		if (ev.Score == 0)
			return;

		LevelStats.Singleton.AddScore(ev.Score);
		ev.Score = 0;
	}

	#endregion

	#region Damage and Kills

	/// <summary>
	/// Damages the tile in a cell by amount (positive). True if this hit killed it.
	/// </summary>
	public bool DamageTile(int index, float amount, string damageType)
	{
		return DamageTile(GetTileAtIndex(index), amount, damageType);
	}

	public bool DamageTile(Tile t, float amount, string damageType)
	{
		if (t == null || t.CurrentHealth <= 0f)
			return false;
		return t.AdjustHealth(-1f * amount, damageType);
	}

	/// <summary>
	/// Queues the tile in a cell for removal on the next update.
	/// </summary>
	public void KillTile(int index)
	{
		KillTile(GetTileAtIndex(index));
	}

	/// <summary>
	/// Queues a tile for removal, on the board or off it (off-map attackers).
	/// </summary>
	public void KillTile(Tile t)
	{
		if (t != null && !mKillQueue.Contains(t))
			mKillQueue.Add(t);
	}

	public bool NeedKill(int index)
	{
		foreach (Tile t in mKillQueue)
		{
			if (t.GridIndex == index)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Kill bookkeeping on the hit that crosses zero: kill counts, stats and, once, the points.
	/// </summary>
	public void ReportTileKilled(Tile t)
	{
		ScoreEvent ev = GridManager.Singleton.ScoreManager.CurrentScoreEvent;
		ev.TotalKilled++;
		ev.IncreaseKillCount(t.TileType);

		if (t.Blueprint.IsZombie)
		{
			LevelStats.Singleton.ZombieKilled();
		}
		else
		{
			LevelStats.Singleton.SurvivorKilled();
			LevelStats.Singleton.SurvivorLost(t.TileType);
		}

		if (!t.PointsAwarded)
		{
			t.PointsAwarded = true;
			ev.Score += t.GetPointValue();
		}
	}

	/// <summary>
	/// Puts a new tile of tileId in the cell at once; the old one goes back to the pool.
	/// </summary>
	public void ReplaceTile(string tileId, int index, Tile parent, string replaceEffect)
	{
		ReplaceTile(tileId, index, parent, replaceEffect, string.Empty);
	}

	/// <summary>
	/// As above; with a type (the damage type or id the old tile goes out with) the old tile
	/// counts as killed. The new tile learns its parent, so the matching enter event plays, and
	/// a child tied to its parent's lifetime is linked to it.
	/// </summary>
	public void ReplaceTile(string tileId, int index, Tile parent, string replaceEffect, string type)
	{
		Tile t = index < 0 || index >= mTiles.Length ? null : CreateTile(tileId);
		if (t == null)
			return;

		Tile old = mTiles[index];
		if (old != null && !string.IsNullOrEmpty(type))
		{
			old.LastDamageType = type;
			if (old.CurrentHealth > 0f)
				ReportTileKilled(old);
		}

		mTiles[index] = t;
		t.SetPosition(GetPositionFromIndex(index), index);
		t.ReportParent(parent);

		if (parent != null && parent != old && t.TileLifetime != null && t.TileLifetime.LifetimeTiedToParent)
		{
			t.TileLifetime.ParentTile = parent;
			if (parent.TileLifetime != null)
				parent.TileLifetime.AddChild(t);
		}

		if (!string.IsNullOrEmpty(replaceEffect))
			ParticleEffectManager.Singleton.GetEffect(replaceEffect, t);

		if (old != null)
		{
			mKillQueue.Remove(old);
			TileManager.Singleton.SetTileUnused(old);
		}

		NotifyNeighbors(index);
		mBoardChanged = true;
	}

	/// <summary>
	/// When the tile in the cell is killed, a tile of tileType takes its place (no drop).
	/// </summary>
	public void AddRespawnTile(int index, string tileType)
	{
		mRespawns[index] = tileType;
	}

	public void ClearRespawnIndex(int index)
	{
		mRespawns.Remove(index);
	}

	/// <summary>
	/// Keeps the cell from being refilled: once empty it stays empty and nothing falls past it.
	/// </summary>
	public void AddReserveIndex(int index)
	{
		if (!mReservedIndexes.Contains(index))
			mReservedIndexes.Add(index);
	}

	/// <summary>
	/// The cell is reserved or has a respawn waiting.
	/// </summary>
	public bool IndexReserved(int index)
	{
		return mReservedIndexes.Contains(index) || mRespawns.ContainsKey(index);
	}

	/// <summary>
	/// Removes the queued tiles: a cell with a respawn gets its new tile, any other is left empty
	/// for the drop; off-map attackers leave their list.
	/// </summary>
	private void ProcessKills()
	{
		Tile[] kills = mKillQueue.ToArray();
		mKillQueue.Clear();
		foreach (Tile t in kills)
		{
			if (t.GameGrid != this)
				continue;

			int index = t.GridIndex;
			if (index < 0 || index >= mTiles.Length || mTiles[index] != t)
			{
				mOffmapAttackers.Remove(t);
				TileManager.Singleton.SetTileUnused(t);
				continue;
			}

			mTiles[index] = null;
			string respawnType;
			if (mRespawns.TryGetValue(index, out respawnType))
			{
				mRespawns.Remove(index);
				mTiles[index] = CreateTile(respawnType);
				if (mTiles[index] != null)
				{
					mTiles[index].SetPosition(GetPositionFromIndex(index), index);
					mTiles[index].ReportParent(t);
				}
				mBoardChanged = true;
			}
			else
			{
				mDropNeeded = true;
			}

			TileManager.Singleton.SetTileUnused(t);
			NotifyNeighbors(index);
		}
	}

	/// <summary>
	/// A tile whose index no longer matches its cell has left the board (an event made it an
	/// off-map attacker, or it was pooled): the cell empties.
	/// </summary>
	private void SyncLeavingTiles()
	{
		for (int i = 0; i < mTiles.Length; i++)
		{
			Tile t = mTiles[i];
			if (t == null || t.GridIndex == i)
				continue;

			mTiles[i] = null;
			mDropNeeded = true;
			if (t.GridIndex < 0 && t.GameGrid == this && t.TileOffmapAggression != null && !mOffmapAttackers.Contains(t))
				mOffmapAttackers.Add(t);
		}

		// A dead attacker without a death event is not killed by the tile itself (it kills by
		// GridIndex, -1 off the board).
		foreach (Tile t in mOffmapAttackers)
		{
			if (t.CurrentHealth <= 0f && t.DeathEvents.Length == 0)
				KillTile(t);
		}
	}

	private Tile CreateTile(string type)
	{
		Tile t = TileManager.Singleton.GetTile(type, this);
		// A pooled tile may still name the parent of its last life.
		if (t != null && t.TileLifetime != null)
			t.TileLifetime.ParentTile = null;
		return t;
	}

	#endregion

	#region Drop and Refill

	/// <summary>
	/// In each column tiles fall into the empty cells below them; fixed cells (locked, dying or
	/// hidden tiles, reserved empty cells) split the column. The empty cells left at the top of
	/// each part get new tiles by weight, sliding in from above. True if anything moved.
	/// </summary>
	private bool DropTiles()
	{
		mDropNeeded = false;
		mDropRequest = false;
		mMoveType = mDropMoveType;
		mDropMoveType = TileMoveType.GridUpdate;

		bool moved = false;
		bool spawned = false;
		for (int column = 0; column < mColumns; column++)
		{
			int bottom = mRows - 1;
			for (int row = mRows - 1; row >= -1; row--)
			{
				if (row >= 0 && !IsFixedCell(row * mColumns + column))
					continue;

				moved |= DropSegment(column, row + 1, bottom, ref spawned);
				bottom = row - 1;
			}
		}

		if (spawned)
			PlayerStatus.Singleton.PlayTileDropClip();
		if (!moved)
			mBoardChanged = true;
		return moved;
	}

	private bool DropSegment(int column, int top, int bottom, ref bool spawned)
	{
		bool moved = false;
		int write = bottom;
		for (int row = bottom; row >= top; row--)
		{
			int index = row * mColumns + column;
			Tile t = mTiles[index];
			if (t == null)
				continue;

			if (row != write)
			{
				int to = write * mColumns + column;
				mTiles[to] = t;
				mTiles[index] = null;
				MoveDefendIndex(index, to);
				t.SlideToPosition(GetPositionFromIndex(to), to, mMoveType);
				moved = true;
			}
			write--;
		}

		// New tiles start as many rows above their cells as there are new tiles.
		Vector3 above = new Vector3(0f, 0f, (write - top + 1) * GlobalData.TileSize);
		for (int row = top; row <= write; row++)
		{
			int index = row * mColumns + column;
			mTiles[index] = CreateTile(PickTileType(mDefaultTileWeights));
			if (mTiles[index] == null)
				continue;

			mTiles[index].SetPosition(GetPositionFromIndexWithOffset(index, above), index);
			mTiles[index].SlideToPosition(GetPositionFromIndex(index), index, mMoveType);
			moved = true;
			spawned = true;
		}
		return moved;
	}

	private bool IsFixedCell(int index)
	{
		Tile t = mTiles[index];
		if (t == null)
			return IndexReserved(index);
		return t.IsLocked || t.CurrentHealth <= 0f || GlobalData.TileSkipTypes.Contains(t.TileType);
	}

	/// <summary>
	/// A tile type drawn by weight, null when no weight is positive.
	/// </summary>
	private string PickTileType(List<TileWeight> weights)
	{
		float total = 0f;
		foreach (TileWeight w in weights)
			total += Mathf.Max(w.Weight, 0f);

		float roll = Random.Range(0f, total);
		string type = null;
		foreach (TileWeight w in weights)
		{
			if (w.Weight > 0f && roll >= 0f)
			{
				type = w.TileType;
				roll -= w.Weight;
			}
		}
		return type;
	}

	#endregion

	#region Infection

	/// <summary>
	/// The cap: at most Blueprint.MaxInfectors infectors hold a target at once (negative: no cap).
	/// One that already holds a target, or ignores the cap, may go on.
	/// </summary>
	public bool InfectionAllowed(TileInfection ti)
	{
		if (mCompleted)
			return false;

		int count = 0;
		for (int i = mInfectors.Count - 1; i >= 0; i--)
		{
			if (mInfectors[i].InfectIndex < 0)
				mInfectors.RemoveAt(i);
			else if (!mInfectors[i].IgnoreInfectorCap)
				count++;
		}

		return ti.IgnoreInfectorCap || mBlueprint.MaxInfectors < 0 || mInfectors.Contains(ti) || count < mBlueprint.MaxInfectors;
	}

	/// <summary>
	/// A random side whose tile can be infected and is nobody else's target (only sides the
	/// infector has an event for, if it has events); that tile becomes its target.
	/// </summary>
	public InfectDirection GetInfectDirection(TileInfection ti)
	{
		List<InfectDirection> choices = new List<InfectDirection>(4);
		foreach (InfectDirection dir in mDirections)
		{
			if (ti.InfectOtherEvents.Length > 0 && !ti.HasInfectionDirection(dir))
				continue;

			Tile target = GetTileAtDirectionIndex(ti.Tile.GridIndex, dir);
			if (target != null && CanInfect(target, GetInfectDamageType(ti)) && !IsInfectTarget(target.GridIndex))
				choices.Add(dir);
		}

		if (choices.Count == 0)
			return InfectDirection.None;

		InfectDirection chosen = choices[Random.Range(0, choices.Count)];
		ti.InfectIndex = GetIndexAtDirection(ti.Tile.GridIndex, chosen);
		if (!mInfectors.Contains(ti))
			mInfectors.Add(ti);
		return chosen;
	}

	/// <summary>
	/// The tile on that side can still be infected along the infector's chosen direction.
	/// </summary>
	public bool CanInfectDirection(TileInfection ti, InfectDirection direction)
	{
		Tile target = GetTileAtDirectionIndex(ti.Tile.GridIndex, direction);
		return target != null && CanInfect(target, GetInfectDamageType(ti)) && ti.TestInfection(target, direction);
	}

	/// <summary>
	/// Infects the neighbour in the infector's direction.
	/// </summary>
	public void InfectNeighbors(TileInfection ti)
	{
		InfectNeighbor(ti, ti.InfectDirection, GetIndexAtDirection(ti.Tile.GridIndex, ti.InfectDirection));
	}

	/// <summary>
	/// Infects the tile in the cell: its infected-by event, else a replacement by the infector's
	/// replace type, else plain damage. Ends the infector's hold on its target. A completed board
	/// takes no infection.
	/// </summary>
	public void InfectNeighbor(TileInfection ti, InfectDirection direction, int index)
	{
		mInfectors.Remove(ti);

		Tile target = GetTileAtIndex(index);
		string damageType = GetInfectDamageType(ti);
		if (mCompleted || target == null || target == ti.Tile || !CanInfect(target, damageType))
			return;

		if (target.InfectedByEvent(ti))
		{
			ReportInfection(target, ti.Tile.TileType);
		}
		else if (!string.IsNullOrEmpty(ti.InfectionReplaceTileType))
		{
			ReportInfection(target, ti.Tile.TileType);
			target.LastDamageType = damageType;
			ReplaceTile(ti.InfectionReplaceTileType, index, ti.Tile, string.Empty);
		}
		else
		{
			DamageTile(target, ti.InfectionDamage, damageType);
		}
	}

	/// <summary>
	/// Infects a cell from outside (attackers, items, events): immunity test, then the tile's
	/// infected-by event, a replacement by replaceType, or plain damage. True on success; a
	/// completed board takes no infection.
	/// </summary>
	public bool InfectTile(int index, float damage, string damageType, string replaceType)
	{
		Tile target = GetTileAtIndex(index);
		if (mCompleted || target == null || !CanInfect(target, damageType))
			return false;

		if (target.InfectedByEvent(damageType, replaceType))
		{
			ReportInfection(target, replaceType);
			return true;
		}
		if (string.IsNullOrEmpty(replaceType))
			return DamageTile(target, damage, damageType);

		ReportInfection(target, replaceType);
		target.LastDamageType = damageType;
		ReplaceTile(replaceType, index, target, string.Empty);
		return true;
	}

	/// <summary>
	/// The infector was moved: its target is let go and its cycle starts over.
	/// </summary>
	public void InfectingTileMoved(Tile t)
	{
		if (t.TileInfection == null)
			return;

		RemoveInfector(t.TileInfection);
		t.TileInfection.ResetInvasionTime();
	}

	/// <summary>
	/// Drops the infector from the grid's list and lets its target go.
	/// </summary>
	public void RemoveInfector(TileInfection ti)
	{
		mInfectors.Remove(ti);

		Tile target = GetTileAtIndex(ti.InfectIndex);
		if (target != null && target != ti.Tile)
			target.NotTargetOfInvasion();
	}

	/// <summary>
	/// Damages the neighbours the attacker picks (TileAttack.TestAttack).
	/// </summary>
	public void AttackNeighbors(TileAttack ta)
	{
		if (mCompleted || ta.Tile == null || ta.Tile.GridIndex < 0)
			return;

		foreach (InfectDirection dir in mDirections)
		{
			Tile target = GetTileAtDirectionIndex(ta.Tile.GridIndex, dir);
			if (target != null && target.CurrentHealth > 0f && ta.TestAttack(target))
				DamageTile(target, ta.AttackDamage, ta.AttackDamageType);
		}
	}

	/// <summary>
	/// A living survivor-side tile, not hidden, not already turning, not immune to the type.
	/// </summary>
	private bool CanInfect(Tile target, string damageType)
	{
		return !target.Blueprint.IsZombie && target.CurrentHealth > 0f
			&& !GlobalData.TileSkipTypes.Contains(target.TileType)
			&& !(target.ActiveEvent is InfectedByEvent)
			&& target.InfectionTypeTest(damageType);
	}

	private bool IsInfectTarget(int index)
	{
		foreach (TileInfection other in mInfectors)
		{
			if (other.InfectIndex == index)
				return true;
		}
		return false;
	}

	private string GetInfectDamageType(TileInfection ti)
	{
		return string.IsNullOrEmpty(ti.InfectionDamageTypeOverride) ? ti.InfectionDamageType : ti.InfectionDamageTypeOverride;
	}

	/// <summary>
	/// A survivor was lost to infection: stats, and the block scripts hear of it.
	/// </summary>
	private void ReportInfection(Tile target, string zombieType)
	{
		LevelStats.Singleton.SurvivorKilled();
		LevelStats.Singleton.SurvivorLost(target.TileType);
		LevelStats.Singleton.ZombieInfect(zombieType);
		mBoardChanged = true;

		foreach (BlockScript bs in BlockScripts)
			bs.TileInfection();
	}

	#endregion

	#region Off-map Attackers

	/// <summary>
	/// Whether the attacker may go for its target now: attacks are enabled, the target is on the
	/// board and no other attacker holds it. It then holds the target until ClearOffmapInfector.
	/// </summary>
	public bool TestOffmapInfect(Tile attacker, int targetIndex)
	{
		Tile holder;
		if (!mOffmapEnabled || targetIndex < 0 || targetIndex >= mTiles.Length
			|| (mOffmapClaims.TryGetValue(targetIndex, out holder) && holder != attacker))
			return false;

		mOffmapClaims[targetIndex] = attacker;
		return true;
	}

	public void ClearOffmapInfector(Tile attacker, int targetIndex)
	{
		Tile holder;
		if (mOffmapClaims.TryGetValue(targetIndex, out holder) && holder == attacker)
			mOffmapClaims.Remove(targetIndex);
	}

	/// <summary>
	/// The attacker of Blueprint.OffmapInfectors[dataIndex] is gone: it comes back after
	/// RespawnMoves player actions or RespawnTime seconds, if either is set. -1 (attackers made by
	/// events) is ignored, and so is a pooled tile naming an entry whose attacker is still out.
	/// </summary>
	public void StartOffmapRespawnCounter(int dataIndex)
	{
		if (dataIndex < 0 || dataIndex >= mOffmapSpawnTimes.Length)
			return;

		OffmapInfectorData data = mBlueprint.OffmapInfectors[dataIndex];
		foreach (Tile t in mOffmapAttackers)
		{
			if (t.TileOffmapAggression.OffmapInfectorData == data)
				return;
		}

		if (data.RespawnMoves > 0)
			mOffmapSpawnMoves[dataIndex] = data.RespawnMoves;
		else if (data.RespawnTime > 0f)
			mOffmapSpawnTimes[dataIndex] = data.RespawnTime;
	}

	private void UpdateOffmapSpawns(float deltaTime)
	{
		if (!mOffmapEnabled || CameraDolly.Singleton.Moving)
			return;

		for (int i = 0; i < mOffmapSpawnTimes.Length; i++)
		{
			if (mOffmapSpawnTimes[i] < 0f)
				continue;

			mOffmapSpawnTimes[i] -= deltaTime;
			if (mOffmapSpawnTimes[i] <= 0f)
			{
				mOffmapSpawnTimes[i] = -1f;
				SpawnOffmapAttacker(i);
			}
		}
	}

	/// <summary>
	/// A tile of the entry's TileType comes in from its offset; it waits its own MinMoves to
	/// MaxMoves player actions before it walks to its target.
	/// </summary>
	private void SpawnOffmapAttacker(int dataIndex)
	{
		OffmapInfectorData data = mBlueprint.OffmapInfectors[dataIndex];
		Tile t = CreateTile(data.TileType);
		if (t == null)
			return;

		if (t.TileOffmapAggression == null)
		{
			Debug.LogError("Off-map attacker " + data.OffmapInfectorName + " has no TileOffmapAggression - " + data.TileType);
			TileManager.Singleton.SetTileUnused(t);
			return;
		}

		t.TileOffmapAggression.OverrideMoveSpeed = data.OverrideSpeed > 0f ? data.OverrideSpeed : -1f;
		t.TileOffmapAggression.InfectFromOffGrid(data, dataIndex);
		mOffmapAttackers.Add(t);
	}

	#endregion

	#region Rewards and Objects

	/// <summary>
	/// Runs the named grid action on a cell; false when there is none or it did nothing.
	/// </summary>
	public bool DoGridAction(string name, int index)
	{
		GridActionObject action = BlueprintManager.Singleton.GetGridActionObject(name);
		return action != null && action.DoAction(this, index);
	}

	/// <summary>
	/// Runs the named grid action on a cell the action chooses.
	/// </summary>
	public bool DoGridAction(string name)
	{
		GridActionObject action = BlueprintManager.Singleton.GetGridActionObject(name);
		int index = action == null ? -1 : action.ChooseIndex(this);
		return index >= 0 && action.DoAction(this, index);
	}

	/// <summary>
	/// Registers a board object spawned during play, and wakes it.
	/// </summary>
	public void AddBlockObject(BlockObject obj)
	{
		obj.GameGrid = this;
		obj.SetUsed();
		mBlockObjects.Add(obj);
	}

	/// <summary>
	/// Puts a reward crate in the row in front of the board, on a spot free of other crates and of
	/// the block's CrateExcludeObjects. It holds an item slot until it is opened or taken.
	/// </summary>
	public void AddRewardBlockObject(string name)
	{
		BlockObject crate = BlockObjectManager.Singleton.GetBlockObject(name, this);
		if (crate == null)
			return;

		List<Vector3> spots = new List<Vector3>(mColumns);
		for (int col = 0; col < mColumns; col++)
		{
			Vector3 spot = GetPositionFromIndex(mTiles.Length + col);
			if (IsSpotFree(spot))
				spots.Add(spot);
		}
		if (spots.Count == 0)
			spots.Add(GetPositionFromIndex(mTiles.Length + Random.Range(0, mColumns)));

		crate.transform.position = spots[Random.Range(0, spots.Count)];
		crate.transform.rotation = mCampaignBlock.transform.rotation;
		mRewardObjects.Add(crate);
		PlayerStatus.Singleton.ReserveItem();
	}

	/// <summary>
	/// Takes the closed reward crates off the board and returns their names for the next block.
	/// </summary>
	public List<string> TakeAllRewards()
	{
		List<string> names = new List<string>(mRewardObjects.Count);
		foreach (BlockObject crate in mRewardObjects)
		{
			names.Add(crate.gameObject.name);
			BlockObjectManager.Singleton.SetBlockObjectUnused(crate);
			PlayerStatus.Singleton.ReleaseItemReservation();
		}
		mRewardObjects.Clear();
		return names;
	}

	/// <summary>
	/// Places the crates carried over from the last block.
	/// </summary>
	public void GiveRewards(List<string> rewards)
	{
		foreach (string name in rewards)
			AddRewardBlockObject(name);
	}

	/// <summary>
	/// A reward crate frees its item slot and the block scripts hear CrateOpened; any other chest
	/// counts in the stats and they hear ChestOpened.
	/// </summary>
	public void ChestOpened(BlockObject obj)
	{
		bool crate = mRewardObjects.Remove(obj);
		if (crate)
		{
			mOpenedRewards.Add(obj);
			PlayerStatus.Singleton.ReleaseItemReservation();
		}
		else
		{
			LevelStats.Singleton.AddChestOpened();
		}

		foreach (BlockScript bs in BlockScripts)
		{
			if (crate)
				bs.CrateOpened();
			else
				bs.ChestOpened();
		}
	}

	/// <summary>
	/// Reward roll after a surround: among the block's override rewards, and the global ones
	/// unless the block ignores them, the passing reward of highest priority is given, while the
	/// player has a free item slot.
	/// </summary>
	private void RollReward(ScoreEvent ev)
	{
		if (PlayerStatus.Singleton.ItemsFull)
			return;

		List<RewardBlueprint> rewards = new List<RewardBlueprint>(8);
		if (mCampaignBlock.OverrideRewardBlueprints != null)
			rewards.AddRange(mCampaignBlock.OverrideRewardBlueprints);
		if (!mCampaignBlock.IgnoreDefaultRewards)
			rewards.AddRange(BlueprintManager.Singleton.RewardBlueprints.Values);

		RewardBlueprint best = null;
		foreach (RewardBlueprint reward in rewards)
		{
			if ((best == null || reward.RewardPriority > best.RewardPriority) && reward.TestReward(ev))
				best = reward;
		}
		if (best == null)
			return;

		// An instant item is used at once (the block scripts hear of it first), a reward tile takes
		// a random survivor's cell, and reward crates are put by the board.
		Item item = string.IsNullOrEmpty(best.InstantItemName) ? null : ItemManager.Singleton.GetItem(best.InstantItemName);
		if (item != null)
		{
			foreach (BlockScript bs in BlockScripts)
				bs.ItemReceived(item);
			item.UseItem(false);
		}

		int index = string.IsNullOrEmpty(best.TileSpawnName) ? -1 : FindTile(GlobalData.DefaultFriendTypes);
		if (index >= 0)
			ReplaceTile(best.TileSpawnName, index, null, string.Empty);

		if (!string.IsNullOrEmpty(best.BlockObjectSpawnName))
			AddRewardBlockObject(best.BlockObjectSpawnName);
		if (best.BlockObjectsSpawn != null && best.BlockObjectsSpawn.Length > 0)
			AddRewardBlockObject(best.BlockObjectsSpawn[Random.Range(0, best.BlockObjectsSpawn.Length)]);
	}

	private bool IsSpotFree(Vector3 spot)
	{
		float minDistance = GlobalData.TileSize * 0.5f;
		foreach (BlockObject crate in mRewardObjects)
		{
			if ((crate.transform.position - spot).magnitude < minDistance)
				return false;
		}
		if (mCampaignBlock.CrateExcludeObjects == null)
			return true;

		foreach (GameObject obj in mCampaignBlock.CrateExcludeObjects)
		{
			if (obj != null && (obj.transform.position - spot).magnitude < minDistance)
				return false;
		}
		return true;
	}

	#endregion
}
