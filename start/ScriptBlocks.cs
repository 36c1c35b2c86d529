using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Blocks of Campaign_01_01 that carry the game's level scripts, each filled as its code reads it:
/// an invader whose passing shows the narrator's text, changes the new tiles' weights and turns
/// the next transition to a detour block, whose completion is an achievement; an invader after
/// which the block is judged by its zombies; a board whose survivors fall into its empty cells;
/// grid actions after player actions; a forced infection; callbacks on surrounds, rewards,
/// crates, chests and items; and a block that takes the crates carried into it.
/// </summary>
public static class ScriptBlocks
{
	public static void Campaign0101(List<CameraTransitionGroup> groups)
	{
		SlowZombieTile();
		TransitionChangeScript detour = NarratorBlock(groups);
		DefeatBlock(groups);
		detour.OriginalGroup = groups[groups.Count - 1];
		BalanceBlock(groups);
		ActionBlock(groups);
		InfectionBlock(groups);
		RewardBlock(groups);
		ClearBlock(groups);
	}

	/// <summary>
	/// No scientist on the board: when the invader has passed, the narrator speaks, every new tile
	/// is a scientist and the next transition leads to DetourBlock (the returned script's
	/// OriginalGroup is the one it replaces).
	/// </summary>
	private static TransitionChangeScript NarratorBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "NarratorBlock", LevelKit.Blueprint(
			"CPLCPL",
			"PZCLCP",
			"LCPZLC",
			"CLPCPL",
			"PCLPCL",
			"LPCLPC"));
		Invader(block, 3f);
		Scenes.Add<InvaderCompleteNarrator>(block.gameObject).NarratorText = "They came through the fence. Hold the street!";

		TileWeightsChangeScript weights = Scenes.Add<TileWeightsChangeScript>(block.gameObject);
		TileWeight scientist = Scenes.Data(new TileWeight());
		scientist.TileType = "ScienceTile";
		scientist.Weight = 1f;
		weights.NewTileWeights.Add(scientist);
		weights.ChangeOnInvaderFinish = true;

		TransitionChangeScript transition = Scenes.Add<TransitionChangeScript>(block.gameObject);
		transition.SwapGroup = LevelKit.Group("DetourTransition", block.GetComponent<CameraTransitionObject>(),
			DetourBlock().GetComponent<CameraTransitionObject>());
		transition.ChangeOnInvaderFinish = true;
		return transition;
	}

	/// <summary>
	/// The block only NarratorBlock's changed transition leads to, left of the level's first:
	/// completing it unlocks an achievement.
	/// </summary>
	private static CampaignBlock DetourBlock()
	{
		CampaignBlock block = LevelKit.Block("DetourBlock", -1, LevelKit.Blueprint(
			"SCLPCS",
			"PZSCLP",
			"CSLPSC",
			"LPCZCL",
			"SLPCSC",
			"CCSLPS"));
		Scenes.Add<Campaign0105_Block06>(block.gameObject).AchievementId = "detourCleared";
		return block;
	}

	/// <summary>
	/// Nine zombies, at the loss share, but no loss is tested until the invader has passed.
	/// </summary>
	private static void DefeatBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "DefeatBlock", LevelKit.Blueprint(
			"CZPLZC",
			"LPCZPL",
			"ZCLPCZ",
			"PLZCLP",
			"CZPLZC",
			"LPCZPL"));
		block.Blueprint.LossPercent = 0.25f;
		block.Blueprint.DefeatCondition = DefeatConditionEnum.Scripted;
		Invader(block, 3f);
		Scenes.Add<ChangeDefeatConditionScript>(block.gameObject).NewDefeatCondition = DefeatConditionEnum.EnemyPercent;
	}

	/// <summary>
	/// The bottom row is empty: half a second into the block, and after each drop, survivors fall
	/// into the empty cells below them, until the empty cells are on top. AirDropSurroundsScript
	/// adds nothing to BlockScript.
	/// </summary>
	private static void BalanceBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "BalanceBlock", LevelKit.Blueprint(
			"CSPLSC",
			"LZCSZP",
			"SCLPCL",
			"PLSCPS",
			"CPLSLC",
			"......"));
		LevelKit.Cells(block.Blueprint, "InvisibleWildcard", 30, 31, 32, 33, 34, 35);
		Scenes.Add<BalanceColumnsScript>(block.gameObject);
		Scenes.Add<C0103_Block00>(block.gameObject);
		Scenes.Add<AirDropSurroundsScript>(block.gameObject);
	}

	/// <summary>
	/// Civilians turn up in the empty corners at the first and second player actions; a zombie
	/// rises in a random cell at the second and fourth.
	/// </summary>
	private static void ActionBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "ActionBlock", LevelKit.Blueprint(
			".CPLS.",
			"SLZPCL",
			"PCSLPS",
			"CSPCLP",
			"LPZSCL",
			"SCLPSC"));
		LevelKit.Cells(block.Blueprint, "InvisibleWildcard", 0, 5);
		LevelKit.GridAction("CivilianArrives", "CivTile");
		LevelKit.GridAction("ZombieRises", "ZombieTile");

		BlockLocationUseActionScript arrivals = Scenes.Add<BlockLocationUseActionScript>(block.gameObject);
		arrivals.GridIndexes = new int[] { 0, 5 };
		arrivals.FirstActionMin = 1;
		arrivals.FirstActionMax = 2;
		arrivals.RepeatActionMin = 1;
		arrivals.RepeatActionMax = 2;
		arrivals.ActionName = "CivilianArrives";

		RepeatBlockActionScript risers = Scenes.Add<RepeatBlockActionScript>(block.gameObject);
		risers.FirstActionMin = 2;
		risers.FirstActionMax = 3;
		risers.RepeatActionMin = 2;
		risers.RepeatActionMax = 3;
		risers.ActionName = "ZombieRises";
		risers.MaxActions = 2;
	}

	/// <summary>
	/// One slow zombie, which infects after three or four player actions, made to infect at once;
	/// the first infection shows a sign.
	/// </summary>
	private static void InfectionBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "InfectionBlock", LevelKit.Blueprint(
			"CSPLSC",
			"LPCSCL",
			"SCL.LS",
			"CLCSCP",
			"PCLPSL",
			"LSCCPC"));
		LevelKit.Cells(block.Blueprint, "SlowZombieTile", 15);
		block.Blueprint.EnemyTileTypes = new string[] { "SlowZombieTile" };
		Scenes.Add<ForceInfectionScript>(block.gameObject).InfectIndex = 15;
		InfectionCallbackScript infected = Scenes.Add<InfectionCallbackScript>(block.gameObject);
		infected.EnableAfter = new GameObject[] { LevelKit.Sign(block, "InfectionSign", "A survivor is lost", false) };
	}

	/// <summary>
	/// Swapping cells 14 and 15 surrounds the slow zombie of cell 8, whose surround crushes two
	/// zombies at once and puts two supply crates by the board. A sign shows for the first surround, reward
	/// item, crate opened, chest opened and item used.
	/// </summary>
	private static void RewardBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "RewardBlock", LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"ZLCSCP",
			"PCLZSZ",
			"LSCCZC"));
		LevelKit.Cells(block.Blueprint, "SlowZombieTile", 8);
		block.Blueprint.EnemyTileTypes = new string[] { "SlowZombieTile" };
		LevelKit.Chest(block, new Vector3(4f, 0f, -1f), TreasureType.ItemReward, "Sniper00");
		Crate("SupplyCrate", "Grenade00");

		RewardBlueprint reward = Scenes.Add<RewardBlueprint>(EngineHost.CreatePrefab("SurroundReward"));
		reward.RewardName = "SurroundReward";
		reward.InstantItemName = "RandomCrush00";
		reward.BlockObjectSpawnName = "SupplyCrate";
		reward.BlockObjectsSpawn = new string[] { "SupplyCrate" };
		SpawnConditionSet always = Scenes.Data(new SpawnConditionSet());
		always.RewardPercent = 1f;
		reward.ConditionSets = new SpawnConditionSet[] { always };
		block.OverrideRewardBlueprints = new RewardBlueprint[] { reward };
		block.IgnoreDefaultRewards = true;

		SurroundCallbackScript surround = Scenes.Add<SurroundCallbackScript>(block.gameObject);
		surround.EnableAfterSurroundObjects = new GameObject[] { LevelKit.Sign(block, "SurroundSign", "Zombie surrounded", false) };
		ItemReceivedCallbackScript received = Scenes.Add<ItemReceivedCallbackScript>(block.gameObject);
		received.EnableAfter = new GameObject[] { LevelKit.Sign(block, "ItemReceivedSign", "Reward item received", false) };
		CrateOpenCallbackScript crate = Scenes.Add<CrateOpenCallbackScript>(block.gameObject);
		crate.EnableAfter = new GameObject[] { LevelKit.Sign(block, "CrateSign", "Crate opened", false) };
		ChestOpenCallbackScript chest = Scenes.Add<ChestOpenCallbackScript>(block.gameObject);
		chest.EnableAfter = new GameObject[] { LevelKit.Sign(block, "ChestSign", "Chest opened", false) };
		ItemUseCallbackScript used = Scenes.Add<ItemUseCallbackScript>(block.gameObject);
		used.EnableAfter = new GameObject[] { LevelKit.Sign(block, "ItemUsedSign", "Item used", false) };
	}

	/// <summary>
	/// The crates carried into this block are taken a second after it starts. A sign shows while
	/// the camera moves in, another from half a second into the move, a third once it has stopped,
	/// when the civilian of cell 13 also dies. TileSmashEnterScript is filled, though its code reads
	/// none of its fields.
	/// </summary>
	private static void ClearBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "ClearBlock", LevelKit.Blueprint(
			"PSPLSC",
			"LLZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLZSL",
			"LSCCPC"));
		Scenes.Add<ClearRewardsBlockScript>(block.gameObject);

		BlockTransitionScript transition = Scenes.Add<BlockTransitionScript>(block.gameObject);
		transition.TransitionObjects = new GameObject[] { LevelKit.Sign(block, "MovingSign", "On the way", true) };
		transition.EnableAfterTransitionObjects = new GameObject[] { LevelKit.Sign(block, "ArrivedSign", "Arrived", true) };
		TransitionDelayObject halfway = Scenes.Data(new TransitionDelayObject());
		halfway.EnableObject = LevelKit.Sign(block, "HalfwaySign", "Halfway", true);
		halfway.EnableDelay = 0.5f;
		transition.TransitionDelayObjects = new TransitionDelayObject[] { halfway };
		TileEventStart death = Scenes.Data(new TileEventStart());
		death.GridIndex = 13;
		death.EventName = "Death";
		transition.OnCameraCompleteTileEvents = new TileEventStart[] { death };

		TileSmashEnterScript smash = Scenes.Add<TileSmashEnterScript>(block.gameObject);
		smash.EnterTileTile = "ZombieTile";
		smash.TargetIndex = 20;
		smash.StartOffset = new Vector3(0f, 5f, 0f);
		smash.TileReplaceType = "ZombieTile";
		smash.MoveDuration = 1f;
		smash.AfterMoveTileEvent = "Rise";
	}

	#region Prefabs
	/// <summary>
	/// An invader at the block's left that sweeps the board delay seconds after the camera stops.
	/// </summary>
	private static void Invader(CampaignBlock block, float delay)
	{
		InvadingObject invader = BossLevel.Invader(block, block.name + "Invader", block.name + "_invader");
		invader.StartActivated = true;
		invader.Delay = delay;
	}

	/// <summary>
	/// Two reward crates of that name by the board, each with a text the screen shows while it is
	/// there; a double touch or a swipe opens one and gives the item.
	/// </summary>
	private static void Crate(string name, string itemId)
	{
		GameObject crateObject = LevelKit.Crate(name, itemId);
		crateObject.GetComponent<PlacedTreasureBlockObject>().NumBuildAtLoad = 2;
		Scenes.Add<TextMesh>(crateObject).text = "Supply crate";
		LevelKit.PoolBlockObject(crateObject);
	}

	/// <summary>
	/// A zombie that infects after three or four player actions rather than after a time, and whose
	/// surround earns a reward.
	/// </summary>
	private static void SlowZombieTile()
	{
		GameObject tileObject = LevelKit.ZombieBase("SlowZombieTile");
		LevelKit.Death(tileObject, "zombie");
		Tile tile = tileObject.GetComponent<Tile>();
		tile.Blueprint.DamageWhenSurrounded = true;
		tile.Blueprint.RewardOnSurround = true;
		LevelKit.Infection(tileObject, -1f, -1f);
		TileInfection infection = tileObject.GetComponent<TileInfection>();
		infection.InfectionMoveCountMin = 3;
		infection.InfectionMoveCountMax = 4;
		LevelKit.Event<InfectOtherEvent>(tileObject, "Attack", Scenes.Clip("zombie_attack", 0.5f)).InfectDirection = InfectDirection.All;
		LevelKit.Cornered(tileObject, "zombie");

		TileManager manager = Object.FindObjectOfType(typeof(TileManager)) as TileManager;
		List<GameObject> tiles = new List<GameObject>(manager.PreloadTiles);
		tiles.Add(tileObject);
		manager.PreloadTiles = tiles.ToArray();
	}
	#endregion
}
