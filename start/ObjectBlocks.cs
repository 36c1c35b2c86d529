using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The blocks of Campaign_02_05 that hold the game's block objects, cinematics and props, and the
/// level's own items. TankerBlock: a touch bursts the fuel valve, which sends the tanker along the
/// bottom row (its sweep kills the zombies there) and runs the valve's timeline over the block's
/// props; the valve also turns the way to the next block into a detour. Its restart reloads the
/// level. A chest there is empty and another spawns supplies. FountainBlock: its camera move shows
/// a title, a banner and a flock and turns a windmill; off-map zombies come from both sides, a
/// touch on the hydrant sets off the fountain, the keg and the puddle, and a zombie rises after
/// two actions.
/// </summary>
public static class ObjectBlocks
{
	private static readonly string[] mSurvivors = new string[] { "CivTile", "CopTile", "ScienceTile", "SoldierTile" };

	public static void Campaign0205(List<CameraTransitionGroup> groups)
	{
		Scenes.Add<CinematicManager>(Scenes.Obj("CinematicManager", null));
		Items();
		CampaignBlock tanker = TankerBlock(groups);
		CameraTransitionGroup original = FountainBlock(groups);

		// The detour passes over the overpass; the valve's burst puts it in place of the way in.
		CameraTransitionObject tankerStop = tanker.GetComponent<CameraTransitionObject>();
		CameraTransitionObject overpass = LevelKit.Stop("Overpass", groups.Count - 1);
		overpass.transform.position += new Vector3(-LevelKit.BlockSpacing / 2f, 5f, 10f);
		CameraTransitionGroup detour = LevelKit.Group("DetourTransition", tankerStop, overpass, original.Transitions[0]);
		CameraTransitionEvent detourEvent = Scenes.Add<CameraTransitionEvent>(detour.gameObject);
		detourEvent.DuringTransitionObjects = new GameObject[] { LevelKit.Sign("DetourSign", overpass.gameObject, Vector3.zero, "Detour: road closed") };

		TransitionChange change = Scenes.Add<TransitionChange>(tanker.transform.Find("FuelValve").gameObject);
		change.OriginalGroup = original;
		change.SwapGroup = detour;
		change.ChangeOnDeath = true;
	}

	#region Tanker block
	/// <summary>
	/// Cops surround the zombie of cell 8 when cells 14 and 15 swap; the zombies of the bottom row
	/// fall to the tanker.
	/// </summary>
	private static CampaignBlock TankerBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "TankerBlock", LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLSCL",
			"ZZCSZC"));
		block.RestartRequiresLevelLoad = true;
		GameObject blockObject = block.gameObject;

		InvadingObject tanker = Tanker(block);

		GameObject valveObject = LevelKit.Prop("FuelValve", blockObject, new Vector3(4f, 0f, -2f), "Valve");
		Scenes.Box(valveObject, new Vector3(0.9f, 1f, 0.9f));
		Scenes.Anim(valveObject, Scenes.Clip("valve_burst", 0.5f));
		InvadingObjectTrigger valve = Scenes.Add<InvadingObjectTrigger>(valveObject);
		valve.Invader = tanker;
		valve.BlockObjectEventName = "Burst";
		valve.Renderer = valveObject.renderer;
		valve.SwapMaterial = Scenes.Mat("ValveBurst");
		valve.LinkedObjects = new GameObject[] { LevelKit.Sign("ValveTag", valveObject, new Vector3(0f, 1f, 0f), "Do not open") };
		BlockObjectEvent burst = Scenes.Add<BlockObjectEvent>(valveObject);
		burst.EventName = "Burst";
		burst.EventAnimations = new AnimationClip[] { Scenes.Clip("valve_burst", 0.5f) };
		Scenes.Add<TouchControl>(valveObject).BlockObject = valve;
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, valve);
		ValveTimeline(blockObject, valveObject);

		LevelKit.Chest(block, new Vector3(4f, 0f, 0f), TreasureType.Empty, string.Empty);
		SupplyChest(block);
		return block;
	}

	/// <summary>
	/// The tanker waits left of the bottom row until the valve sends it: its warning lights cycle
	/// while it waits, it drives for two seconds, reaches the row at frame 15 (its sweep then
	/// kills the zombies it meets, the survivors and cell 30 are spared) and leaves wreckage at
	/// frame 45. The roadblock goes, the siren plays and the pavement is scorched as it passes.
	/// </summary>
	private static InvadingObject Tanker(CampaignBlock block)
	{
		GameObject rig = Scenes.Obj("TankerRig", block.gameObject, new Vector3(-5f, 0f, -5.5f));
		InvadingObjectParent parent = Scenes.Add<InvadingObjectParent>(rig);
		parent.InvaderGizmoPosition = new Vector3(5f, 0f, 0f);
		parent.InvaderGizmoSize = new Vector3(6f, 1f, 1f);

		GameObject tankerObject = LevelKit.Prop("Tanker", rig, Vector3.zero, "HazardA");
		InvadingObject tanker = Scenes.Add<InvadingObject>(tankerObject);
		tanker.InvadingAnimation = Scenes.Anim(tankerObject, Scenes.Clip("tanker_drive", 2f));
		tanker.StartActivated = false;
		tanker.InvaderType = "Tanker";
		tanker.ApplyBlastForce = false;
		tanker.IgnoreTileTypes = mSurvivors;
		tanker.TileIgnoreDamageIndexes = new int[] { 30 };
		tanker.InvaderMaterialOriginal = Scenes.Mat("HazardA");
		tanker.InvaderMaterialSwap = Scenes.Mat("TankerBurning");
		tanker.StartCueName = "Explosion";
		tanker.LinkedGameObjects = new GameObject[] { LevelKit.Sign("ParkedSign", rig, new Vector3(0f, 1f, 0f), "Tanker parked") };
		RotatingMaterial lights = Scenes.Add<RotatingMaterial>(tankerObject);
		lights.MaterialList = new Material[] { Scenes.Mat("HazardA"), Scenes.Mat("HazardB") };
		lights.RotateTime = 0.5f;

		// It sweeps the bottom row from frame 15 and leaves wreckage at frame 45.
		LevelKit.Sweep(tanker, new Vector3(5f, 0f, 0f), new Vector3(6f, 1f, 0.5f), 15);
		tanker.InvaderLinkObjects[0].EnableCues = new string[] { "Explosion" };
		InvaderLinkObject wreck = Scenes.Data(new InvaderLinkObject());
		wreck.AnimationFrameNumber = 45;
		wreck.LinkedEnableObjects = new GameObject[] { LevelKit.Sign("Wreckage", block.gameObject, new Vector3(4f, 0f, -5.5f), "Wreckage") };
		wreck.LinkedEnableObjects[0].SetActiveRecursively(false);
		tanker.InvaderLinkObjects = new InvaderLinkObject[] { tanker.InvaderLinkObjects[0], wreck };

		GameObject roadblock = LevelKit.Sign("Roadblock", block.gameObject, new Vector3(-4f, 0f, -3.5f), "Roadblock");
		GameObject siren = LevelKit.Prop("Siren", block.gameObject, new Vector3(-4f, 0f, -2.5f), "Siren");
		Scenes.Anim(siren, Scenes.Clip("siren_wail", 1f, WrapMode.Loop));
		GameObject pavement = LevelKit.Prop("Pavement", block.gameObject, new Vector3(0f, -0.5f, -6.5f), "Asphalt");
		MaterialSwap scorch = Scenes.Add<MaterialSwap>(pavement);
		scorch.StartMateral = Scenes.Mat("Asphalt");
		scorch.SwapMaterial = Scenes.Mat("Scorched");
		tanker.ControlledObjects = new InvaderControlledObject[]
		{
			Controlled(roadblock, InvaderControlType.ObjectDisable, 15, null),
			Controlled(siren, InvaderControlType.AnimationPlay, 15, null),
			Controlled(pavement, InvaderControlType.Script, 45, "DoMaterialSwap")
		};

		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, tanker);
		return tanker;
	}

	private static InvaderControlledObject Controlled(GameObject go, InvaderControlType type, int frame, string script)
	{
		InvaderControlledObject controlled = Scenes.Add<InvaderControlledObject>(go);
		controlled.ControlType = type;
		controlled.ControlFrame = frame;
		controlled.ScriptName = script ?? string.Empty;
		return controlled;
	}

	/// <summary>
	/// The valve's timeline, one step of each kind: the burst's cue, sparks shown then hidden, the
	/// floodlight's sweep played then stopped, the gate's clip set back to its start, the
	/// billboard's flipbook and the signpost's mesh swap called, and the pavement's material
	/// reset once the tanker has scorched it.
	/// </summary>
	private static void ValveTimeline(GameObject blockObject, GameObject valveObject)
	{
		string timeline = valveObject.name;

		GameObject sparks = LevelKit.Sign("Sparks", valveObject, new Vector3(0f, 0.5f, 0f), "Sparks");
		CinematicControl sparksControl = LevelKit.Cinematic(sparks, timeline, 0.2f, CinematicControlType.ObjectEnable, string.Empty);
		LevelKit.Cinematic(sparks, timeline, 2.5f, CinematicControlType.ObjectDisable, string.Empty);
		sparksControl.PreCinematicEnabled = false;
		sparks.SetActiveRecursively(false);

		GameObject floodlight = LevelKit.Prop("Floodlight", blockObject, new Vector3(4f, 0f, -3f), "Floodlight");
		Scenes.Anim(floodlight, Scenes.Clip("floodlight_sweep", 1f, WrapMode.Loop));
		CinematicControl floodControl = LevelKit.Cinematic(floodlight, timeline, 0.2f, CinematicControlType.AnimationPlay, string.Empty);
		LevelKit.Cinematic(floodlight, timeline, 2.5f, CinematicControlType.AnimationStop, string.Empty);
		floodControl.PreCinematicAnimationEnabled = false;

		GameObject gate = LevelKit.Prop("Gate", blockObject, new Vector3(-4f, 0f, 0f), "Gate");
		Scenes.Anim(gate, Scenes.Clip("gate_idle", 1f, WrapMode.Loop), Scenes.Clip("gate_open", 1f, WrapMode.ClampForever));
		CinematicControl gateControl = LevelKit.Cinematic(gate, timeline, 1f, CinematicControlType.AnimationReset, "gate_open");

		GameObject billboard = LevelKit.Prop("Billboard", blockObject, new Vector3(0f, 0f, 2f), "Billboard0");
		TextureFlipbook flipbook = Scenes.Add<TextureFlipbook>(billboard);
		flipbook.FlipbookRenderer = billboard.renderer;
		flipbook.FlipbookMaterials = new Material[] { Scenes.Mat("Billboard0"), Scenes.Mat("Billboard1"), Scenes.Mat("Billboard2") };
		flipbook.FlipTime = 0.5f;
		flipbook.enabled = false;
		CinematicControl billboardControl = LevelKit.Cinematic(billboard, timeline, 0.5f, CinematicControlType.ScriptCall, "StartFlipBook");

		GameObject signpost = LevelKit.Prop("Signpost", blockObject, new Vector3(-4f, 0f, 1f), "Signpost");
		MeshSwap bent = Scenes.Add<MeshSwap>(signpost);
		bent.StartMesh = signpost.GetComponent<MeshFilter>().mesh;
		bent.SwapMesh = new Mesh();
		bent.SwapMesh.name = "SignpostBentMesh";
		CinematicControl signpostControl = LevelKit.Cinematic(signpost, timeline, 1f, CinematicControlType.ScriptCall, "DoMesh");

		CinematicControl valveCue = LevelKit.Cinematic(valveObject, timeline, 0f, CinematicControlType.PlaySoundCue, "Explosion");
		CinematicControl pavementReset = LevelKit.Cinematic(blockObject.transform.Find("Pavement").gameObject, timeline, 3f, CinematicControlType.MaterialReset, string.Empty);

		LevelKit.Timeline(valveObject, valveCue, sparksControl, floodControl, gateControl, billboardControl, signpostControl, pavementReset);
	}

	/// <summary>
	/// A chest whose opening spawns a supply pile beside it, from the block object pool.
	/// </summary>
	private static void SupplyChest(CampaignBlock block)
	{
		GameObject supplies = EngineHost.CreatePrefab("Supplies");
		Scenes.Model(supplies, "SuppliesMesh", "Supplies");
		Scenes.Add<TextMesh>(supplies).text = "Supplies";
		Scenes.Add<BlockObject>(supplies).NumBuildAtLoad = 1;
		LevelKit.PoolBlockObject(supplies);

		LevelKit.Chest(block, new Vector3(-4f, 0f, -1f), TreasureType.SpawnBlockObject, "Supplies");
		PlacedTreasureBlockObject chest = (PlacedTreasureBlockObject)block.ManualAddBlockObjects[block.ManualAddBlockObjects.Length - 1];
		BlockObjectSpawnEvent spawn = Scenes.Add<BlockObjectSpawnEvent>(Scenes.Obj("SpawnPoint", chest.gameObject, new Vector3(0f, 0f, 1.2f)));
		spawn.EventName = "Spawn";
		chest.Rewards[0].BlockEventName = spawn.EventName;
	}
	#endregion

	#region Fountain block
	/// <summary>
	/// Zombies stand in cells 12 and 18 by the fountain, which washes them back into civilians;
	/// cops surround the zombie of cell 8 when cells 14 and 15 swap. Off-map zombies wait by the
	/// fountain (for cell 12) and by the keg (for cell 17).
	/// </summary>
	private static CameraTransitionGroup FountainBlock(List<CameraTransitionGroup> groups)
	{
		CampaignBlock block = LevelKit.NextBlock(groups, "FountainBlock", LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"ZCSPLS",
			"ZLCSCP",
			"PCLSCL",
			"LSCCPC"));
		GameObject blockObject = block.gameObject;
		block.Blueprint.OffmapInfectors.Add(LevelKit.OffmapZombie(12, new Vector3(-5f, 0f, -3f)));
		block.Blueprint.OffmapInfectors.Add(LevelKit.OffmapZombie(17, new Vector3(5f, 0f, -1f)));
		GridActionData rise = Scenes.Data(new GridActionData());
		rise.GridActionObject = LevelKit.GridAction("ZombieRises", "ZombieTile").name;
		rise.StartMoves = 2;
		block.GridActions = new GridActionData[] { rise };

		GameObject fountainObject = LevelKit.Prop("Fountain", blockObject, new Vector3(-4.5f, 0f, -3f), "Stone");
		Scenes.Add<CapsuleCollider>(fountainObject);
		FountainKillScript fountain = Scenes.Add<FountainKillScript>(fountainObject);
		fountain.KillIndexes = new int[] { 12, 18 };
		fountain.FountainDamageAmount = 100f;
		fountain.FountainDamageType = "Fountain";
		fountain.FountainReplaceType = "CivTile";
		// The fountain's own timeline shows the spray for two seconds.
		GameObject spray = LevelKit.Sign("Spray", fountainObject, new Vector3(0f, 1f, 0f), "Splash!");
		CinematicControl sprayControl = LevelKit.Cinematic(spray, fountainObject.name, 0f, CinematicControlType.ObjectEnable, string.Empty);
		LevelKit.Cinematic(spray, fountainObject.name, 2f, CinematicControlType.ObjectDisable, string.Empty);
		sprayControl.PreCinematicEnabled = false;
		spray.SetActiveRecursively(false);
		LevelKit.Timeline(fountainObject, sprayControl);
		fountain.Timeline = fountainObject;
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, fountain);

		GameObject puddle = LevelKit.Prop("Puddle", blockObject, new Vector3(-4.5f, -0.5f, -1.5f), "Water");
		LightningWaterThing water = Scenes.Add<LightningWaterThing>(puddle);
		water.OriginalMaterial = Scenes.Mat("Water");
		water.SwapMaterial = Scenes.Mat("WaterLit");
		water.Duration = 2f;

		GameObject kegObject = LevelKit.Prop("Keg", blockObject, new Vector3(5f, 0f, -1f), "Keg");
		Scenes.Box(kegObject, new Vector3(1.5f, 2f, 1.5f));
		KegDamageRagius keg = Scenes.Add<KegDamageRagius>(kegObject);
		keg.CampaignBlock = block;
		keg.DamageAmount = 100f;
		keg.DamageType = "Keg";

		// The hydrant's timeline sets off the fountain and the puddle, then the keg.
		GameObject hydrantObject = LevelKit.Prop("Hydrant", blockObject, new Vector3(4f, 0f, -4f), "Hydrant");
		Scenes.Box(hydrantObject, new Vector3(0.9f, 1f, 0.9f));
		InvadingObjectTrigger hydrant = Scenes.Add<InvadingObjectTrigger>(hydrantObject);
		Scenes.Add<TouchControl>(hydrantObject).BlockObject = hydrant;
		block.ManualAddBlockObjects = LevelKit.Append(block.ManualAddBlockObjects, hydrant);
		LevelKit.Timeline(hydrantObject,
			LevelKit.Cinematic(fountainObject, hydrantObject.name, 0f, CinematicControlType.ScriptCall, "TriggerFountain"),
			LevelKit.Cinematic(puddle, hydrantObject.name, 0f, CinematicControlType.ScriptCall, "StartWaterFlickerOFDOOM"),
			LevelKit.Cinematic(kegObject, hydrantObject.name, 0.5f, CinematicControlType.ScriptCall, "DoKegDamage"));

		Scenes.Add<PerformanceEnable>(LevelKit.Sign("FountainLights", blockObject, new Vector3(-4.5f, 1f, -4.5f), "Lights")).EnableLevel = PerformanceLevel.Default;
		Scenes.Add<PerformanceEnable>(LevelKit.Sign("FountainLightsLow", blockObject, new Vector3(-4.5f, 1f, -4.5f), "Lights (low)")).EnableLevel = PerformanceLevel.LowQuality;

		CameraTransitionObject stop = block.GetComponent<CameraTransitionObject>();
		stop.CameraMoveToTime = 3f;
		WayIn(blockObject);
		return groups[groups.Count - 1];
	}

	/// <summary>
	/// What the camera move to the fountain shows: the closed sign goes at once and the scaffold
	/// after 1.5 seconds; the title card shows for the move and slams in at 0.2 seconds; the banner
	/// comes at 0.5 seconds and goes by itself a second later; the pigeons fly from 0.5 to 2.5
	/// seconds; the windmill turns once the camera is there.
	/// </summary>
	private static void WayIn(GameObject blockObject)
	{
		CameraTransitionEvent wayIn = Scenes.Add<CameraTransitionEvent>(blockObject);
		wayIn.DisableObjects = new GameObject[] { LevelKit.Sign("ClosedSign", blockObject, new Vector3(0f, 1f, 1f), "Square closed") };

		TransitionDisableDelayObject scaffold = Scenes.Data(new TransitionDisableDelayObject());
		scaffold.DisableObject = LevelKit.Sign("Scaffold", blockObject, new Vector3(4f, 0f, -5.5f), "Scaffold");
		scaffold.DisableDelay = 1.5f;
		wayIn.DisableDelayObjects = new TransitionDisableDelayObject[] { scaffold };

		GameObject title = LevelKit.Sign("TitleCard", blockObject, new Vector3(0f, 2f, -3f), "The Town Square");
		AnimationClip slam = Scenes.Clip("title_slam", 1f);
		Scenes.Anim(title, slam);
		Scenes.Add<AudioSource>(title);
		TextSlideEvent slide = Scenes.Add<TextSlideEvent>(title);
		slide.AnimClip = slam;
		slide.StartClip = Scenes.Sound("TitleWhoosh", 0.5f);
		slide.SlamClip = Scenes.Sound("TitleSlam", 0.5f);
		slide.SlamFrameNumber = 20f;
		wayIn.DuringTransitionObjects = new GameObject[] { title };
		TransitionAnimationDelayObject titleSlam = Scenes.Data(new TransitionAnimationDelayObject());
		titleSlam.AnimationToEnable = title.animation;
		titleSlam.ClipToPlay = slam;
		titleSlam.EnableDelay = 0.2f;
		wayIn.DuringTransitionAnimationEnable = new TransitionAnimationDelayObject[] { titleSlam };

		TransitionDelayObject banner = Scenes.Data(new TransitionDelayObject());
		banner.EnableObject = LevelKit.Sign("Banner", blockObject, new Vector3(0f, 2f, -1f), "Fountain ahead");
		banner.EnableDelay = 0.5f;
		Scenes.Add<AutoDisable>(banner.EnableObject).Duration = 1f;
		wayIn.DuringTransitionDelayObjects = new TransitionDelayObject[] { banner };

		GameObject pigeons = LevelKit.Sign("Pigeons", blockObject, new Vector3(-4f, 2f, -1f), "Pigeons");
		Scenes.Anim(pigeons, Scenes.Clip("pigeons_fly", 1f, WrapMode.Loop));
		CameraTransitionControl flock = Scenes.Add<CameraTransitionControl>(pigeons);
		flock.ControlData = new TransitionControlData[]
		{
			Step(0.5f, TransitionControlType.ObjectEnable), Step(0.5f, TransitionControlType.AnimationPlay),
			Step(2f, TransitionControlType.AnimationStop), Step(2.5f, TransitionControlType.ObjectDisable)
		};
		wayIn.DuringTransitionControls = new CameraTransitionControl[] { flock };
		pigeons.SetActiveRecursively(false);

		GameObject windmill = LevelKit.Prop("Windmill", blockObject, new Vector3(4f, 0f, 0f), "Windmill");
		RotateObject turn = Scenes.Add<RotateObject>(windmill);
		turn.RotationAxis = Vector3.up;
		turn.RotationSpeed = 90f;
		wayIn.EnableAfterTransitionObjects = new GameObject[] { windmill };
	}

	private static TransitionControlData Step(float delay, TransitionControlType type)
	{
		TransitionControlData step = Scenes.Data(new TransitionControlData());
		step.ControlDelay = delay;
		step.ControlType = type;
		return step;
	}
	#endregion

	#region Items
	/// <summary>
	/// The level's own items and what they use: the supply drop (its plane heard through the
	/// scene's item audio source, its crate one of two at random, a touch offset on a boss's body
	/// aiming it there) and the flare, whose model tells it when the flash comes.
	/// </summary>
	private static void Items()
	{
		GameObject itemAudio = Scenes.Obj("ItemAudioSource", null);
		Scenes.Add<AudioSource>(itemAudio);
		Scenes.Add<ItemAudioSource>(itemAudio);

		LevelKit.PoolOffsetCursor("SingleOffset");
		DropItem drop = LevelKit.PoolItem<DropItem>("SupplyDrop00", "Supply Drop", "SingleOffset");
		drop.DropOffset = new Vector3(0f, 5f, 0f);
		drop.Duration = 0.5f;
		drop.StartScale = Vector3.one;
		drop.EndScale = Vector3.one;
		drop.AudioClip = Scenes.Sound("PlaneDrone", 1f);
		ItemDamageElement crush = Scenes.Add<ItemDamageElement>(drop.gameObject);
		crush.DamageAmount = 100f;
		crush.DamageType = "Crate";
		RandomMeshElement crates = Scenes.Add<RandomMeshElement>(drop.gameObject);
		crates.CloneObjects = new RandomSpawnMesh[] { Crate(drop, "AmmoCrate", 1f), Crate(drop, "FoodCrate", 3f) };

		AnimationItem flare = LevelKit.PoolItem<AnimationItem>("Flare00", "Flare", "Cross");
		GameObject model = Scenes.Obj("FlareModel", flare.gameObject);
		flare.Clip = Scenes.Clip("flare_burst", 2f);
		flare.Animation = Scenes.Anim(model, flare.Clip);
		flare.ItemFrame = 15;
		Scenes.Add<AnimationItemCallback>(model).Item = flare;
		ItemStunElement stun = Scenes.Add<ItemStunElement>(flare.gameObject);
		stun.StunType = "Stun";
		stun.StunMoves = 2;
		ItemDamageElement burn = Scenes.Add<ItemDamageElement>(flare.gameObject);
		burn.DamageAmount = 50f;
		burn.DamageType = "Flare";
	}

	/// <summary>
	/// A crate the supply drop may bring down, a block object that stays where it lands.
	/// </summary>
	private static RandomSpawnMesh Crate(DropItem drop, string name, float weight)
	{
		GameObject crate = LevelKit.Sign(name, drop.gameObject, Vector3.zero, name);
		RandomSpawnMesh spawn = Scenes.Data(new RandomSpawnMesh());
		spawn.SpawnObject = Scenes.Add<BlockObject>(crate);
		spawn.SpawnOffset = new Vector3(0f, -0.5f, 0f);
		spawn.SpawnCue = "NewItem";
		spawn.SpawnWeighting = weight;
		return spawn;
	}
	#endregion
}
