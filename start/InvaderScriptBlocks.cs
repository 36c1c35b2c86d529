using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Campaign_02_05's blocks of capture cells: hidden cells (InvisibleWildcard) that survivors take
/// when they stand on every side of them. Each starts beside a zombie, which the player surrounds
/// to free it; the block scripts then act on the capture (gates, reinforcements, a fountain,
/// paths, snipers, a generator). Props are signs whose text the screen lists while they are
/// active.
/// </summary>
public static class InvaderScriptBlocks
{
	/// <summary>
	/// The tiles the sniper cure plays on: a zombie that a sniper cures, a civilian who gets up and
	/// is infected again, and the super zombie who rises from that.
	/// </summary>
	public static void Tiles(List<GameObject> tiles)
	{
		foreach (GameObject tileObject in tiles)
		{
			if (tileObject.name == "ZombieTile")
			{
				LevelKit.Event<DeathEvent>(tileObject, "CureSniper_DeathEvent", Scenes.Clip("zombie_cured", 0.5f)).DeathTypeStrings = new string[] { "Sniper" };
			}
			else if (tileObject.name == "CivTile")
			{
				LevelKit.Event<TileEvent>(tileObject, "SniperCureGetUp", Scenes.Clip("survivor_get_up", 0.5f));
				LevelKit.Event<TileEvent>(tileObject, "SniperCureInfected", Scenes.Clip("survivor_turning", 0.5f));
			}
		}
		GameObject superZombie = LevelKit.ZombieBase("SuperZombieTile");
		LevelKit.Death(superZombie, "zombie");
		LevelKit.Event<TileEvent>(superZombie, "SniperCureRise", Scenes.Clip("super_zombie_rise", 1f));
		tiles.Add(superZombie);
	}

	public static void Campaign0205(List<CameraTransitionGroup> groups)
	{
		LinkedBlockInvaderActivateScript link = GateBlock(groups);
		link.ActivateObjects = new InvadingObject[] { ReinforcementBlock(groups) };
		FountainGateBlock(groups);
		SurroundChoosePathScript paths = PathBlock(groups);
		SniperBlock(groups);
		// Taking the first road swaps the sniper block's transition for one by the north road.
		CameraTransitionGroup straight = groups[groups.Count - 1];
		CameraTransitionObject pathStop = straight.PreviousTransition;
		CameraTransitionObject road = LevelKit.Stop("NorthRoad", groups.Count - 1);
		road.transform.position += new Vector3(-LevelKit.BlockSpacing / 2f, 0f, LevelKit.BlockSpacing);
		TransitionSwapData swap = Scenes.Data(new TransitionSwapData());
		swap.OriginalGroup = straight;
		swap.SwapGroup = LevelKit.Group("NorthRoadTransition", pathStop, road, straight.Transitions[0]);
		CameraTransitionEvent roadEvent = Scenes.Add<CameraTransitionEvent>(swap.SwapGroup.gameObject);
		roadEvent.DuringTransitionObjects = new GameObject[] { LevelKit.Sign("NorthRoadSign", road.gameObject, Vector3.zero, "North road") };
		paths.PathData[0].SwapData = new TransitionSwapData[] { swap };
		GeneratorBlock(groups);
	}

	/// <summary>
	/// A block with a capture cell at each index and a zombie beside the first.
	/// </summary>
	private static CampaignBlock CaptureBlock(List<CameraTransitionGroup> groups, string name, int[] captures, params string[] rows)
	{
		BlockBlueprint blueprint = LevelKit.Blueprint(rows);
		LevelKit.Cells(blueprint, "InvisibleWildcard", captures);
		return LevelKit.NextBlock(groups, name, blueprint);
	}

	/// <summary>
	/// Swapping cells 0 and 3 surrounds the zombie of cell 9 with civilians, which frees the
	/// capture cell 8: the gate's invader comes through. The block is won only once it is through
	/// and no zombie is left, and it sends the next block's invader.
	/// </summary>
	private static LinkedBlockInvaderActivateScript GateBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "GateBlock", new int[] { 8 },
			"CSPLSC",
			"LP.ZCL",
			"SCPCLS",
			"CLCSCP",
			"PCLSPL",
			"LSCPSC");
		InvadingObject gate = BossLevel.Invader(block, "GateInvader", "gate_open");
		gate.LinkedGameObjects = new GameObject[] { LevelKit.Sign(block, "GateClosed", "GateClosed", false) };
		SurroundInvaderActivate activate = Scenes.Add<SurroundInvaderActivate>(block.gameObject);
		activate.Invaders = new InvadingObject[] { gate };
		activate.CaptureIndexes = new int[] { 8 };
		activate.SurroundAnimObjects = new ReinforcementBlockData[] { LevelKit.SurroundAnim(block.gameObject, "GateDoors", true) };

		Campaign0304_Block04 condition = Scenes.Add<Campaign0304_Block04>(block.gameObject);
		condition.StartCondition = VictoryConditionEnum.Scripted;
		condition.SwapCondition = VictoryConditionEnum.EnemyCleared;

		LinkedBlockInvaderActivateScript link = Scenes.Add<LinkedBlockInvaderActivateScript>(block.gameObject);
		link.TriggeringObject = gate;
		return link;
	}

	/// <summary>
	/// The top row is empty and what falls in stays empty until cell 14 is captured (swap cells 6
	/// and 9 to surround the zombie of cell 15): then the empty cells fill with survivors. The
	/// zombie of cell 33 is left for the win (swap cells 30 and 32). The reinforcements come in
	/// at the start when the gate block sent them: halfway through they show.
	/// </summary>
	private static InvadingObject ReinforcementBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "ReinforcementBlock", new int[] { 14, 0, 1, 2, 3, 4, 5 },
			"......",
			"CSPLSC",
			"LP.ZCL",
			"SCPCLS",
			"CLCPCS",
			"PCLZPL");
		InvadingObject reinforcements = BossLevel.Invader(block, "Reinforcements", "reinforcements_arrive");
		InvaderLinkObject arrived = Scenes.Data(new InvaderLinkObject());
		arrived.AnimationFrameNumber = 30;
		arrived.LinkedEnableObjects = new GameObject[] { LevelKit.Sign(block, "ReinforcementsArrived", "ReinforcementsArrived", false) };
		reinforcements.InvaderLinkObjects = new InvaderLinkObject[] { arrived };

		BalanceColumnsScript balance = Scenes.Add<BalanceColumnsScript>(block.gameObject);
		balance.LeaveEmptyIndexes = new List<int>(new int[] { 14 });
		ReinforcementBlockScript reinforcement = Scenes.Add<ReinforcementBlockScript>(block.gameObject);
		reinforcement.LeaveEmptyIndexes = balance.LeaveEmptyIndexes;
		reinforcement.CaptureIndexes = new int[] { 14 };
		ReinforcementBlockData lost = LevelKit.SurroundAnim(block.gameObject, "Barricade", false);
		ReinforcementBlockData held = LevelKit.SurroundAnim(block.gameObject, "Flare", true);
		held.CueName = "HelpMeMale";
		reinforcement.BlockData = new ReinforcementBlockData[] { lost, held };
		TileWeight empty = new TileWeight();
		empty.TileType = "InvisibleWildcard";
		empty.Weight = 1f;
		reinforcement.ReplaceWeights = new List<TileWeight>(new TileWeight[] { empty });
		return reinforcements;
	}

	/// <summary>
	/// Off-map zombies come at cells 12 and 17. Swapping cells 6 and 9 surrounds the zombie of
	/// cell 15 and frees cell 14: the fountain comes on, hurts the west zombie and cell 33, and
	/// the east zombie, in the gate's sight, stops. Held two seconds, cell 14 closes the gate to
	/// off-map zombies and the block is won when no zombie is left.
	/// </summary>
	private static void FountainGateBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "FountainGateBlock", new int[] { 14 },
			"CSPLSC",
			"CSPLSC",
			"LP.ZCL",
			"SCPCLS",
			"CLCSCP",
			"PCLZPL");
		Vector3 west = new Vector3(-5f, 0f, -1.5f);
		Vector3 east = new Vector3(5f, 0f, -1.5f);
		block.Blueprint.OffmapInfectors.Add(LevelKit.OffmapZombie(12, west));
		block.Blueprint.OffmapInfectors.Add(LevelKit.OffmapZombie(17, east));

		GameObject fountainObject = LevelKit.Sign(block, "Fountain", "Fountain", false);
		fountainObject.transform.localPosition = west;
		Scenes.Add<CapsuleCollider>(fountainObject).radius = 1f;
		FountainKillScript fountain = Scenes.Add<FountainKillScript>(fountainObject);
		fountain.KillIndexes = new int[] { 33 };
		fountain.FountainStartCue = "Explosion";
		fountain.FountainDamageAmount = 100f;
		fountain.FountainDamageType = "Fountain";
		fountain.FountainReplaceType = "CivTile";
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, fountain);
		FountainStartBlockThing start = Scenes.Add<FountainStartBlockThing>(block.gameObject);
		start.CaptureIndexes = new int[] { 14 };
		start.FountainObject = fountainObject;

		Campaign0302_Block07 sight = Scenes.Add<Campaign0302_Block07>(block.gameObject);
		sight.CaptureIndexes = new int[] { 14 };
		sight.SurroundAnimObjects = new ReinforcementBlockData[] { LevelKit.SurroundAnim(block.gameObject, "Watchtower", true) };
		Scenes.Box(Scenes.Obj("GateSight", block.gameObject, east), new Vector3(2f, 2f, 2f)).isTrigger = true;
		sight.CheckColliders = new Collider[] { block.transform.Find("GateSight").collider };

		SlowGateCloseScript gate = Scenes.Add<SlowGateCloseScript>(block.gameObject);
		gate.CaptureIndexes = new int[] { 14 };
		gate.SurroundTime = 2f;
		gate.StartVictoryCondition = VictoryConditionEnum.Scripted;
		gate.NewVictoryCondition = VictoryConditionEnum.EnemyCleared;
	}

	/// <summary>
	/// Two roads: capturing cell 14 (swap cells 6 and 9 against the zombie of cell 15) takes the
	/// north road to the next block, capturing cell 26 (swap cells 24 and 30 against the zombie
	/// of cell 25) the straight one. The zombies stand in other columns, so neither kill frees
	/// the other road. Then the block is won when no zombie is left. Cell 0, held by cops, with
	/// cell 14 held, also wins it.
	/// </summary>
	private static SurroundChoosePathScript PathBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "PathBlock", new int[] { 0, 14, 26 },
			".SPLSC",
			"CSPLSC",
			"LP.ZCL",
			"SCPCLS",
			"LZ.CCP",
			"CCLSPL");
		SurroundChoosePathScript paths = Scenes.Add<SurroundChoosePathScript>(block.gameObject);
		paths.StartVictoryType = VictoryConditionEnum.Scripted;
		paths.SwapVictoryType = VictoryConditionEnum.EnemyCleared;
		paths.PathData = new SurroundPathData[] { Path(block, "NorthSign", 14), Path(block, "StraightSign", 26) };

		MultiSurroundScript multi = Scenes.Add<MultiSurroundScript>(block.gameObject);
		CaptureData cops = Scenes.Data(new CaptureData());
		cops.CaptureIndex = 0;
		cops.CaptureType = "CopTile";
		cops.CaptureIndexParticle = "Struggle";
		cops.ParticleAttachObject = LevelKit.Sign(block, "CopsHold0", "CopsHold0", false);
		CaptureData road = Scenes.Data(new CaptureData());
		road.CaptureIndex = 14;
		road.ParticleAttachObject = LevelKit.Sign(block, "RoadHeld14", "RoadHeld14", false);
		multi.CaptureDataSet = new CaptureData[] { cops, road };
		multi.CaptureLinkObjects = new CaptureLinkObject[] { LevelKit.CaptureLink(block, 0) };
		multi.DisableWithCaptureObjects = new GameObject[] { LevelKit.Sign(block, "RoadClosed", "RoadClosed", false) };
		multi.EnableWithCaptureObjects = new GameObject[] { LevelKit.Sign(block, "RoadOpen", "RoadOpen", false) };
		multi.AllCaptureDelay = 1f;
		return paths;
	}

	private static SurroundPathData Path(CampaignBlock block, string sign, int capture)
	{
		SurroundPathData path = Scenes.Data(new SurroundPathData());
		path.CaptureIndexes = new int[] { capture };
		GameObject signObject = LevelKit.Prop(sign, block.gameObject, Vector3.zero, "Sign");
		Scenes.Anim(signObject, Scenes.Clip(sign + "_light", 1f));
		path.AnimationPlayObjects = new GameObject[] { signObject };
		path.ActivateCue = "NewBlockStinger";
		return path;
	}

	/// <summary>
	/// Capturing cell 14 (swap cells 6 and 9 against the zombie of cell 15) brings the snipers
	/// out: they shoot the zombie of cell 33, which the shot cures; the civilian gets up, is
	/// infected again and rises as a super zombie, and the block is won.
	/// </summary>
	private static void SniperBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "SniperBlock", new int[] { 14 },
			"CSPLSC",
			"CSPLSC",
			"LP.ZCL",
			"SCPCLS",
			"CLCSCP",
			"PCLZPL");
		block.Blueprint.VictoryCondition = VictoryConditionEnum.Scripted;
		SniperBlockScript snipers = Scenes.Add<SniperBlockScript>(block.gameObject);
		snipers.CaptureIndexes = new int[] { 14 };
		snipers.CaptureLinkObjects = new CaptureLinkObject[] { LevelKit.CaptureLink(block, 14) };
		snipers.DisableWithCaptureObjects = new GameObject[] { LevelKit.Sign(block, "SnipersHidden", "SnipersHidden", false) };
		snipers.EnableWithCapbureObjects = new GameObject[] { LevelKit.Sign(block, "SnipersOut", "SnipersOut", false) };

		SniperCureScript cure = Scenes.Add<SniperCureScript>(block.gameObject);
		cure.GridIndex = 33;
		cure.ZombieInfectDelay = 0.5f;
		cure.ZombieScaleStart = new Vector3(0.5f, 0.5f, 0.5f);
		cure.ZombieScaleEnd = Vector3.one;
		cure.ZombieScaleDelay = 0.2f;
		cure.EnableAfterTransitionObjects = new GameObject[] { LevelKit.Sign(block, "CureLost", "CureLost", false) };
		cure.CompleteDelay = 1f;
		cure.AchievementId = "sniperCure";
	}

	/// <summary>
	/// The generator asks for the corner cells 0 and 5 held by civilians, then by cops, in an
	/// order drawn at the start; the block is won when both colours are done.
	/// </summary>
	private static void GeneratorBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = CaptureBlock(groups, "GeneratorBlock", new int[] { 0, 5 },
			".SPLC.",
			"CLSPSP",
			"SCPCLS",
			"CLCSCP",
			"PCLSPL",
			"LSCPSC");
		block.Blueprint.VictoryCondition = VictoryConditionEnum.Scripted;
		GeneratorSimonScript generator = Scenes.Add<GeneratorSimonScript>(block.gameObject);
		generator.CaptureIndexes = new int[] { 0, 5 };
		SurroundParticleCombo civilians = Scenes.Data(new SurroundParticleCombo());
		civilians.SurroundType = "CivTile";
		civilians.ParticleEffect = "Struggle";
		SurroundParticleCombo cops = Scenes.Data(new SurroundParticleCombo());
		cops.SurroundType = "CopTile";
		cops.ParticleEffect = "Explosion";
		generator.SurroundComboData = new SurroundParticleCombo[] { civilians, cops };
		generator.CaptureLinkObjects = new CaptureLinkObject[] { LevelKit.CaptureLink(block, 0), LevelKit.CaptureLink(block, 5) };
		generator.DisableWithCaptureObjects = new GameObject[] { LevelKit.Sign(block, "GeneratorOff", "GeneratorOff", false) };
		generator.EnableWithCaptureObjects = new GameObject[] { LevelKit.Sign(block, "GeneratorOn", "GeneratorOn", false) };
		generator.AllCaptureDelay = 1f;
	}
}
