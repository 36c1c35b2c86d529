using UnityEngine;

/// <summary>
/// TownHallSurvival: the survival mode. Its two camera stops get a skirmish block each, picked at
/// random among those the stop allows (here one each); after the first block the second stop's score panel shows how it went. Winning both
/// opens the survival victory menu; a loss opens the survival failure menu and its score.
/// </summary>
public static class SurvivalLevel
{
	public static void Build()
	{
		LevelKit.Common(LevelKit.BasicTiles());

		CampaignBlock north = Skirmish("Skirmish01", LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLZSL",
			"LSCCPC"), "Grenade00", "Sniper00");
		CampaignBlock south = Skirmish("Skirmish02", LevelKit.Blueprint(
			"SCLPCS",
			"PZSCLP",
			"CSLPSC",
			"LPCZCL",
			"SLPCSC",
			"CCSLPS"), "Lightning00", "Cure00");

		CameraTransitionObject firstStop = LevelKit.Stop("SurvivalStop01", 0);
		CameraTransitionObject secondStop = LevelKit.Stop("SurvivalStop02", 1);
		// No level total here: the block end stats of survival are not totalled.
		LevelKit.ScorePanel(secondStop.gameObject, false);

		GridManager grid = LevelKit.Grid(GameModeType.SurvivorBase, LevelCompleteMenuType.SurvivalComplete, string.Empty, "surviveTownHall", new CameraTransitionGroup[]
		{
			LevelKit.Group("SurvivalTransition01", null, firstStop),
			LevelKit.Group("SurvivalTransition02", firstStop, secondStop)
		});
		grid.SkirmishBlocks = new SkirmishBlockData[] { SkirmishData(north), SkirmishData(south) };
		grid.NumSkirmishBlocks = 2;
		// Each skirmish block is laid out for one of the camera stops.
		Restrict(north, grid.BlockTransitions[0]);
		Restrict(south, grid.BlockTransitions[1]);
	}

	private static void Restrict(CampaignBlock block, CameraTransitionGroup validLocation)
	{
		Scenes.Add<SurvivalBlockRestrictions>(block.gameObject).ValidCameraLocations = new CameraTransitionGroup[] { validLocation };
	}

	/// <summary>
	/// A skirmish block, waiting aside until the grid manager puts it under a camera stop; it gives
	/// the player two items.
	/// </summary>
	private static CampaignBlock Skirmish(string name, BlockBlueprint blueprint, params string[] items)
	{
		CampaignBlock block = LevelKit.Block(name, 5, blueprint);
		block.Blueprint.LossPercent = 0.25f;
		Scenes.Add<AddItemScript>(block.gameObject).AddItems = items;
		return block;
	}

	private static SkirmishBlockData SkirmishData(CampaignBlock block)
	{
		SkirmishBlockData data = Scenes.Data(new SkirmishBlockData());
		data.Block = block;
		data.MinBlock = 0;
		return data;
	}
}
