using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Campaign_01_01: two city blocks of survivors and zombies. The first has a treasure chest and a
/// block script that hands out the starting items; an off-map zombie comes for the second, which
/// has a chest of its own. Both are won when no zombie is left and lost at 25% zombies. Block03's
/// scripts record its first surround and hold off its loss until its invader has passed; the
/// blocks of ScriptBlocks carry the other level scripts, those of MechanicBlocks the board's
/// mechanics.
/// </summary>
public static class CampaignLevel
{
	public static void Build()
	{
		LevelKit.Common(MechanicBlocks.Tiles(LevelKit.BasicTiles()));

		// C civilian, P cop, S scientist, L soldier, Z zombie; swapping cells 14 and 15 puts four
		// cops around the zombie of cell 8.
		CampaignBlock first = LevelKit.Block("Block01", 0, LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"CLCSCP",
			"PCLZSL",
			"LSCCPC"));
		first.Blueprint.LossPercent = 0.25f;
		LevelKit.Chest(first, new Vector3(4f, 0f, -1f), TreasureType.InstantItem, "RandomCrush00");
		AddItemScript starting = Scenes.Add<AddItemScript>(first.gameObject);
		starting.AddItems = new string[] { "Grenade00", "Sniper00", "Molotov00", "Lightning00", "AirStrike00", "RandomCrush00", "Cure00" };

		CampaignBlock second = LevelKit.Block("Block02", 1, LevelKit.Blueprint(
			"SCLPCS",
			"PZSCLP",
			"CSLPSC",
			"LPCZCL",
			"SLPCSC",
			"CCSLPS"));
		second.Blueprint.LossPercent = 0.25f;
		second.Blueprint.OffmapInfectors.Add(LevelKit.OffmapZombie(12, new Vector3(-5f, 0f, -2.5f)));
		LevelKit.Chest(second, new Vector3(4f, 0f, -1f), TreasureType.ItemReward, "Grenade00");

		CameraTransitionObject firstStop = first.GetComponent<CameraTransitionObject>();
		CameraTransitionObject secondStop = second.GetComponent<CameraTransitionObject>();
		List<CameraTransitionGroup> groups = new List<CameraTransitionGroup>();
		groups.Add(LevelKit.Group("BlockTransition01", null, firstStop));
		groups.Add(LevelKit.Group("BlockTransition02", firstStop, secondStop));

		// Ten zombies, over the loss share, but the block script holds off the loss until its
		// invader has passed; swapping cells 14 and 15 surrounds the zombie of cell 8.
		CampaignBlock third = LevelKit.NextBlock(groups, "Block03", LevelKit.Blueprint(
			"CSPLSC",
			"LPZPCL",
			"SCSPLS",
			"ZLZSZP",
			"PZLZCZ",
			"ZSZCZL"));
		third.Blueprint.LossPercent = 0.25f;
		InvadingObject invader = BossLevel.Invader(third, "Block03Invader", "block03_invader");
		invader.StartActivated = true;
		invader.Delay = 6f;
		Campaign0101_Block00 firstSurround = Scenes.Add<Campaign0101_Block00>(third.gameObject);
		firstSurround.AchievementId = "firstSurround";
		Campaign0101_Block05 holdOut = Scenes.Add<Campaign0101_Block05>(third.gameObject);
		holdOut.StartDefeatCondition = DefeatConditionEnum.Scripted;
		holdOut.UpdateDefeatCondition = DefeatConditionEnum.EnemyPercent;
		holdOut.AchievementId = "invaderPassed";

		ScriptBlocks.Campaign0101(groups);
		MechanicBlocks.Campaign0101(groups);
		LevelKit.Grid(GameModeType.Campaign, LevelCompleteMenuType.ChapterComplete, "Campaign_02_05", "completeChapter01", groups.ToArray());
	}
}
