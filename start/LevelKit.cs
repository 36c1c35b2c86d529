using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What every level scene holds, built from the game's classes: the grid manager with its block
/// transitions, the camera dolly, the managers and their prefabs (tiles, items, cursors, effects,
/// cues), the player's item bar, the menus, touch input and the bug report window. The level
/// scenes add their blocks.
/// </summary>
public static class LevelKit
{
	/// <summary>
	/// Blocks stand this far apart along x, one camera stop each.
	/// </summary>
	public const float BlockSpacing = 20f;

	/// <summary>
	/// Where the interface objects stand: above the main camera, away from the item camera.
	/// </summary>
	public static readonly Vector3 OutOfSight = new Vector3(0f, 500f, 0f);

	/// <summary>
	/// Every sound cue the game and these scenes name.
	/// </summary>
	private static readonly string[] mCueNames = new string[]
	{
		"LevelMusic", "NewBoard", "NewBlockStinger", "BoardSlideUp", "WinMusic", "Victory",
		"LoseMusic", "Defeat", "SwapTiles", "BlockMove", "NewTiles", "HelpMeMale", "HelpMeFemale",
		"NewItem", "Explosion", "Thunder", "MenuClick", "ZombieGroan", "TRexBreath"
	};

	#region Level frame
	/// <summary>
	/// The parts every level holds, with the level's tile prefabs: cameras, managers, item bar,
	/// menus, bug report window and the level loader the end menus use.
	/// </summary>
	public static void Common(List<GameObject> tiles)
	{
		Camera itemCamera = Cameras();
		Managers(tiles.ToArray(), new GameObject[] { InvasionArrow(), Crate("GrenadeCrate", "Grenade00") });
		PlayerStatus player = Hud(itemCamera);
		Menus();
		BugReport(player.PauseButton.transform.parent.gameObject);
		Scenes.Add<AssetBundleLevelLoad>(Scenes.Obj("LevelLoader", null));
	}

	/// <summary>
	/// The grid manager, which runs the level through its block transitions; winning the level
	/// earns its achievement, and its scores go to the leaderboard named after the level.
	/// </summary>
	public static GridManager Grid(GameModeType mode, LevelCompleteMenuType menuType, string nextLevel, string victoryAchievement, CameraTransitionGroup[] transitions)
	{
		GridManager grid = Scenes.Add<GridManager>(Scenes.Obj("GridManager", null));
		grid.GameModeType = mode;
		grid.LevelCompleteMenuType = menuType;
		grid.NextLevelName = nextLevel;
		grid.VictoryAchievement = victoryAchievement;
		grid.LeaderboardName = Application.loadedLevelName;
		grid.StartDelay = 1f;
		grid.BlockTransitions = transitions;

		TimeBonusData fast = new TimeBonusData();
		fast.ParTime = 60f;
		fast.BonusMult = 2f;
		TimeBonusData slow = new TimeBonusData();
		slow.ParTime = 180f;
		slow.BonusMult = 1f;
		grid.DefaultTimeBonusDataSet = new TimeBonusData[] { fast, slow };

		SurvivorBonusData flawless = new SurvivorBonusData();
		flawless.BonusMult = 2f;
		SurvivorBonusData some = new SurvivorBonusData();
		some.SurvivorLostPar = 3;
		some.BonusMult = 1f;
		grid.DefaultSurvivorBonusDataSet = new SurvivorBonusData[] { flawless, some };
		return grid;
	}

	/// <summary>
	/// The camera dolly that travels from block to block, with the main camera looking down on the
	/// 6x6 grid of the block it stops at, and the camera the item bar is read through.
	/// </summary>
	private static Camera Cameras()
	{
		GameObject dolly = Scenes.Obj("CameraDolly", null);
		Scenes.Add<CameraDolly>(dolly);
		Scenes.Add<AudioSource>(dolly);

		GameObject cameraObject = Scenes.MainCamera(dolly).gameObject;
		cameraObject.transform.localPosition = new Vector3(0f, 10f, -3f);
		cameraObject.transform.localEulerAngles = new Vector3(90f, 0f, 0f);

		GameObject listener = Scenes.Obj("LevelAudioListener", cameraObject);
		Scenes.Add<LevelAudioListener>(listener);

		// The item bar's camera looks at its own empty corner of the world.
		GameObject itemCameraObject = Scenes.Obj("ItemCamera", null, new Vector3(0f, -1000f, 0f));
		Camera itemCamera = Scenes.Add<Camera>(itemCameraObject);
		itemCamera.orthographic = true;
		return itemCamera;
	}

	/// <summary>
	/// The managers a level holds, with the prefabs they pool.
	/// </summary>
	private static void Managers(GameObject[] tiles, GameObject[] blockObjects)
	{
		GameObject managers = Scenes.Obj("Managers", null);

		TileManager tileManager = Scenes.Add<TileManager>(managers);
		tileManager.PreloadTiles = tiles;
		List<SurroundTypeData> surrounds = new List<SurroundTypeData>();
		foreach (string type in GlobalData.DefaultFriendTypes)
		{
			SurroundTypeData data = Scenes.Data(new SurroundTypeData());
			data.SurroundType = type;
			data.SurroundDamage = 100f;
			data.SurroundDamageType = "SurvivorSurround";
			surrounds.Add(data);
		}
		tileManager.SurroundDataSets = surrounds.ToArray();

		GameObject[] items = Items();
		// The blueprint manager places its on-screen text each OnGUI.
		GameObject blueprintObject = Scenes.Obj("BlueprintManager", managers);
		Scenes.Add<GUIText>(blueprintObject);
		BlueprintManager blueprints = Scenes.Add<BlueprintManager>(blueprintObject);
		blueprints.ItemObjects = items;
		blueprints.RewardObjects = new GameObject[] { Reward("GrenadeCrate") };
		blueprints.CalloutObjects = Callouts();

		ItemManager itemManager = Scenes.Add<ItemManager>(managers);
		itemManager.PreloadItems = items;

		BlockObjectManager blockObjectManager = Scenes.Add<BlockObjectManager>(managers);
		blockObjectManager.PreloadBlockObjects = blockObjects;

		Scenes.Add<CursorManager>(managers).Cursors = new CursorData[]
		{
			Cursor("Select", null), Cursor("Single", null), Cursor("Cross", new int[] { 0, 0, 1, 0, -1, 0, 0, 1, 0, -1 }),
			Cursor("Row", new int[] { -5, 0, -4, 0, -3, 0, -2, 0, -1, 0, 0, 0, 1, 0, 2, 0, 3, 0, 4, 0, 5, 0 })
		};

		ParticleEffectManager particles = Scenes.Add<ParticleEffectManager>(managers);
		particles.ParticleAttachObject = Scenes.Obj("ParticlePool", managers);
		particles.PreloadParticles = MechanicParticles(Particle("Explosion", 2), Particle("Struggle", 2), Particle("InfectionCountdown", 4));

		AudioSourceCueManager cues = Scenes.Add<AudioSourceCueManager>(Scenes.Obj("AudioSourceCueManager", null));
		List<AudioClip> cueClips = new List<AudioClip>();
		foreach (string cue in mCueNames)
		{
			cueClips.Add(Scenes.Sound(cue, cue == "LevelMusic" ? 600f : 1f));
		}
		cues.Cues = cueClips.ToArray();

		Scenes.Add<LevelStats>(managers);
		Scenes.Add<VictoryDefeatStatus>(managers);
		Scenes.Add<AnimationManager>(managers);

		AchievementManager achievements = Scenes.Add<AchievementManager>(managers);
		achievements.AchievementInfo = new AchievementData[]
		{
			Achievement("firstKill", "First Kill", AchievementType.TotalKills, 1f),
			Achievement("completeChapter01", "Chapter One Complete", AchievementType.Custom, 1f),
			Achievement("completeCampaign", "Campaign Complete", AchievementType.Custom, 1f),
			Achievement("surviveTownHall", "Town Hall Survivor", AchievementType.Custom, 1f)
		};
		OpenFeintController service = Scenes.Add<OpenFeintController>(managers);
		OpenFeintAchievementData pairing = Scenes.Data(new OpenFeintAchievementData());
		pairing.AchievementId = "completeCampaign";
		pairing.OpenFeintId = "1001";
		service.AchievementDictionary = new OpenFeintAchievementData[] { pairing };

		Scenes.Add<OnTouchDown>(Scenes.Obj("OnTouchDown", null));

		DragLineManager dragLine = Scenes.Add<DragLineManager>(managers);
		dragLine.LineRendererObject = Scenes.Obj("DragLine", managers);
		Scenes.Add<LineRenderer>(dragLine.LineRendererObject);
		dragLine.NumPoints = 2;
	}

	private static CursorData Cursor(string name, int[] shape)
	{
		GameObject cursorObject = EngineHost.CreatePrefab(name + "Cursor");
		Cursor cursor = Scenes.Add<Cursor>(cursorObject);
		List<GameObject> markers = new List<GameObject>();
		List<CursorShapeObject> cells = new List<CursorShapeObject>();
		for (int i = 0; shape != null && i < shape.Length; i += 2)
		{
			CursorShapeObject cell = new CursorShapeObject();
			cell.XOffset = shape[i];
			cell.YOffset = shape[i + 1];
			cells.Add(cell);
		}
		for (int i = 0; i < Mathf.Max(1, cells.Count); i++)
		{
			GameObject marker = Scenes.Obj("Marker" + i, cursorObject);
			Scenes.Model(marker, "CursorQuad", "Cursor" + name);
			markers.Add(marker);
		}
		cursor.CursorShape = cells.ToArray();
		cursor.CursorObjects = markers.ToArray();
		cursor.CursorObjectPositionOffset = new Vector3(0f, 0.6f, 0f);

		CursorData data = Scenes.Data(new CursorData());
		data.CursorName = name;
		data.CursorObject = cursorObject;
		return data;
	}

	private static ParticlePreloadData Particle(string name, int count)
	{
		GameObject effectObject = EngineHost.CreatePrefab(name);
		Scenes.Add<ParticleEmitter>(effectObject);
		ParticlePreloadData data = Scenes.Data(new ParticlePreloadData());
		data.LoadParticle = Scenes.Add<ParticleEffect>(effectObject);
		data.NumLoad = count;
		return data;
	}

	private static AchievementData Achievement(string id, string name, AchievementType type, float amount)
	{
		AchievementData data = Scenes.Data(new AchievementData());
		data.AchievementId = id;
		data.AchievementName = name;
		data.AchievementType = type;
		data.AchievementRequiredAmount = amount;
		return data;
	}
	#endregion

	#region Player's item bar
	/// <summary>
	/// The player's status with its EZ GUI item bar (a scroll list of item buttons, the cancel
	/// and pause buttons) and the cues it plays.
	/// </summary>
	private static PlayerStatus Hud(Camera itemCamera)
	{
		// The interface stands out of the cameras' sight, so its colliders don't catch the rays
		// cast at the board; only the item bar is placed where the item camera sees it.
		GameObject hud = Scenes.Obj("HUD", null, OutOfSight);
		PlayerStatus player = Scenes.Add<PlayerStatus>(Scenes.Obj("PlayerStatus", null));
		player.MaxItems = 8;
		player.ItemCamera = itemCamera;
		// 19.2 pixels a unit: the bar of eight 1-unit buttons fits beside the screen's edge.
		itemCamera.orthographicSize = 20f;
		player.Vignette = Scenes.Obj("Vignette", hud);
		Scenes.Model(player.Vignette, "ScreenQuad", "Vignette");

		player.PauseButton = Button("PauseButton", hud, null, "");
		player.CancelButton = Button("CancelButton", hud, player, "ClearItem");
		// The debug skip: it completes the block on screen, as winning it does.
		Button("SkipButton", hud, player, "SkipButtonPress");
		player.ItemMenu = Scenes.Add<UIScrollList>(Scenes.Obj("ItemMenu", hud));
		Scenes.Add<EZScreenPlacement>(player.ItemMenu.gameObject).renderCamera = itemCamera;
		player.EmptyItemButton = ListButton("EmptyItemButton");

		player.WinMusicCue = "WinMusic";
		player.VictoryCue = "Victory";
		player.LoseMusicCue = "LoseMusic";
		player.DefeatCue = "Defeat";
		player.SwapTilesCue = "SwapTiles";
		player.BlockMoveCue = "BlockMove";
		player.NewTilesCue = "NewTiles";
		player.HelpMeMaleCue = "HelpMeMale";
		player.HelpMeFemaleCue = "HelpMeFemale";
		player.NewItemVO = "NewItem";
		return player;
	}

	/// <summary>
	/// A prefab of an item bar button; the bar lays its copies out.
	/// </summary>
	private static UIListButton ListButton(string name)
	{
		GameObject buttonObject = EngineHost.CreatePrefab(name);
		buttonObject.transform.position = OutOfSight;
		Scenes.Box(buttonObject, new Vector3(1f, 1f, 0.1f));
		return Scenes.Add<UIListButton>(buttonObject);
	}

	/// <summary>
	/// An EZ GUI button that calls the method on the script when pressed.
	/// </summary>
	private static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method)
	{
		UIButton button = Scenes.Add<UIButton>(Scenes.Obj(name, parent));
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		Scenes.Box(button.gameObject, new Vector3(1f, 1f, 0.1f));
		return button;
	}
	#endregion

	#region Menus
	/// <summary>
	/// The in-game menus. They slide in and out with their clips (held at their last pose), and
	/// their MenuButtonCallback buttons, named after their callbacks, message GameMenuManager.
	/// </summary>
	private static void Menus()
	{
		GameObject root = Scenes.Obj("MenuRoot", null, OutOfSight);
		GameMenuManager menus = Scenes.Add<GameMenuManager>(Scenes.Obj("GameMenuManager", null));
		menus.MenuRoot = root;
		menus.MenuRootEnterClip = MenuClip("MenuRootEnter");
		menus.MenuRootExitClip = MenuClip("MenuRootExit");
		menus.MenuRootPauseEnterClip = MenuClip("MenuRootPauseEnter");
		menus.menuRootPauseExitClip = MenuClip("MenuRootPauseExit");
		Scenes.Anim(root, menus.MenuRootEnterClip, menus.MenuRootExitClip, menus.MenuRootPauseEnterClip, menus.menuRootPauseExitClip);

		menus.PauseMenu = Menu("PauseMenu", root, out menus.PauseMenuEnterClip, out menus.PauseMenuExitClip,
			"PauseMenu_Resume", "PauseMenu_RestartBlock", "PauseMenu_RestartLevel", "PauseMenu_TileSelect",
			"PauseMenu_MainMenu", "PauseMenu_Achievements", "PauseMenu_Leaderboards");
		menus.SelectObject = Scenes.Obj("SelectMode", menus.PauseMenu);
		menus.DragObject = Scenes.Obj("DragMode", menus.PauseMenu);
		menus.PauseMenuLeaderboardsButton = menus.PauseMenu.transform.Find("PauseMenu_Leaderboards").gameObject;
		menus.SurvivalDisables = new GameObject[] { menus.PauseMenu.transform.Find("PauseMenu_RestartBlock").gameObject };

		menus.ActCompleteMenu = Menu("ActCompleteMenu", root, out menus.ActCompleteEnterClip, out menus.ActCompleteExitClip,
			"ActComplete_MainMenu", "ActComplete_Achievements", "ActComplete_Leaderboards");
		menus.ChapterCompleteMenu = Menu("ChapterCompleteMenu", root, out menus.ChapterCompleteEnterClip, out menus.ChapterCompleteExitClip,
			"ChapterComplete_NextLevel", "ChapterComplete_MainMenu", "ChapterComplete_Achievements", "ChapterComplete_Leaderboards");
		menus.FailureMenu = Menu("FailureMenu", root, out menus.FailureEnterClip, out menus.FailureExitClip,
			"Failure_RestartLevel", "Failure_RestartBlock", "Failure_MainMenu", "Failure_Achievements", "Failure_Leaderboards");
		menus.SurvivalVictoryMenu = Menu("SurvivalVictoryMenu", root, out menus.SurvivalVictoryEnterClip, out menus.SurvivalVictoryExitClip,
			"SurvivalVictory_MainMenu", "SurvivalVictory_Achievements", "SurvivalVictory_Leaderboards");
		menus.SurvivalFailureMenu = Menu("SurvivalFailureMenu", root, out menus.SurvivalFailureEnterClip, out menus.SurvivalFailureExitClip,
			"SurvivalFailure_MainMenu", "SurvivalFailure_Achievements", "SurvivalFailure_Leaderboards");
		menus.SurvivalFailureScore = Menu("SurvivalFailureScore", root, out menus.SurvivalFailureScoreEnterClip, out menus.SurvivalFailureScoreExitClip);
		menus.SurvivalFailureScoreText = ScorePanel(menus.SurvivalFailureScore, true);
	}

	private static AnimationClip MenuClip(string name)
	{
		return Scenes.Clip(name, 0.5f, WrapMode.ClampForever);
	}

	private static GameObject Menu(string name, GameObject root, out AnimationClip enter, out AnimationClip exit, params string[] buttons)
	{
		GameObject menu = Scenes.Obj(name, root);
		enter = MenuClip(name + "Enter");
		exit = MenuClip(name + "Exit");
		Scenes.Anim(menu, enter, exit);
		foreach (string callback in buttons)
		{
			GameObject buttonObject = Scenes.Obj(callback, menu);
			Scenes.Model(buttonObject, "ButtonQuad", "MenuButton");
			Scenes.Box(buttonObject, new Vector3(2f, 0.5f, 0.1f));
			MenuButtonCallback button = Scenes.Add<MenuButtonCallback>(buttonObject);
			button.CallbackName = callback;
			button.CueName = "MenuClick";
			button.DefaultMaterial = Scenes.Mat("MenuButton");
			button.OnMouseOverMaterial = Scenes.Mat("MenuButtonOver");
			button.OnReleaseMaterial = Scenes.Mat("MenuButtonPressed");
		}
		return menu;
	}

	/// <summary>
	/// A block score panel on the object: a TextMesh for each value (the level total only when
	/// asked).
	/// </summary>
	public static BlockScoreText ScorePanel(GameObject panelObject, bool withTotal)
	{
		BlockScoreText panel = Scenes.Add<BlockScoreText>(panelObject);
		if (withTotal)
		{
			panel.TotalScoreObject = ScoreText("TotalScore", panelObject);
		}
		panel.BlockScoreObject = ScoreText("BlockScore", panelObject);
		panel.ZombieKilledObject = ScoreText("ZombiesKilled", panelObject);
		panel.TimeBonusScoreObject = ScoreText("TimeBonus", panelObject);
		panel.SurvivorBonusScoreObject = ScoreText("SurvivorBonus", panelObject);
		panel.VictoryBonusScoreObject = ScoreText("VictoryBonus", panelObject);
		panel.RoundNumberScoreObject = ScoreText("Round", panelObject);
		return panel;
	}

	private static GameObject ScoreText(string name, GameObject parent)
	{
		GameObject textObject = Scenes.Obj(name, parent);
		Scenes.Add<TextMesh>(textObject);
		return textObject;
	}

	/// <summary>
	/// The bug report window and the HUD button that opens it. The window hides itself at start, so
	/// the button starts a transition event whose control shows the window's object again and
	/// calls OpenBugWindow on it.
	/// </summary>
	private static void BugReport(GameObject hud)
	{
		GameObject window = Scenes.Obj("SubmitBug", null);
		SubmitBug bug = Scenes.Add<SubmitBug>(window);
		bug.WindowRect = new Rect(212f, 84f, 600f, 500f);
		bug.DefaultDescriptionBody = "What happened?";
		bug.DefaultReproBody = "How do we see it?";

		CameraTransitionControl control = Scenes.Add<CameraTransitionControl>(window);
		control.PreTransitionEnabled = true;
		TransitionControlData open = Scenes.Data(new TransitionControlData());
		open.ControlType = TransitionControlType.ScriptCall;
		open.ScriptName = "OpenBugWindow";
		control.ControlData = new TransitionControlData[] { open };

		UIButton button = Button("BugButton", hud, null, "StartEvent");
		CameraTransitionEvent opener = Scenes.Add<CameraTransitionEvent>(button.gameObject);
		opener.DuringTransitionControls = new CameraTransitionControl[] { control };
		button.scriptWithMethodToInvoke = opener;
	}
	#endregion

	#region Blocks
	/// <summary>
	/// A camera stop at the x of its place.
	/// </summary>
	public static CameraTransitionObject Stop(string name, int place)
	{
		GameObject stopObject = Scenes.Obj(name, null, new Vector3(place * BlockSpacing, 0f, 0f));
		CameraTransitionObject stop = Scenes.Add<CameraTransitionObject>(stopObject);
		stop.CameraMoveToTime = 1f;
		return stop;
	}

	/// <summary>
	/// A city block: the camera stop and the block with its blueprint, at the x of its place.
	/// </summary>
	public static CampaignBlock Block(string name, int place, BlockBlueprint blueprint)
	{
		GameObject blockObject = Stop(name, place).gameObject;
		CampaignBlock block = Scenes.Add<CampaignBlock>(blockObject);
		block.Blueprint = blueprint;
		block.CameraMoveToTime = 1f;
		block.BlockCompleteScoreBonus = 500;
		Scenes.Model(Scenes.Obj("Street", blockObject), "StreetMesh", "Street");
		return block;
	}

	/// <summary>
	/// A city block after the level's last one: at the next place, with the transition group that
	/// moves the camera to it from the last group's stop.
	/// </summary>
	public static CampaignBlock NextBlock(List<CameraTransitionGroup> groups, string name, BlockBlueprint blueprint)
	{
		CampaignBlock block = Block(name, groups.Count, blueprint);
		CameraTransitionObject[] previous = groups[groups.Count - 1].Transitions;
		groups.Add(Group(name + "Transition", previous[previous.Length - 1], block.GetComponent<CameraTransitionObject>()));
		return block;
	}

	/// <summary>
	/// A transition group: the camera stops of one step of the level.
	/// </summary>
	public static CameraTransitionGroup Group(string name, CameraTransitionObject previous, params CameraTransitionObject[] stops)
	{
		CameraTransitionGroup group = Scenes.Add<CameraTransitionGroup>(Scenes.Obj(name, null));
		group.PreviousTransition = previous;
		group.Transitions = stops;
		return group;
	}

	/// <summary>
	/// A 6x6 blueprint from its rows (one letter a cell, see TileType), with weights for the
	/// survivors that drop in. As blueprints are by default, it is cleared when no enemy is left and
	/// lost at 60% enemies (unless the level sets less).
	/// </summary>
	public static BlockBlueprint Blueprint(params string[] rows)
	{
		BlockBlueprint blueprint = Scenes.Data(new BlockBlueprint());
		blueprint.NumRows = 6;
		blueprint.NumColumns = 6;
		blueprint.GridPositionX = -6;
		foreach (string type in new string[] { "CivTile", "CopTile", "ScienceTile", "SoldierTile" })
		{
			TileWeight weight = new TileWeight();
			weight.TileType = type;
			weight.Weight = 1f;
			blueprint.TileWeights.Add(weight);
		}
		for (int row = 0; row < rows.Length; row++)
		{
			for (int col = 0; col < rows[row].Length; col++)
			{
				InitialTilePosition cell = new InitialTilePosition();
				cell.Row = row + 1;
				cell.Column = col + 1;
				cell.TileType = TileType(rows[row][col]);
				blueprint.InitialTiles.Add(cell);
			}
		}
		return blueprint;
	}

	/// <summary>
	/// The tile type of a blueprint letter; '.' is a random survivor.
	/// </summary>
	public static string TileType(char letter)
	{
		switch (letter)
		{
			case 'C': return "CivTile";
			case 'P': return "CopTile";
			case 'S': return "ScienceTile";
			case 'L': return "SoldierTile";
			case 'Z': return "ZombieTile";
			case 'I': return "InvisibleZombieTileInvulnerable";
			case 'B': return "BossZombieTile01";
			default: return "Random";
		}
	}

	/// <summary>
	/// A zombie that walks in from off the map to the cell, after a few player actions.
	/// </summary>
	public static OffmapInfectorData OffmapZombie(int index, Vector3 offset)
	{
		OffmapInfectorData data = Scenes.Data(new OffmapInfectorData());
		data.OffmapInfectorName = "OffmapZombie";
		data.TileType = "OffmapZombieTile";
		data.Index = index;
		data.Offset = offset;
		data.MinMoves = 3;
		data.MaxMoves = 4;
		data.OverrideTime = 1f;
		data.RespawnMoves = 6;
		return data;
	}

	/// <summary>
	/// A treasure chest beside the grid, opened by a double touch or a swipe; its one reward is
	/// given when the chest's open event has played.
	/// </summary>
	public static void Chest(CampaignBlock block, Vector3 localPosition, TreasureType rewardType, string rewardId)
	{
		PlacedTreasureBlockObject chest = Treasure(Scenes.Obj("TreasureChest", block.gameObject, localPosition), rewardType, rewardId);
		block.ManualAddBlockObjects = Append(block.ManualAddBlockObjects, chest);
	}

	/// <summary>
	/// What a chest and a reward crate share: the object that opens with its one reward.
	/// </summary>
	private static PlacedTreasureBlockObject Treasure(GameObject chestObject, TreasureType rewardType, string rewardId)
	{
		Scenes.Model(chestObject, "ChestMesh", "ChestClosed");
		Scenes.Box(chestObject, new Vector3(0.9f, 1f, 0.9f));
		Scenes.Anim(chestObject, Scenes.Clip("chest_open", 0.5f));
		PlacedTreasureBlockObject chest = Scenes.Add<PlacedTreasureBlockObject>(chestObject);
		chest.StartMaterial = Scenes.Mat("ChestClosed");
		chest.OpenedMaterial = Scenes.Mat("ChestOpen");

		BlockObjectEvent open = Scenes.Add<BlockObjectEvent>(chestObject);
		open.EventName = "ChestOpen";
		open.EventAnimations = new AnimationClip[] { Scenes.Clip("chest_open", 0.5f) };

		TreasureReward reward = Scenes.Data(new TreasureReward());
		reward.BlockEventName = "ChestOpen";
		reward.TreasureType = rewardType;
		reward.TreasureId = rewardId;
		reward.TreasureWeight = 1f;
		chest.Rewards = new TreasureReward[] { reward };

		TouchControl touch = Scenes.Add<TouchControl>(chestObject);
		touch.BlockObject = chest;
		return chest;
	}

	/// <summary>
	/// The arrow shown where an off-map zombie is heading, of the type their aggression asks for by
	/// default.
	/// </summary>
	private static GameObject InvasionArrow()
	{
		GameObject arrow = EngineHost.CreatePrefab("InvasionX");
		Scenes.Model(arrow, "ArrowMesh", "InvasionArrow");
		Scenes.Add<BlockObject>(arrow).NumBuildAtLoad = 1;
		return arrow;
	}

	/// <summary>
	/// The block objects with one more.
	/// </summary>
	public static BlockObject[] Append(BlockObject[] list, BlockObject item)
	{
		List<BlockObject> all = new List<BlockObject>(list);
		all.Add(item);
		return all.ToArray();
	}
	#endregion

	#region Tile prefabs
	/// <summary>
	/// The tiles of an ordinary block: the four survivors, the zombie, the off-map zombie and the
	/// invisible wildcard.
	/// </summary>
	public static List<GameObject> BasicTiles()
	{
		List<GameObject> tiles = new List<GameObject>();
		foreach (string type in GlobalData.DefaultFriendTypes)
		{
			if (type != "HazmatTile")
			{
				tiles.Add(SurvivorTile(type));
			}
		}
		tiles.Add(ZombieTile());
		tiles.Add(OffmapZombieTile());
		GameObject wildcard = TileBase("InvisibleWildcard", false, false);
		Tile wild = wildcard.GetComponent<Tile>();
		wild.Blueprint.PlayerCanMove = false;
		wild.Blueprint.MatchWildCard = true;
		wild.Blueprint.CanBeDamaged = false;
		tiles.Add(wildcard);
		return tiles;
	}

	/// <summary>
	/// What all tiles share: the tile with its blueprint and idle and cheer clips, and, unless
	/// invisible, a collider and touch control.
	/// </summary>
	public static GameObject TileBase(string type, bool zombie, bool touchable)
	{
		string look = zombie ? "zombie" : "survivor";
		GameObject tileObject = EngineHost.CreatePrefab(type);
		AnimationClip idle = Scenes.Clip(look + "_idle", 2f, WrapMode.Loop);
		AnimationClip cheer = Scenes.Clip(look + "_cheer", 1f);
		AnimationClip sad = Scenes.Clip(look + "_sad", 1f);
		Scenes.Anim(tileObject, idle, cheer, sad, Scenes.Clip("walk", 1f, WrapMode.Loop));

		Tile tile = Scenes.Add<Tile>(tileObject);
		tile.Blueprint.IsZombie = zombie;
		tile.Blueprint.MatchType = zombie ? "Zombie" : type;
		tile.Blueprint.NumBuildAtLoad = zombie ? 4 : 8;
		tile.Blueprint.Points = zombie ? 100 : 0;
		tile.Blueprint.NonSingleKillPoints = zombie ? 50 : 0;
		tile.Blueprint.CanBeDamaged = true;
		tile.Blueprint.CanBeReplaced = true;
		tile.IdleAnimationClips = new AnimationClip[] { idle };
		tile.SuccessClips = new AnimationClip[] { cheer };
		tile.FailureClips = new AnimationClip[] { sad };
		tile.TileSelectCursor = "Select";
		if (touchable)
		{
			Scenes.Model(tileObject, "TileMesh", type);
			Scenes.Box(tileObject, new Vector3(0.9f, 1f, 0.9f));
			Scenes.Add<TouchControl>(tileObject).Tile = tile;
		}

		return tileObject;
	}

	/// <summary>
	/// What zombie tiles share: a zombie's tile that the player can't move and zombies don't hurt.
	/// </summary>
	public static GameObject ZombieBase(string type)
	{
		GameObject tileObject = TileBase(type, true, true);
		Tile tile = tileObject.GetComponent<Tile>();
		tile.Blueprint.PlayerCanMove = false;
		tile.Blueprint.DamageImmunities.Add("DefaultZombie");
		return tileObject;
	}

	/// <summary>
	/// The tile's default death: its death clip plays, then the grid takes the tile away.
	/// </summary>
	public static void Death(GameObject tileObject, string look)
	{
		Event<DeathEvent>(tileObject, "Death", Scenes.Clip(look + "_death", 0.5f));
	}

	/// <summary>
	/// A survivor: it is hurt by hits, attacks toward a zombie it helps surround, and turns into
	/// the infector's tile when a zombie infects it.
	/// </summary>
	public static GameObject SurvivorTile(string type)
	{
		GameObject tileObject = TileBase(type, false, true);
		Death(tileObject, "survivor");
		Tile tile = tileObject.GetComponent<Tile>();
		tile.StruggleParticle = "Struggle";
		tile.NorthStruggle = Scenes.Clip("survivor_struggle_n", 1f, WrapMode.Loop);
		tile.SouthStruggle = Scenes.Clip("survivor_struggle_s", 1f, WrapMode.Loop);
		tile.WestStruggle = Scenes.Clip("survivor_struggle_w", 1f, WrapMode.Loop);
		tile.EastStruggle = Scenes.Clip("survivor_struggle_e", 1f, WrapMode.Loop);

		Event<DamageEvent>(tileObject, "Hit", Scenes.Clip("survivor_hit", 0.3f));
		foreach (InfectDirection side in new InfectDirection[] { InfectDirection.Up, InfectDirection.Down, InfectDirection.Left, InfectDirection.Right })
		{
			Event<SurroundEvent>(tileObject, "Surround" + side, Scenes.Clip("survivor_attack", 0.5f)).SurroundDirection = side;
		}
		Event<InfectedByEvent>(tileObject, "Infected", Scenes.Clip("survivor_infected", 0.5f)).InfectionTypeString = "Zombie";
		Event<TileEnterEvent>(tileObject, "Rescued", Scenes.Clip("survivor_enter", 0.3f)).EnterTileTypes = new string[] { "ZombieTile" };
		return tileObject;
	}

	/// <summary>
	/// A zombie: every four to six seconds it attacks a survivor beside it and infects it.
	/// Items stun it, and a zombie that takes a survivor's place plays its entry clip.
	/// </summary>
	private static GameObject ZombieTile()
	{
		GameObject tileObject = ZombieBase("ZombieTile");
		Death(tileObject, "zombie");
		tileObject.GetComponent<Tile>().Blueprint.DamageWhenSurrounded = true;
		Infection(tileObject, 4f, 6f);
		Event<InfectOtherEvent>(tileObject, "Attack", Scenes.Clip("zombie_attack", 0.5f)).InfectDirection = InfectDirection.All;
		Event<DamageEvent>(tileObject, "Hit", Scenes.Clip("zombie_hit", 0.3f));
		Cornered(tileObject, "zombie");
		Event<StunEvent>(tileObject, "Stun", Scenes.Clip("zombie_stunned", 0.5f)).StunMoves = 2;
		Event<TileEnterEvent>(tileObject, "Rise", Scenes.Clip("zombie_rise", 0.5f)).EnterTileTypes = new string[] { "ZombieTile", "OffmapZombieTile", "BossZombieTile01", "TRexTile01" };
		return tileObject;
	}

	/// <summary>
	/// A zombie's reaction when survivors close in around it, whichever side they come from.
	/// </summary>
	public static void Cornered(GameObject tileObject, string look)
	{
		Event<SurroundEvent>(tileObject, "Cornered", Scenes.Clip(look + "_cornered", 0.5f)).SurroundDirection = InfectDirection.All;
	}

	/// <summary>
	/// The zombie that comes from off the map: it idles there, walks to its cell's side and
	/// infects it, unless a zombie stands in the way.
	/// </summary>
	private static GameObject OffmapZombieTile()
	{
		GameObject tileObject = ZombieBase("OffmapZombieTile");
		Death(tileObject, "zombie");
		TileOffmapAggression aggression = OffmapAggression(tileObject);
		aggression.DamageType = "Zombie";
		aggression.TileReplaceType = "ZombieTile";
		return tileObject;
	}

	/// <summary>
	/// The aggression of a zombie that comes from off the map, with its idle, walk and attack clips.
	/// </summary>
	public static TileOffmapAggression OffmapAggression(GameObject tileObject)
	{
		TileOffmapAggression aggression = Scenes.Add<TileOffmapAggression>(tileObject);
		aggression.DefaultIdleClip = Scenes.Clip("offmap_idle", 2f, WrapMode.Loop);
		aggression.DefaultBlockedIdle = Scenes.Clip("offmap_blocked", 2f, WrapMode.Loop);
		aggression.DefaultMoveClip = Scenes.Clip("offmap_walk", 1f, WrapMode.Loop);
		aggression.DefaultAggressionSuccessClip = Scenes.Clip("offmap_attack", 0.5f);
		aggression.DefaultAggressionBlockedAttackLoopClip = Scenes.Clip("offmap_attack_blocked", 0.5f);
		return aggression;
	}

	/// <summary>
	/// The infection of a zombie tile: it attacks a neighbour every minTime to maxTime seconds,
	/// when both are positive, and the survivor it infects becomes a ZombieTile. As an attack
	/// begins, its countdown effect shows on the zombie, which groans, and the victim calls for help.
	/// </summary>
	public static void Infection(GameObject tileObject, float minTime, float maxTime)
	{
		TileInfection infection = Scenes.Add<TileInfection>(tileObject);
		infection.InfectionMinTime = minTime;
		infection.InfectionMaxTime = maxTime;
		infection.InfectionDamage = 100f;
		infection.InfectionDamageType = "Zombie";
		infection.InfectionReplaceTileType = "ZombieTile";
		infection.NorthStruggle = Scenes.Clip("zombie_struggle_n", 1f, WrapMode.Loop);
		infection.SouthStruggle = Scenes.Clip("zombie_struggle_s", 1f, WrapMode.Loop);
		infection.WestStruggle = Scenes.Clip("zombie_struggle_w", 1f, WrapMode.Loop);
		infection.EastStruggle = Scenes.Clip("zombie_struggle_e", 1f, WrapMode.Loop);
		infection.CountdownParticleEffectName = "InfectionCountdown";
		infection.CountdownBeginAudioCue = "ZombieGroan";
	}

	/// <summary>
	/// A tile event of that name playing the clip, on the tile's own object (where its Animation is).
	/// </summary>
	public static T Event<T>(GameObject tileObject, string name, AnimationClip clip) where T : TileEvent
	{
		T tileEvent = Scenes.Add<T>(tileObject);
		tileEvent.TileEventName = name;
		tileEvent.EventAnimations = new AnimationClip[] { clip };
		tileObject.animation.AddClip(clip, clip.name);
		return tileEvent;
	}
	#endregion

	#region Item prefabs
	/// <summary>
	/// An item of each kind the game has, with its elements, menu button and cursor.
	/// </summary>
	private static GameObject[] Items()
	{
		List<GameObject> items = new List<GameObject>();

		// Projectile: a grenade thrown from the camera on a cross of cells.
		ProjectileItem grenade = Item<ProjectileItem>(items, "Grenade00", "Grenade", "Cross");
		grenade.Duration = 0.5f;
		grenade.StartScale = Vector3.one;
		grenade.EndScale = Vector3.one;
		grenade.ImpactEffect = "Explosion";
		grenade.ImpactEffectDuration = 1f;
		grenade.ImpactAudioCue = "Explosion";
		ItemDamagePerTileElement blast = Scenes.Add<ItemDamagePerTileElement>(grenade.gameObject);
		blast.DamageAmount = 100f;
		blast.FirstDamageType = "Grenade";
		blast.OtherDamageType = "Grenade";
		blast.FaceFirstDamage = true;
		Scenes.Add<GrenadeTrackerElement>(grenade.gameObject);

		// Projectile that also reaches off-map zombies.
		ProjectileItem sniper = Item<ProjectileItem>(items, "Sniper00", "Sniper", "Single");
		sniper.SelectOffmap = true;
		sniper.Duration = 0.2f;
		sniper.StartScale = Vector3.one;
		sniper.EndScale = Vector3.one;
		Damage(sniper, 100f, "Sniper");
		Scenes.Add<OffmapSniperTrackerElement>(sniper.gameObject);

		// Drop: a molotov falls on a cell; what it burns comes back as a civilian.
		DropItem molotov = Item<DropItem>(items, "Molotov00", "Molotov", "Single");
		molotov.DropOffset = new Vector3(0f, 5f, 0f);
		molotov.Duration = 0.5f;
		molotov.StartScale = Vector3.one;
		molotov.EndScale = Vector3.one;
		molotov.ImpactEffect = "Explosion";
		molotov.ImpactEffectDuration = 1f;
		ItemDamageRespawnReplaceElement burn = Scenes.Add<ItemDamageRespawnReplaceElement>(molotov.gameObject);
		burn.Damage = 100f;
		burn.DamageType = "Molotov";
		burn.TileReplaceType = "CivTile";

		// Drop without a button: what the T-Rex's pillar slam brings down.
		DropItem exploda = Item<DropItem>(items, "FallingExploda", "Falling Exploda", "Single");
		exploda.Blueprint.ItemMenuButton = null;
		exploda.DropOffset = new Vector3(0f, 5f, 0f);
		exploda.Duration = 0.3f;
		exploda.StartScale = Vector3.one;
		exploda.EndScale = Vector3.one;
		exploda.ImpactAudioCue = "Explosion";
		Damage(exploda, 100f, "Exploda");

		// Animation: a lightning strike that stuns and hurts a cross of cells at its frame 15.
		AnimationItem lightning = Item<AnimationItem>(items, "Lightning00", "Lightning", "Cross");
		lightning.Clip = Scenes.Clip("lightning_strike", 1f);
		lightning.Animation = Scenes.Anim(lightning.gameObject, lightning.Clip);
		lightning.ItemFrame = 15;
		lightning.StartCue = new string[] { "Thunder" };
		ItemStunElement stun = Scenes.Add<ItemStunElement>(lightning.gameObject);
		stun.StunType = "Stun";
		stun.StunMoves = 2;
		Damage(lightning, 50f, "Lightning");

		// Object move: a plane sweeps along the row, hitting the cells it passes through.
		ObjectMoveItem airStrike = Item<ObjectMoveItem>(items, "AirStrike00", "Air Strike", "Row");
		airStrike.StartPositionOffset = new Vector3(-4f, 0f, 0f);
		airStrike.EndPositionOffset = new Vector3(4f, 0f, 0f);
		airStrike.Duration = 1f;
		airStrike.EffectChildObject = Scenes.Obj("Plane", airStrike.gameObject);
		Scenes.Box(airStrike.EffectChildObject, new Vector3(0.5f, 2f, 0.5f)).isTrigger = true;
		Scenes.Add<ItemCollider>(airStrike.EffectChildObject).ParentItem = airStrike;
		Damage(airStrike, 100f, "AirStrike");

		// Random projectile: fired at two zombies the grid picks.
		RandomProjectileItem crush = Item<RandomProjectileItem>(items, "RandomCrush00", "Random Crush", "Single");
		crush.TileTargetTypes = new string[] { "ZombieTile" };
		crush.TileCount = 2;
		crush.Duration = 0.3f;
		crush.StartScale = Vector3.one;
		crush.EndScale = Vector3.one;
		Damage(crush, 100f, "Crush");

		// Instant: a cure that turns the zombie touched back into a civilian.
		RandomInstantItem cure = Item<RandomInstantItem>(items, "Cure00", "Cure", "Single");
		cure.TargetTileTypes = new string[] { "ZombieTile" };
		ItemReplaceElement replace = Scenes.Add<ItemReplaceElement>(cure.gameObject);
		replace.TileReplaceType = "CivTile";
		replace.AllowedReplaceTiles = new string[] { "ZombieTile" };

		Tranquilizer(items);
		return items.ToArray();
	}

	private static T Item<T>(List<GameObject> items, string type, string itemName, string cursor) where T : Item
	{
		GameObject itemObject = EngineHost.CreatePrefab(type);
		Scenes.Model(itemObject, type + "Mesh", type);
		T item = Scenes.Add<T>(itemObject);
		item.ItemType = type;
		item.PreloadNumber = 2;
		item.Blueprint.ItemType = type;
		item.Blueprint.ItemName = itemName;
		item.Blueprint.CursorBlueprint = cursor;
		item.Blueprint.ItemMenuButton = ListButton(type + "Button").gameObject;
		items.Add(itemObject);
		return item;
	}

	private static void Damage(Item item, float amount, string damageType)
	{
		ItemDamageElement damage = Scenes.Add<ItemDamageElement>(item.gameObject);
		damage.DamageAmount = amount;
		damage.DamageType = damageType;
	}
	#endregion

	#region Objects
	/// <summary>
	/// A prop: an object with a model, under parent at its local position.
	/// </summary>
	public static GameObject Prop(string name, GameObject parent, Vector3 localPosition, string material)
	{
		GameObject prop = Scenes.Obj(name, parent, localPosition);
		Scenes.Model(prop, name + "Mesh", material);
		return prop;
	}

	/// <summary>
	/// A prop that carries a text, as a sign does.
	/// </summary>
	public static GameObject Sign(string name, GameObject parent, Vector3 localPosition, string text)
	{
		GameObject sign = Prop(name, parent, localPosition, "Sign");
		Scenes.Add<TextMesh>(sign).text = text;
		return sign;
	}

	/// <summary>
	/// A step of the object's cinematic control: at delay seconds into the named timeline it does
	/// the action (the clip, method or cue named by data).
	/// </summary>
	public static CinematicControl Cinematic(GameObject go, string timeline, float delay, CinematicControlType type, string data)
	{
		CinematicControl control = go.GetComponent<CinematicControl>();
		if (control == null)
		{
			control = Scenes.Add<CinematicControl>(go);
		}
		CinematicControlData step = Scenes.Data(new CinematicControlData());
		step.TimelineName = timeline;
		step.ControlDelay = delay;
		step.ControlType = type;
		step.DataString = data;
		List<CinematicControlData> steps = new List<CinematicControlData>(control.ControlData);
		steps.Add(step);
		control.ControlData = steps.ToArray();
		return control;
	}

	/// <summary>
	/// The timeline on the object, named after it, that runs the controls.
	/// </summary>
	public static CinematicTimelineObject Timeline(GameObject go, params CinematicControl[] controls)
	{
		CinematicTimelineObject timeline = Scenes.Add<CinematicTimelineObject>(go);
		timeline.Controls = controls;
		return timeline;
	}

	/// <summary>
	/// The invader's sweep over the board: a trigger below it, hidden until the invader's clip
	/// reaches the frame, that hands the tiles it meets to the invader.
	/// </summary>
	public static GameObject Sweep(InvadingObject invader, Vector3 localPosition, Vector3 size, int frame)
	{
		GameObject sweep = Scenes.Obj(invader.name + "Sweep", invader.gameObject, localPosition);
		Scenes.Box(sweep, size).isTrigger = true;
		Scenes.Add<InvadingObjectChildCollider>(sweep).Invader = invader;
		sweep.SetActiveRecursively(false);
		InvaderLinkObject link = Scenes.Data(new InvaderLinkObject());
		link.AnimationFrameNumber = frame;
		link.LinkedEnableObjects = new GameObject[] { sweep };
		List<InvaderLinkObject> links = new List<InvaderLinkObject>(invader.InvaderLinkObjects);
		links.Add(link);
		invader.InvaderLinkObjects = links.ToArray();
		return sweep;
	}

	/// <summary>
	/// A block object prefab the block object manager pools, for what asks for it by name.
	/// </summary>
	public static void PoolBlockObject(GameObject prefab)
	{
		BlockObjectManager manager = Object.FindObjectOfType(typeof(BlockObjectManager)) as BlockObjectManager;
		List<GameObject> prefabs = new List<GameObject>(manager.PreloadBlockObjects);
		prefabs.Add(prefab);
		manager.PreloadBlockObjects = prefabs.ToArray();
	}

	/// <summary>
	/// A grid action of that name, which turns a cell into a tile of the type, registered with the
	/// blueprint manager.
	/// </summary>
	public static GridActionObject GridAction(string name, string tileType)
	{
		GameObject actionObject = EngineHost.CreatePrefab(name);
		GridActionObject action = Scenes.Add<GridActionObject>(actionObject);
		action.TileType = tileType;
		BlueprintManager manager = Object.FindObjectOfType(typeof(BlueprintManager)) as BlueprintManager;
		List<GameObject> actions = new List<GameObject>(manager.GridActionObjects);
		actions.Add(actionObject);
		manager.GridActionObjects = actions.ToArray();
		return action;
	}

	/// <summary>
	/// An item of the level besides the common ones: its prefab pooled by the item manager and its
	/// blueprint known to the blueprint manager.
	/// </summary>
	public static T PoolItem<T>(string type, string itemName, string cursor) where T : Item
	{
		List<GameObject> items = new List<GameObject>();
		T item = Item<T>(items, type, itemName, cursor);
		ItemManager itemManager = Object.FindObjectOfType(typeof(ItemManager)) as ItemManager;
		items.InsertRange(0, itemManager.PreloadItems);
		itemManager.PreloadItems = items.ToArray();
		BlueprintManager blueprints = Object.FindObjectOfType(typeof(BlueprintManager)) as BlueprintManager;
		blueprints.ItemObjects = itemManager.PreloadItems;
		return item;
	}

	/// <summary>
	/// A one-cell cursor that stands on the cell a touch offset points to (TouchControlOffset).
	/// </summary>
	public static void PoolOffsetCursor(string name)
	{
		CursorData data = Cursor(name, null);
		data.CursorObject.GetComponent<Cursor>().FindOffsetTile = true;
		CursorManager manager = Object.FindObjectOfType(typeof(CursorManager)) as CursorManager;
		List<CursorData> cursors = new List<CursorData>(manager.Cursors);
		cursors.Add(data);
		manager.Cursors = cursors.ToArray();
	}

	/// <summary>
	/// A particle effect the effect manager pools.
	/// </summary>
	public static void PoolParticle(string name, int count)
	{
		ParticleEffectManager manager = Object.FindObjectOfType(typeof(ParticleEffectManager)) as ParticleEffectManager;
		List<ParticlePreloadData> particles = new List<ParticlePreloadData>(manager.PreloadParticles);
		particles.Add(Particle(name, count));
		manager.PreloadParticles = particles.ToArray();
	}
	#endregion

	#region Level scripts
	/// <summary>
	/// Sets the blueprint's cells of those grid indexes (row by row from 0) to the tile type.
	/// </summary>
	public static void Cells(BlockBlueprint blueprint, string type, params int[] indexes)
	{
		foreach (int index in indexes)
		{
			blueprint.InitialTiles[index].TileType = type;
		}
	}

	/// <summary>
	/// A sign by the board, a text the screen shows while the sign is active.
	/// </summary>
	public static GameObject Sign(CampaignBlock block, string name, string text, bool active)
	{
		GameObject sign = Scenes.Obj(name, block.gameObject, new Vector3(0f, 1f, 4f));
		Scenes.Add<TextMesh>(sign).text = text;
		sign.active = active;
		return sign;
	}
	#endregion

	#region Invader scripts
	/// <summary>
	/// The link of a capture cell: a sign shown while survivors hold the cell.
	/// </summary>
	public static CaptureLinkObject CaptureLink(CampaignBlock block, int index)
	{
		CaptureLinkObject link = Scenes.Data(new CaptureLinkObject());
		link.SurroundIndex = index;
		link.LinkedEnableObjects = new GameObject[] { Sign(block, "Held" + index, "Held" + index, false) };
		return link;
	}

	/// <summary>
	/// A prop that plays its clip when the capture cells are all held (status true) or lost.
	/// </summary>
	public static ReinforcementBlockData SurroundAnim(GameObject parent, string name, bool status)
	{
		GameObject prop = Scenes.Obj(name, parent);
		Scenes.Anim(prop, Scenes.Clip(name + "_idle", 1f, WrapMode.Loop), Scenes.Clip(name + "_play", 1f));
		ReinforcementBlockData data = Scenes.Data(new ReinforcementBlockData());
		data.SurroundStatus = status;
		data.DataObject = prop;
		data.AnimationName = name + "_play";
		return data;
	}

	/// <summary>
	/// Calls to the block's scripts, by method name, that long into the group's camera move.
	/// </summary>
	public static void ScriptCalls(CampaignBlock block, CameraTransitionGroup group, float delay, params string[] methods)
	{
		CinematicControl control = Scenes.Add<CinematicControl>(block.gameObject);
		List<CinematicControlData> calls = new List<CinematicControlData>();
		foreach (string method in methods)
		{
			CinematicControlData call = Scenes.Data(new CinematicControlData());
			call.TimelineName = group.name;
			call.ControlDelay = delay;
			call.ControlType = CinematicControlType.ScriptCall;
			call.DataString = method;
			calls.Add(call);
		}
		control.ControlData = calls.ToArray();
		Scenes.Add<CinematicTimelineObject>(group.gameObject).Controls = new CinematicControl[] { control };
	}
	#endregion

	#region Mechanics
	/// <summary>
	/// The effects of the board's mechanics after the given ones: the hover highlight, the armour
	/// plates, the capture mark, the exploder's fuse and a flash for each callout.
	/// </summary>
	private static ParticlePreloadData[] MechanicParticles(params ParticlePreloadData[] basic)
	{
		List<ParticlePreloadData> all = new List<ParticlePreloadData>(basic);
		foreach (string name in new string[] { "Highlight", "ArmorPlate", "ArmorShield", "Captured", "Fuse", "CalloutSurround", "CalloutTrap", "CalloutCombo", "CalloutCascade", "CalloutArmor" })
		{
			all.Add(Particle(name, 1));
		}
		return all.ToArray();
	}

	/// <summary>
	/// A callout for each kind of score event (GetCalloutKey picks the matching one of highest sort
	/// level): any surround, a trap, a combo of groups, a cascade, and the armoured zombie taken.
	/// Each flashes its own effect where the surround was.
	/// </summary>
	private static GameObject[] Callouts()
	{
		return new GameObject[]
		{
			Callout("Surround", 1, "ALL", 1, 99), Callout("Trap", 2, "Trap", 0, 0), Callout("Combo", 3, "Combo", 2, 99),
			Callout("Cascade", 4, "Cascade", 0, 0), Callout("Armor", 5, "ArmorZombieTile", 1, 99)
		};
	}

	private static GameObject Callout(string type, int sortLevel, string goal, int min, int max)
	{
		GameObject calloutObject = EngineHost.CreatePrefab("Callout" + type);
		CalloutBlueprint callout = Scenes.Add<CalloutBlueprint>(calloutObject);
		callout.CalloutType = type;
		callout.EffectName = calloutObject.name;
		callout.EffectDuration = 1f;
		callout.SortLevel = sortLevel;
		CalloutTask task = Scenes.Data(new CalloutTask());
		task.DestroyTile = goal;
		task.MinKilled = min;
		task.MaxKilled = max;
		callout.KillGoals.Add(task);
		return calloutObject;
	}

	/// <summary>
	/// The reward a surround of a rewarding tile always gives (while an item slot is free): the
	/// named crate in front of the board.
	/// </summary>
	private static GameObject Reward(string crateName)
	{
		GameObject rewardObject = EngineHost.CreatePrefab(crateName + "Reward");
		RewardBlueprint reward = Scenes.Add<RewardBlueprint>(rewardObject);
		reward.RewardName = rewardObject.name;
		reward.BlockObjectSpawnName = crateName;
		reward.RewardPriority = 1;
		SpawnConditionSet always = Scenes.Data(new SpawnConditionSet());
		always.RewardPercent = 1f;
		reward.ConditionSets = new SpawnConditionSet[] { always };
		return rewardObject;
	}

	/// <summary>
	/// A reward crate: a chest holding one item, which the board puts in front of the grid.
	/// </summary>
	public static GameObject Crate(string name, string itemId)
	{
		GameObject crateObject = EngineHost.CreatePrefab(name);
		Treasure(crateObject, TreasureType.ItemReward, itemId).NumBuildAtLoad = 1;
		return crateObject;
	}

	/// <summary>
	/// A tranquilizer dart dropped on a cell: a tile it fells is replaced by a civilian, after its
	/// Sedated event when it has one.
	/// </summary>
	private static void Tranquilizer(List<GameObject> items)
	{
		DropItem dart = Item<DropItem>(items, "Tranq00", "Tranquilizer", "Single");
		dart.DropOffset = new Vector3(0f, 5f, 0f);
		dart.Duration = 0.3f;
		dart.StartScale = Vector3.one;
		dart.EndScale = Vector3.one;
		ItemDamageReplaceElement sedate = Scenes.Add<ItemDamageReplaceElement>(dart.gameObject);
		sedate.Damage = 100f;
		sedate.DamageType = "Tranq";
		sedate.TileReplaceType = "CivTile";
		sedate.PlayReplaceEvent = true;
		sedate.TileReplaceEventName = "Sedated";
	}
	#endregion
}
