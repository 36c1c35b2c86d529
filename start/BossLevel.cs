using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Campaign_02_05, the boss level. The first block holds the gorilla boss, 2x2 cells, from the
/// start: surrounds hurt it, it ground-pounds at 800 and 400 health and infects a survivor of its
/// ring every ten player actions; when it falls, the block script sends the block's invader and
/// clears its cells. The second block spawns the T-Rex half a second into its camera move (its
/// transition's timeline calls the Campaign_02_05 script): it infects every three or four
/// actions, slams pillars down at 300 health and dies through its death-invader event. The third
/// holds the wizard gorilla and two wizard zombies under their shields; the gorilla dies there.
/// </summary>
public static class BossLevel
{
	/// <summary>
	/// The cells of a 2x2 boss beside its anchor, the bottom-left cell (where the gorilla's
	/// direction choice expects it), and the ring around them it attacks.
	/// </summary>
	private static readonly int[] mBodyOffsets = new int[] { 0, -1, 1, -1, 1, 0 };
	private static readonly int[] mRingOffsets = new int[] { -1, -2, 0, -2, 1, -2, 2, -2, -1, -1, 2, -1, -1, 0, 2, 0, -1, 1, 0, 1, 1, 1, 2, 1 };

	public static void Build()
	{
		List<GameObject> tiles = LevelKit.BasicTiles();
		GameObject body = LevelKit.TileBase("InvisibleZombieTileInvulnerable", true, true);
		Tile bodyTile = body.GetComponent<Tile>();
		bodyTile.Blueprint.PlayerCanMove = false;
		bodyTile.Blueprint.CanBeDamaged = false;
		bodyTile.Blueprint.Points = 0;
		bodyTile.Blueprint.TileStartsLocked = true;
		tiles.Add(body);
		tiles.Add(GorillaTile());
		tiles.Add(TRexTile());
		tiles.Add(WizardGorillaTile());
		tiles.Add(WizardZombieTile());
		LevelKit.Common(tiles);
		LevelKit.PoolParticle("WizardShield", 3);
		LevelKit.PoolParticle("WizardGlow", 1);

		// B the gorilla and I its body cells; the T-Rex takes cells 14, 15, 20 and 21 when it comes.
		CampaignBlock gorillaBlock = LevelKit.Block("GorillaBlock", 0, LevelKit.Blueprint(
			"CSPLSC",
			"LPIICL",
			"SCBILS",
			"CLCSZP",
			"PCLSCL",
			"LSCPSC"));
		C0205B04_Script gorillaScript = Scenes.Add<C0205B04_Script>(gorillaBlock.gameObject);
		gorillaScript.BossSpawnIndex = 14;
		gorillaScript.BossWildcardIndexes = new int[] { 8, 9, 15 };
		gorillaScript.Invader = Invader(gorillaBlock, "GorillaExit", "gorilla_exit");
		AddItemScript starting = Scenes.Add<AddItemScript>(gorillaBlock.gameObject);
		starting.AddItems = new string[] { "Grenade00", "Sniper00", "Lightning00", "AirStrike00" };

		CampaignBlock trexBlock = LevelKit.Block("TRexBlock", 1, LevelKit.Blueprint(
			"CSPLSC",
			"LPCSCL",
			"SCLCPS",
			"CZPSLP",
			"PCLSCL",
			"LSCPSZ"));
		Campaign_02_05_Scripts trexScript = Scenes.Add<Campaign_02_05_Scripts>(trexBlock.gameObject);
		trexScript.BossSpawnTileType = "TRexTile01";
		trexScript.BossSpawnIndex = 20;
		trexScript.BossWildcardTileType = "InvisibleZombieTileInvulnerable";
		trexScript.BossWildcardIndexes = new int[] { 14, 15, 21 };
		trexScript.Invader = Invader(trexBlock, "TRexExit", "trex_exit");
		trexScript.ExitAnimClip = Scenes.Clip("trex_exit", 2f);

		CameraTransitionObject gorillaStop = gorillaBlock.GetComponent<CameraTransitionObject>();
		CameraTransitionObject trexStop = trexBlock.GetComponent<CameraTransitionObject>();
		CameraTransitionGroup trexGroup = LevelKit.Group("BossTransition02", gorillaStop, trexStop);
		CinematicControl spawn = Scenes.Add<CinematicControl>(trexBlock.gameObject);
		CinematicControlData spawnCall = Scenes.Data(new CinematicControlData());
		spawnCall.TimelineName = trexGroup.name;
		spawnCall.ControlDelay = 0.5f;
		spawnCall.ControlType = CinematicControlType.ScriptCall;
		spawnCall.DataString = "SpawnBoss";
		spawn.ControlData = new CinematicControlData[] { spawnCall };
		Scenes.Add<CinematicTimelineObject>(trexGroup.gameObject).Controls = new CinematicControl[] { spawn };

		List<CameraTransitionGroup> groups = new List<CameraTransitionGroup>();
		groups.Add(LevelKit.Group("BossTransition01", null, gorillaStop));
		groups.Add(trexGroup);
		WizardBlock(groups);
		ObjectBlocks.Campaign0205(groups);
		LevelKit.Grid(GameModeType.Campaign, LevelCompleteMenuType.ActComplete, "TownHallSurvival", "completeCampaign", groups.ToArray());
	}

	/// <summary>
	/// The invader a block script sends when its boss falls: it waits, inactive, until then.
	/// </summary>
	public static InvadingObject Invader(CampaignBlock block, string name, string clipName)
	{
		GameObject invaderObject = Scenes.Obj(name, block.gameObject, new Vector3(-4f, 0f, -3f));
		Scenes.Model(invaderObject, name + "Mesh", name);
		InvadingObject invader = Scenes.Add<InvadingObject>(invaderObject);
		invader.InvadingAnimation = Scenes.Anim(invaderObject, Scenes.Clip(clipName, 2f));
		invader.StartActivated = false;
		invader.InvaderType = "Invader";
		invader.ApplyBlastForce = false;
		// Half a second in, it crashes through cells 6, 7, 12 and 13 on its way out.
		LevelKit.Sweep(invader, new Vector3(2f, 0f, 1f), new Vector3(2f, 1f, 2f), 15);
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, invader);
		return invader;
	}

	/// <summary>
	/// A 2x2 boss: a zombie tile that surrounds hurt, that can't be moved nor drop and that only
	/// its own events kill, with its infection events toward each side.
	/// </summary>
	private static GameObject BossTile<T>(string type, string look, float health) where T : InfectOtherEvent
	{
		GameObject tileObject = LevelKit.ZombieBase(type);
		Tile tile = tileObject.GetComponent<Tile>();
		tile.Blueprint.NumBuildAtLoad = 1;
		tile.Blueprint.StartingHealth = health;
		tile.Blueprint.MaximumHealth = health;
		tile.Blueprint.Points = 1000;
		tile.Blueprint.DamageWhenSurrounded = true;
		tile.Blueprint.TileStartsLocked = true;
		tile.AllowAutoKill = false;
		tile.IdleAnimationClips = new AnimationClip[] { Scenes.Clip(look + "_idle", 2f, WrapMode.Loop) };
		tileObject.animation.AddClip(tile.IdleAnimationClips[0], tile.IdleAnimationClips[0].name);
		LevelKit.Infection(tileObject, -1f, -1f);
		LevelKit.Event<DamageEvent>(tileObject, "Hit", Scenes.Clip(look + "_hit", 0.5f));
		LevelKit.Cornered(tileObject, look);

		string[] names = new string[] { "InfectNorth", "InfectSouth", "InfectWest", "InfectEast" };
		InfectDirection[] sides = new InfectDirection[] { InfectDirection.Up, InfectDirection.Down, InfectDirection.Left, InfectDirection.Right };
		for (int i = 0; i < names.Length; i++)
		{
			LevelKit.Event<T>(tileObject, names[i], Scenes.Clip(look + "_attack", 0.8f)).InfectDirection = sides[i];
		}
		return tileObject;
	}

	private static GridIndexOffset[] Offsets(int[] pairs)
	{
		List<GridIndexOffset> offsets = new List<GridIndexOffset>();
		for (int i = 0; i < pairs.Length; i += 2)
		{
			GridIndexOffset offset = new GridIndexOffset();
			offset.XOffset = pairs[i];
			offset.YOffset = pairs[i + 1];
			offsets.Add(offset);
		}
		return offsets.ToArray();
	}

	private static GameObject GorillaTile()
	{
		GameObject tileObject = BossTile<BossZombieTile01_InfectOtherEvent>("BossZombieTile01", "gorilla", 1000f);
		LevelKit.Death(tileObject, "gorilla");
		GorillaGroundPoundEvent pound = LevelKit.Event<GorillaGroundPoundEvent>(tileObject, "GroundPound", Scenes.Clip("gorilla_ground_pound", 1f));
		pound.EventDamageTime = 0.5f;

		BossZombieTile01 boss = Scenes.Add<BossZombieTile01>(tileObject);
		boss.BossTileOffsets = Offsets(mBodyOffsets);
		boss.AttackTileOffsets = Offsets(mRingOffsets);
		boss.DefaultIdle = Scenes.Clip("gorilla_idle", 2f, WrapMode.Loop);
		boss.DamageStageOneIdle = Scenes.Clip("gorilla_idle_hurt", 2f, WrapMode.Loop);
		boss.DamageStageTwoIdle = Scenes.Clip("gorilla_idle_hurt_more", 2f, WrapMode.Loop);
		boss.InfectNorthEventName = "InfectNorth";
		boss.InfectSouthEventName = "InfectSouth";
		boss.InfectWestEventName = "InfectWest";
		boss.InfectEastEventName = "InfectEast";
		boss.GroundPoundEvents = new GorillaGroundPoundEventData[] { Pound(800f, boss.DamageStageOneIdle), Pound(400f, boss.DamageStageTwoIdle) };
		return tileObject;
	}

	private static GorillaGroundPoundEventData Pound(float healthLevel, AnimationClip idle)
	{
		GorillaGroundPoundEventData data = Scenes.Data(new GorillaGroundPoundEventData());
		data.AttackName = "GroundPound";
		data.HealthLevel = healthLevel;
		data.NewIdleAnimation = idle;
		data.ReplacePercent = 0.1f;
		data.GroundPoundDamageType = "Zombie";
		data.GroundPoundReplaceType = "ZombieTile";
		return data;
	}

	private static GameObject TRexTile()
	{
		GameObject tileObject = BossTile<TRex_InfectOtherEvent>("TRexTile01", "trex", 600f);
		LevelKit.Event<TRex_PillarSlamEvent>(tileObject, "PillarSlam", Scenes.Clip("trex_pillar_slam", 1f));
		TRex_Death_Invader death = LevelKit.Event<TRex_Death_Invader>(tileObject, "DeathInvader", Scenes.Clip("trex_death", 1.5f));

		TileInvaderAttach stomp = Scenes.Add<TileInvaderAttach>(tileObject);
		stomp.IgnoreTileTypes = new string[] { "TRexTile01", "InvisibleZombieTileInvulnerable", "InvisibleWildcard" };
		stomp.DamageType = "TRexStomp";
		stomp.ApplyBlastForce = false;

		TRexZombieTile trex = Scenes.Add<TRexZombieTile>(tileObject);
		trex.BossTileOffsets = Offsets(mBodyOffsets);
		trex.AttackTileOffsets = Offsets(mRingOffsets);
		trex.InfectNorthEventName = "InfectNorth";
		trex.InfectSouthEventName = "InfectSouth";
		trex.InfectWestEventName = "InfectWest";
		trex.InfectEastEventName = "InfectEast";
		trex.InvasionMinMoves = 3;
		trex.InvasionMaxMoves = 4;
		TRexEventData slam = Scenes.Data(new TRexEventData());
		slam.EventName = "PillarSlam";
		slam.HealthLevel = 300f;
		trex.Events = new TRexEventData[] { slam };

		TRex_IdleBreathing breathing = Scenes.Add<TRex_IdleBreathing>(tileObject);
		breathing.BreathingCues = new string[] { "TRexBreath" };
		breathing.BreathingDelay = 2f;
		return tileObject;
	}

	/// <summary>
	/// The wizard gorilla's block: its anchor in cell 14 with its body in cells 8, 9 and 15, wizard
	/// zombies in cells 22 and 27. The block's items are enough to bring the gorilla down.
	/// </summary>
	private static void WizardBlock(List<CameraTransitionGroup> groups)
	{
		BlockBlueprint blueprint = LevelKit.Blueprint(
			"CSPLSC",
			"LPIICL",
			"SC.ILS",
			"CLCS.P",
			"PCL.CL",
			"LSCPSC");
		LevelKit.Cells(blueprint, "GorillaZombieTile02", 14);
		LevelKit.Cells(blueprint, "WizardZombieTile", 22, 27);
		CampaignBlock block = LevelKit.NextBlock(groups, "WizardBlock", blueprint);
		Scenes.Add<AddItemScript>(block.gameObject).AddItems = new string[] { "Sniper00", "SupplyDrop00", "Flare00" };
	}

	/// <summary>
	/// A shield against the damage types, halving them, whose effect is the named particle: the
	/// armour picked each time the tile is used, its particle left to the tile's wizard script.
	/// </summary>
	private static void Shield(GameObject tileObject, string particle, params string[] damageTypes)
	{
		Scenes.Add<TileArmor>(tileObject);
		ArmorData half = Scenes.Data(new ArmorData());
		half.DamageTypes = damageTypes;
		half.DamageMult = 0.5f;
		ArmorParticleData shield = Scenes.Data(new ArmorParticleData());
		shield.ArmorData = new ArmorData[] { half };
		shield.ParticleName = particle;
		TileArmorDamageRandomizer armor = Scenes.Add<TileArmorDamageRandomizer>(tileObject);
		armor.ParticleManaged = true;
		armor.ArmorParticleDataSet = new ArmorParticleData[] { shield };
	}

	private static WizardDamageTime DropTime(float seconds, params string[] damageTypes)
	{
		WizardDamageTime drop = Scenes.Data(new WizardDamageTime());
		drop.DamageTypes = damageTypes;
		drop.DropShieldTime = seconds;
		return drop;
	}

	/// <summary>
	/// The wizard gorilla, of a type the items know as a 2x2 boss (GlobalData.GorillaZombieTiles,
	/// so that a hit on its body reaches it): 300 health, and it dies (its death clip plays and its
	/// body cells go with it). Surrounds and lightning do it half harm through its shield, which it
	/// casts two to four seconds after it comes and after each use, and which a grenade's hit
	/// drops for a second.
	/// </summary>
	private static GameObject WizardGorillaTile()
	{
		GameObject tileObject = BossTile<BossZombieTile01_InfectOtherEvent>("GorillaZombieTile02", "wizard_gorilla", 300f);
		LevelKit.Death(tileObject, "wizard_gorilla");
		BossZombieTile01 boss = Scenes.Add<BossZombieTile01>(tileObject);
		boss.BossTileOffsets = Offsets(mBodyOffsets);
		boss.AttackTileOffsets = Offsets(mRingOffsets);
		boss.DefaultIdle = tileObject.GetComponent<Tile>().IdleAnimationClips[0];
		boss.InfectNorthEventName = "InfectNorth";
		boss.InfectSouthEventName = "InfectSouth";
		boss.InfectWestEventName = "InfectWest";
		boss.InfectEastEventName = "InfectEast";
		boss.PreventDeath = false;

		Shield(tileObject, "WizardShield", "SurvivorSurround", "Lightning");
		GorillaWizardComponent wizard = Scenes.Add<GorillaWizardComponent>(tileObject);
		wizard.ParticleDropTimes = new WizardDamageTime[] { DropTime(1f, "Grenade") };
		wizard.ShildCastCue = "Thunder";
		wizard.ShieldCastClip = Scenes.Clip("wizard_gorilla_cast", 1f);
		wizard.ShieldCastMin = 2f;
		wizard.ShieldCastMax = 4f;

		// Its body cells take a touch for it: an item aimed there stands on the cell touched.
		for (int i = 0; i < mBodyOffsets.Length; i += 2)
		{
			GameObject part = Scenes.Obj("BodyPart" + i / 2, tileObject, new Vector3(mBodyOffsets[i], 0.6f, -mBodyOffsets[i + 1]));
			Scenes.Box(part, new Vector3(0.9f, 0.2f, 0.9f));
			TouchControl touch = Scenes.Add<TouchControl>(part);
			touch.Tile = tileObject.GetComponent<Tile>();
			touch.ItemUseOffset = true;
			TouchControlOffset offset = Scenes.Add<TouchControlOffset>(part);
			offset.XOffset = mBodyOffsets[i];
			offset.YOffset = mBodyOffsets[i + 1];
		}
		return tileObject;
	}

	/// <summary>
	/// A wizard zombie: a zombie of 100 health that infects as the others do, under a shield
	/// against surrounds that it casts two to four seconds after it comes; a lightning strike on
	/// it drops the shield half a second later. The pointer on it lights the tip of its staff.
	/// </summary>
	private static GameObject WizardZombieTile()
	{
		GameObject tileObject = LevelKit.ZombieBase("WizardZombieTile");
		LevelKit.Death(tileObject, "wizard");
		tileObject.GetComponent<Tile>().Blueprint.DamageWhenSurrounded = true;
		LevelKit.Infection(tileObject, 4f, 6f);
		LevelKit.Event<InfectOtherEvent>(tileObject, "Attack", Scenes.Clip("wizard_attack", 0.5f)).InfectDirection = InfectDirection.All;
		LevelKit.Event<DamageEvent>(tileObject, "Hit", Scenes.Clip("wizard_hit", 0.3f));
		LevelKit.Cornered(tileObject, "wizard");

		Shield(tileObject, "WizardShield", "SurvivorSurround");
		WizardZombieTile wizard = Scenes.Add<WizardZombieTile>(tileObject);
		wizard.ParticleDropTimes = new WizardDamageTime[] { DropTime(0.5f, "Lightning") };
		wizard.NoShieldIdles = tileObject.GetComponent<Tile>().IdleAnimationClips;
		wizard.ShieldIdles = new AnimationClip[] { Scenes.Clip("wizard_idle_shielded", 2f, WrapMode.Loop) };
		tileObject.animation.AddClip(wizard.ShieldIdles[0], wizard.ShieldIdles[0].name);
		wizard.ShieldCastCue = "Thunder";
		wizard.ShieldCastClip = Scenes.Clip("wizard_cast", 1f);
		tileObject.animation.AddClip(wizard.ShieldCastClip, wizard.ShieldCastClip.name);
		wizard.ShieldCastMin = 2f;
		wizard.ShieldCastMax = 4f;

		GameObject staff = Scenes.Obj("Staff", Scenes.Obj("WizardModel", tileObject));
		SkeletonAttachData tip = Scenes.Add<SkeletonAttachData>(tileObject);
		tip.OffsetBoneName = staff.name;
		tip.OffsetData = new Vector3(0f, 0.5f, 0f);
		TouchControl touch = tileObject.GetComponent<TouchControl>();
		touch.ParticleEffect = "WizardGlow";
		touch.MeshTransform = staff.transform.parent;
		touch.AttachData = tip;
		return tileObject;
	}
}
