using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Campaign_01_01's blocks of the board's mechanics, after its other blocks, and the tiles they need:
/// an armoured zombie and one that bites its neighbours among fidgeting civilians; a master whose
/// victims stay tied to it, a bitten civilian who turns, a stomper and the tranquilizer's sedation;
/// the captain to capture alive; a runner and an exploder from off the map; a block won only once
/// its alarm is switched; a civilian to defend from zombies that infect after player actions; a
/// block lost when the items run out; cops to put in place (twice, once with a zombie to clear).
/// The level's heartbeat and zombie ambience follow how close the board is to being lost.
/// </summary>
public static class MechanicBlocks
{
	/// <summary>
	/// The zombie types of these blocks, enemies of each of them.
	/// </summary>
	private static readonly string[] mEnemyTypes = new string[]
	{
		"ArmorZombieTile", "AttackZombieTile", "MasterZombieTile", "ThrallZombieTile", "StomperZombieTile",
		"CaptainZombieTile", "ShamblerZombieTile", "RunnerZombieTile"
	};

	/// <summary>
	/// The runner's event: where it comes back on is the off-map block's, known once that block is placed.
	/// </summary>
	private static EnterToOffmapAttackEvent mRunnerLeave;

	#region Tiles
	/// <summary>
	/// The level's tiles with these blocks' ones; every touchable tile glows while the pointer is on it.
	/// </summary>
	public static List<GameObject> Tiles(List<GameObject> tiles)
	{
		tiles.Add(ArmorZombie());
		tiles.Add(AttackZombie());
		tiles.Add(Survivor("FidgetCivTile", "CivTile"));
		Fidgets(tiles[tiles.Count - 1]);
		tiles.Add(Survivor("BittenCivTile", "CivTile"));
		Lifetime(tiles[tiles.Count - 1], 3, "ZombieTile", false);
		tiles.Add(Survivor("VIPTile", "VIPTile"));
		tiles[tiles.Count - 1].GetComponent<Tile>().Blueprint.DamageImmunities.Add("All");
		tiles.Add(MasterZombie());
		tiles.Add(Sedated(Zombie("ThrallZombieTile")));
		Lifetime(tiles[tiles.Count - 1], -1, "CivTile", true);
		tiles.Add(StomperZombie());
		tiles.Add(CaptainZombie());
		tiles.Add(ShamblerZombie());
		tiles.Add(RunnerZombie());
		tiles.Add(ExplodaZombie());

		foreach (GameObject tileObject in tiles)
		{
			TouchControl touch = tileObject.GetComponent<TouchControl>();
			if (touch != null)
			{
				touch.ParticleEffect = "Highlight";
			}
		}
		return tiles;
	}

	/// <summary>
	/// A survivor of its own type that surrounds with those of matchType.
	/// </summary>
	private static GameObject Survivor(string type, string matchType)
	{
		GameObject tileObject = LevelKit.SurvivorTile(type);
		tileObject.GetComponent<Tile>().Blueprint.MatchType = matchType;
		return tileObject;
	}

	/// <summary>
	/// A zombie that surrounds hurt, with its death, hit and cornered clips.
	/// </summary>
	private static GameObject Zombie(string type)
	{
		GameObject tileObject = LevelKit.ZombieBase(type);
		tileObject.GetComponent<Tile>().Blueprint.DamageWhenSurrounded = true;
		LevelKit.Death(tileObject, "zombie");
		LevelKit.Event<DamageEvent>(tileObject, "Hit", Scenes.Clip("zombie_hit", 0.3f));
		LevelKit.Cornered(tileObject, "zombie");
		return tileObject;
	}

	/// <summary>
	/// The tranquilizer's event: the zombie slumps, then a civilian takes its place.
	/// </summary>
	private static GameObject Sedated(GameObject tileObject)
	{
		LevelKit.Event<TileReplaceAfterEvent>(tileObject, "Sedated", Scenes.Clip("zombie_sedated", 1f));
		return tileObject;
	}

	/// <summary>
	/// An idle civilian fidgets every two to four seconds.
	/// </summary>
	private static void Fidgets(GameObject tileObject)
	{
		TileFidgets fidgets = Scenes.Add<TileFidgets>(tileObject);
		fidgets.FidgetCountdownMin = 2f;
		fidgets.FidgetCountdownMax = 4f;
		LevelKit.Event<FidgetEvent>(tileObject, "Fidget", Scenes.Clip("survivor_fidget", 1f));
	}

	/// <summary>
	/// The tile is replaced by replaceType after that many player actions (none: -1), or, tied to
	/// its parent, when the tile that made it is gone.
	/// </summary>
	private static void Lifetime(GameObject tileObject, int moves, string replaceType, bool tiedToParent)
	{
		TileLifetime lifetime = Scenes.Add<TileLifetime>(tileObject);
		lifetime.LifetimeMoves = moves;
		lifetime.LifetimeTileReplace = replaceType;
		lifetime.LifetimeTiedToParent = tiedToParent;
	}

	/// <summary>
	/// An armoured zombie: its plates halve what surrounds and items do to it. A new set of plates
	/// is drawn after each hit it lives through, its glow with it; its plates crack when a hit takes
	/// it to half health.
	/// </summary>
	private static GameObject ArmorZombie()
	{
		GameObject tileObject = Zombie("ArmorZombieTile");
		Scenes.Add<TileArmorDamageRandomizer>(tileObject).ArmorParticleDataSet = Armor(tileObject);

		HealthTriggerEvent crack = LevelKit.Event<HealthTriggerEvent>(tileObject, "ArmorCrack", Scenes.Clip("zombie_armor_crack", 0.5f));
		crack.PercentChance = 1f;
		crack.HealthTriggerMin = 1;
		crack.HealthTriggerMax = 50;

		TileAudio sounds = Scenes.Add<TileAudio>(tileObject);
		sounds.DamagedCues = new AudioClip[] { Scenes.Sound("ArmorClang", 0.5f) };
		sounds.DeathCues = new AudioClip[] { Scenes.Sound("ArmorFall", 1f) };
		tileObject.GetComponent<Tile>().mTileAudio = sounds;
		return tileObject;
	}

	/// <summary>
	/// The tile's armour, and the sets of plates to draw from: plates that halve surrounds and every
	/// item, or a shield that halves surrounds and the sniper only.
	/// </summary>
	private static ArmorParticleData[] Armor(GameObject tileObject)
	{
		ArmorParticleData plated = Plates("ArmorPlate", 0.5f, "SurvivorSurround", "Sniper", "Grenade", "Molotov", "Lightning", "AirStrike", "Crush");
		ArmorParticleData shielded = Plates("ArmorShield", 0.5f, "SurvivorSurround", "Sniper");
		Scenes.Add<TileArmor>(tileObject).ArmorDataSet = plated.ArmorData;
		return new ArmorParticleData[] { plated, shielded };
	}

	private static ArmorParticleData Plates(string particle, float damageMult, params string[] damageTypes)
	{
		ArmorData armor = Scenes.Data(new ArmorData());
		armor.DamageTypes = damageTypes;
		armor.DamageMult = damageMult;
		ArmorParticleData plates = Scenes.Data(new ArmorParticleData());
		plates.ArmorData = new ArmorData[] { armor };
		plates.ParticleName = particle;
		return plates;
	}

	/// <summary>
	/// A zombie that bites the scientists and soldiers beside it every four seconds; surrounding
	/// it gives a tranquilizer and rolls for a reward crate.
	/// </summary>
	private static GameObject AttackZombie()
	{
		GameObject tileObject = Zombie("AttackZombieTile");
		TileAttack attack = Scenes.Add<TileAttack>(tileObject);
		attack.AttackTileType.Add("ScienceTile");
		attack.AttackTileType.Add("SoldierTile");
		attack.AttackTime = 4f;
		attack.AttackDamage = 100;
		attack.AttackDamageType = "Bite";
		tileObject.GetComponent<Tile>().Blueprint.RewardOnSurround = true;
		Scenes.Add<TileSurroundReward>(tileObject).ItemReward = "Tranq00";
		return tileObject;
	}

	/// <summary>
	/// A zombie whose victims, every three to four seconds, rise as its thralls.
	/// </summary>
	private static GameObject MasterZombie()
	{
		GameObject tileObject = Sedated(Zombie("MasterZombieTile"));
		LevelKit.Infection(tileObject, 3f, 4f);
		tileObject.GetComponent<TileInfection>().InfectionReplaceTileType = "ThrallZombieTile";
		LevelKit.Event<InfectOtherEvent>(tileObject, "Attack", Scenes.Clip("zombie_attack", 0.5f)).InfectDirection = InfectDirection.All;
		return tileObject;
	}

	/// <summary>
	/// An armoured zombie, its plates drawn each time it comes on the board, that crushes whatever
	/// comes to stand on the cell above it (its stomp zone, a child trigger): a zombie rises there.
	/// </summary>
	private static GameObject StomperZombie()
	{
		GameObject tileObject = Zombie("StomperZombieTile");
		Scenes.Add<TileArmorResetRandomizer>(tileObject).ArmorParticleDataSet = Armor(tileObject);
		TileInvaderAttach stomp = Scenes.Add<TileInvaderAttach>(tileObject);
		stomp.StartActivated = true;
		stomp.IgnoreTileTypes = new string[] { "StomperZombieTile", "ZombieTile", "InvisibleWildcard" };
		stomp.DamageType = "Stomp";
		stomp.TileReplaceType = "ZombieTile";
		stomp.ApplyBlastForce = false;

		// Tiles face away from the block, so the cell above is a step back in the tile's own space.
		GameObject zone = Scenes.Obj("StompZone", tileObject, new Vector3(0f, 0f, -1f));
		Scenes.Box(zone, new Vector3(0.5f, 1f, 0.5f)).isTrigger = true;
		Scenes.Add<TileInvaderChild>(zone).Tile = tileObject.GetComponent<Tile>();
		return tileObject;
	}

	/// <summary>
	/// The zombie captain: it holds its cell (a capture target is its cell), surrounds don't hurt
	/// it, and it plays its capture while every side of it is held by survivors.
	/// </summary>
	private static GameObject CaptainZombie()
	{
		GameObject tileObject = Zombie("CaptainZombieTile");
		tileObject.GetComponent<Tile>().Blueprint.DamageWhenSurrounded = false;
		tileObject.GetComponent<Tile>().Blueprint.TileStartsLocked = true;
		TileCapture capture = Scenes.Add<TileCapture>(tileObject);
		capture.mCaptureEvent = LevelKit.Event<CaptureEvent>(tileObject, "Captured", Scenes.Clip("zombie_captured", 1f));
		capture.CaptureParticle = "Captured";
		return tileObject;
	}

	/// <summary>
	/// A zombie that infects a neighbour every two player actions, whatever the time.
	/// </summary>
	private static GameObject ShamblerZombie()
	{
		GameObject tileObject = Zombie("ShamblerZombieTile");
		LevelKit.Infection(tileObject, -1f, -1f);
		TileInfection infection = tileObject.GetComponent<TileInfection>();
		infection.InfectionMoveCountMin = 2;
		infection.InfectionMoveCountMax = 2;
		infection.InfectionReplaceTileType = "ShamblerZombieTile";
		LevelKit.Event<InfectOtherEvent>(tileObject, "Attack", Scenes.Clip("zombie_attack", 0.5f)).InfectDirection = InfectDirection.All;
		return tileObject;
	}

	/// <summary>
	/// A zombie that leaves the board when its LeaveBoard event is played and comes back from off
	/// the map for the cell nearest where it comes on.
	/// </summary>
	private static GameObject RunnerZombie()
	{
		GameObject tileObject = Zombie("RunnerZombieTile");
		LevelKit.OffmapAggression(tileObject);
		mRunnerLeave = LevelKit.Event<EnterToOffmapAttackEvent>(tileObject, "LeaveBoard", Scenes.Clip("zombie_leave", 0.5f));
		mRunnerLeave.DamageType = "Zombie";
		mRunnerLeave.TileReplaceType = "ZombieTile";
		return tileObject;
	}

	/// <summary>
	/// The exploder, an off-map attacker only: its model (a child, with the clips) lights a fuse at
	/// its hand when it swings, and at the swing's frame 15 it infects its cell and those above and
	/// below. It has no blocked swing: its own infection would block it, and it is spent by then.
	/// </summary>
	private static GameObject ExplodaZombie()
	{
		GameObject tileObject = EngineHost.CreatePrefab("ExplodaZombieTile");
		GameObject model = Scenes.Obj("Model", tileObject);
		AnimationClip idle = Scenes.Clip("exploda_idle", 2f, WrapMode.Loop);
		Animation clips = Scenes.Anim(model, idle);
		Scenes.Obj("Hand", model, new Vector3(0.3f, 1f, 0f));
		Scenes.Add<TileOffmapCallbacks>(model).Tile = tileObject;

		Tile tile = Scenes.Add<Tile>(tileObject);
		tile.Blueprint.IsZombie = true;
		tile.Blueprint.MatchType = "Zombie";
		tile.Blueprint.PlayerCanMove = false;
		tile.Blueprint.NumBuildAtLoad = 1;
		tile.Blueprint.Points = 100;
		tile.Blueprint.CanBeDamaged = true;
		tile.Blueprint.DamageImmunities.Add("DefaultZombie");
		tile.IdleAnimationClips = new AnimationClip[] { idle };
		tile.TileSelectCursor = "Select";
		Scenes.Model(tileObject, "TileMesh", "ExplodaZombieTile");
		Scenes.Box(tileObject, new Vector3(0.9f, 1f, 0.9f));
		Scenes.Add<TouchControl>(tileObject).Tile = tile;

		ExplodaOffmapAggression exploda = Scenes.Add<ExplodaOffmapAggression>(tileObject);
		exploda.DefaultIdleClip = idle;
		exploda.DefaultBlockedIdle = Scenes.Clip("exploda_blocked", 2f, WrapMode.Loop);
		exploda.DefaultMoveClip = Scenes.Clip("exploda_walk", 1f, WrapMode.Loop);
		exploda.DefaultAggressionSuccessClip = Scenes.Clip("exploda_swing", 1f);
		exploda.DefaultAggressionSuccessFrame = 15;
		exploda.DamageType = "Zombie";
		exploda.TileReplaceType = "ZombieTile";
		exploda.AnimTransform = clips;
		exploda.StartSwingParticle = "Fuse";
		exploda.AttachPoint = Scenes.Add<SkeletonAttachData>(model);
		exploda.AttachPoint.OffsetBoneName = "Hand";
		exploda.AttachPoint.OffsetData = new Vector3(0f, 0f, 0.2f);
		return tileObject;
	}
	#endregion

	#region Blocks
	/// <summary>
	/// The blocks, after the level's last, and the level's heartbeat and zombie ambience. The last
	/// block is laid out as Block01 is: a level loaded again after it was won resumes there.
	/// </summary>
	public static void Campaign0101(List<CameraTransitionGroup> groups)
	{
		ArmorBlock(groups);
		LifetimeBlock(groups);
		CaptureBlock(groups);
		OffmapBlock(groups);
		SwitchBlock(groups);
		DefendBlock(groups);
		OutOfItemsBlock(groups);
		PlacedBlocks(groups);

		HeartbeatStatus heartbeat = Scenes.Add<HeartbeatStatus>(LevelSound("Heartbeat"));
		heartbeat.MinPitch = 1f;
		heartbeat.MaxPitch = 1.5f;
		heartbeat.MinVolume = 0.2f;
		heartbeat.MaxVolume = 1f;
		heartbeat.MaxPitchChange = 0.01f;
		heartbeat.MaxVolumeChange = 0.01f;
		ZombieAmbient ambient = Scenes.Add<ZombieAmbient>(LevelSound("ZombieAmbience"));
		ambient.MinVolume = 0.1f;
		ambient.MaxVolume = 0.8f;
		ambient.MaxVolumeChange = 0.01f;
	}

	/// <summary>
	/// An object of the level playing its looped sound.
	/// </summary>
	private static GameObject LevelSound(string name)
	{
		GameObject soundObject = Scenes.Obj(name, null);
		AudioSource source = Scenes.Add<AudioSource>(soundObject);
		source.clip = Scenes.Sound(name, 2f);
		source.loop = true;
		return soundObject;
	}

	/// <summary>
	/// A block after the last, whose zombies of these types count as enemies; with items, the
	/// player's items are replaced by them two seconds in.
	/// </summary>
	private static CampaignBlock Block(List<CameraTransitionGroup> groups, string name, string[] rows, params string[] items)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, name, LevelKit.Blueprint(rows));
		block.Blueprint.EnemyTileTypes = mEnemyTypes;
		if (items.Length > 0)
		{
			AddItemScript giving = Scenes.Add<AddItemScript>(block.gameObject);
			giving.ClearAllItems = true;
			giving.AddItems = items;
		}
		return block;
	}

	/// <summary>
	/// A: the armoured zombie (cell 8), X: the biter (28), F: fidgeting civilians. The biter's bite
	/// of the scientist at 27 drops a civilian in its place, which traps the biter among civilians.
	/// The soldier of cell 30 is destroyed as the block loads.
	/// </summary>
	private static void ArmorBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"FSPPSC",
			"LPAPCL",
			"SCSPLS",
			"CLCCFP",
			"PCLSXF",
			"LSCFCP"
		};
		CampaignBlock block = Block(groups, "ArmorBlock", rows, "Grenade00", "Sniper00");
		Put(block, rows, "A", "ArmorZombieTile", "X", "AttackZombieTile", "F", "FidgetCivTile");
		Scenes.Add<TileDestroyScript>(block.gameObject).Indexes = new int[] { 30 };
	}

	/// <summary>
	/// M: the master (cell 14), whose victims are its thralls; T: a bitten civilian (4) who turns
	/// after three player actions; K: the stomper (33), crushing what stands at 27. The crate carried
	/// from the armour block is opened here: a note says so.
	/// </summary>
	private static void LifetimeBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"CSPLTC",
			"LPSPCL",
			"SCMSLS",
			"CLCSCP",
			"PCLSCL",
			"LSCKPC"
		};
		CampaignBlock block = Block(groups, "LifetimeBlock", rows);
		Put(block, rows, "M", "MasterZombieTile", "T", "BittenCivTile", "K", "StomperZombieTile");

		GameObject note = LevelKit.Sign(block, "SupplyNote", "Supplies found", false);
		Scenes.Add<CrateOpenCallbackScript>(block.gameObject).EnableAfter = new GameObject[] { note };
	}

	/// <summary>
	/// Q: the captain (cell 8), held by cops but for the zombie below it: won once it is captured.
	/// </summary>
	private static void CaptureBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"CSPLSC",
			"LPQPCL",
			"SCZSLS",
			"CLCSCP",
			"PCLSCL",
			"LSCCPC"
		};
		CampaignBlock block = Block(groups, "CaptureBlock", rows, "Sniper00");
		Put(block, rows, "Q", "CaptainZombieTile");
		block.Blueprint.VictoryCondition = VictoryConditionEnum.CaptureTarget;
		block.Blueprint.CaptureTileTypes.Add("CaptainZombieTile");
	}

	/// <summary>
	/// R: a runner (cell 24), which leaves the board when the camera arrives and comes back from the
	/// left for cell 24; an exploder comes from the right two to three seconds in, for cell 17. Won
	/// when neither is left and the board is clear.
	/// </summary>
	private static void OffmapBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"CSPLSC",
			"LPSPCL",
			"SCLCPS",
			"CLCSCP",
			"RCLSCL",
			"LSCCPC"
		};
		CampaignBlock block = Block(groups, "OffmapBlock", rows, "Grenade00", "Grenade00");
		Put(block, rows, "R", "RunnerZombieTile");
		block.Blueprint.VictoryCondition = VictoryConditionEnum.OffmapAndEnemyCleared;
		mRunnerLeave.SpawnPosition = block.transform.TransformPoint(new Vector3(-5f, 0f, -4.5f));

		TileEventStart leave = Scenes.Data(new TileEventStart());
		leave.GridIndex = 24;
		leave.EventName = "LeaveBoard";
		Scenes.Add<BlockTransitionScript>(block.gameObject).OnCameraCompleteTileEvents = new TileEventStart[] { leave };

		OffmapInfectorData exploda = Scenes.Data(new OffmapInfectorData());
		exploda.OffmapInfectorName = "Exploda";
		exploda.TileType = "ExplodaZombieTile";
		exploda.Index = 17;
		exploda.Offset = new Vector3(5f, 0f, -2.5f);
		exploda.MinTime = 2f;
		exploda.MaxTime = 3f;
		exploda.OverrideTime = 2f;
		block.Blueprint.OffmapInfectors.Add(exploda);
	}

	/// <summary>
	/// Won when cops stand at cells 2 and 3, whatever else is on the board; then won when a soldier
	/// stands at cell 0 and the zombie of cell 8 is gone.
	/// </summary>
	private static void PlacedBlocks(List<CameraTransitionGroup> groups)
	{
		string[] placedRows = new string[]
		{
			"CPSLSC",
			"LSCPCL",
			"SCLCPS",
			"CLCSCP",
			"PCLZCL",
			"LSCCPC"
		};
		CampaignBlock placed = Block(groups, "TilesPlacedBlock", placedRows);
		placed.Blueprint.VictoryCondition = VictoryConditionEnum.TilesPlaced;
		placed.Blueprint.VictoryIndexes.AddRange(new int[] { 2, 3 });
		placed.Blueprint.VictoryTiles.Add("CopTile");

		string[] clearedRows = new string[]
		{
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLSCL",
			"LSCCPC"
		};
		CampaignBlock cleared = Block(groups, "PlacedClearBlock", clearedRows);
		cleared.Blueprint.VictoryCondition = VictoryConditionEnum.TilesPlacedEnemyCleared;
		cleared.Blueprint.VictoryIndexes.Add(0);
		cleared.Blueprint.VictoryTiles.Add("SoldierTile");
	}

	/// <summary>
	/// Won by clearing the board only once the alarm beside it has been switched: until then the
	/// block has no victory condition of its own. Swapping cells 14 and 15 surrounds the zombies of
	/// cells 8 and 21 at once; the column falling after them puts a civilian at 9, the last side
	/// around the zombie of cell 10.
	/// </summary>
	private static void SwitchBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"CSPCCC",
			"LPZPZC",
			"SCSPCS",
			"CLSZSP",
			"PCLSCL",
			"LSCCPC"
		};
		CampaignBlock block = Block(groups, "SwitchBlock", rows);
		block.Blueprint.VictoryCondition = VictoryConditionEnum.Scripted;

		GameObject alarmObject = Scenes.Obj("AlarmSwitch", block.gameObject, new Vector3(4f, 0f, -1f));
		Scenes.Model(alarmObject, "SwitchMesh", "AlarmSwitch");
		Scenes.Box(alarmObject, new Vector3(0.9f, 1f, 0.9f));
		InvadingObjectTrigger alarm = Scenes.Add<InvadingObjectTrigger>(alarmObject);
		VictoryConditionBlockObjectChange change = Scenes.Add<VictoryConditionBlockObjectChange>(alarmObject);
		change.OriginalCondition = VictoryConditionEnum.Scripted;
		change.SwapCondition = VictoryConditionEnum.EnemyCleared;
		Scenes.Add<TouchControl>(alarmObject).BlockObject = alarm;
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, alarm);
	}

	/// <summary>
	/// V: the civilian to defend (cell 0, immune); W: zombies that infect every two player actions.
	/// The one at 12 can only reach cell 6, so two actions in, zombies hold both sides of V and the
	/// block is lost.
	/// </summary>
	private static void DefendBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"VWPSLC",
			"SCLCPS",
			"WWCPSL",
			"WLSCPC",
			"PCLSCL",
			"LSCCPC"
		};
		CampaignBlock block = Block(groups, "DefendBlock", rows);
		Put(block, rows, "V", "VIPTile", "W", "ShamblerZombieTile");
		block.Blueprint.DefeatCondition = DefeatConditionEnum.DefendTarget;
		block.Blueprint.DefendTileTypes.Add("VIPTile");
	}

	/// <summary>
	/// Items only: one grenade for two zombies, and the block is lost once no item is left.
	/// </summary>
	private static void OutOfItemsBlock(List<CameraTransitionGroup> groups)
	{
		string[] rows = new string[]
		{
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLZSL",
			"LSCCPC"
		};
		CampaignBlock block = Block(groups, "OutOfItemsBlock", rows, "Grenade00");
		block.Blueprint.CursorType = BlockCursorType.ItemOnly;
		block.Blueprint.DefeatCondition = DefeatConditionEnum.OutOfItems;
	}

	/// <summary>
	/// Gives the cells of each letter of the pairs (letter, tile type) that tile type.
	/// </summary>
	private static void Put(CampaignBlock block, string[] rows, params string[] letterTypes)
	{
		for (int i = 0; i < letterTypes.Length; i += 2)
		{
			for (int cell = 0; cell < block.Blueprint.InitialTiles.Count; cell++)
			{
				if (rows[cell / 6][cell % 6] == letterTypes[i][0])
				{
					block.Blueprint.InitialTiles[cell].TileType = letterTypes[i + 1];
				}
			}
		}
	}
	#endregion
}
