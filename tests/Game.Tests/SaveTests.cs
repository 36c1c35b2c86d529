using System.IO;
using System.Reflection;
using Xunit;

/// <summary>
/// The save file, the achievements kept in it and the achievements menu buttons. Each test starts
/// with no save file and no save in memory, as a first run does.
/// </summary>
public class SaveTests : SceneTest
{
	public SaveTests()
	{
		Clean();
		AchievementService.Unlocked.Clear();
		AchievementService.Opened.Clear();
	}

	public override void Dispose()
	{
		Clean();
		base.Dispose();
	}

	/// <summary>
	/// Deletes the save folder and forgets the loaded save, so the next SaveLoad.Singleton reads
	/// the file again as the next run of the program does.
	/// </summary>
	private static void Clean()
	{
		string folder = Path.GetDirectoryName(Path.GetFullPath(GlobalData.SavePath));
		if (Directory.Exists(folder))
		{
			Directory.Delete(folder, true);
		}
		NextRun();
	}

	private static void NextRun()
	{
		typeof(SaveLoad).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
	}

	/// <summary>
	/// Plays Campaign_01_01 from its first block, as the main menu starts it, to its victory, which
	/// unlocks the given achievement. The game draws at random (infections, new tiles): with seed 1
	/// the script clears the first two blocks, and the others are skipped.
	/// </summary>
	private void WinLevel(string victoryAchievement)
	{
		UnityEngine.Random.seed = 1;
		GlobalData.ResetRestartVariables();
		Play("Campaign_01_01");
		GridManager.Singleton.VictoryAchievement = victoryAchievement;
		Run(mWinLevel);
		SkipRest();
	}

	[Fact]
	public void FinishedLevelIsSavedAndReadByTheNextRun()
	{
		WinLevel(string.Empty);
		int score = LevelStats.Singleton.AddUpStats().Score;

		NextRun();
		Assert.Equal(new string[] { "Campaign_01_01" }, SaveLoad.Singleton.CompletedLevels);
		Assert.Equal(score, SaveLoad.Singleton.GameModeScores[0].Score);
		Assert.Equal(4, SaveLoad.Singleton.ZombiesKilled);
	}

	[Fact]
	public void AchievementIsRecordedOnceAndSurvivesTheNextRun()
	{
		WinLevel("completeCampaign");
		NextRun();
		Play("Campaign_01_01");
		Assert.True(AchievementManager.Singleton.IsUnlocked("completeCampaign"));

		WinLevel("completeCampaign");
		NextRun();
		// The second run's kills also meet firstKill, from the first run's saved kills.
		Assert.Equal(new string[] { "Campaign Complete", "First Kill" }, SaveLoad.Singleton.GainedAchievements);
		// The service knows it by the OpenFeintController's id, told once.
		Assert.Equal(new string[] { "1001", "firstKill" }, AchievementService.Unlocked.ToArray());
	}

	/// <summary>
	/// Once the saved kills meet firstKill's rule, the next surround completes it: it is recorded
	/// in the save by name and told to the service, as an unlock is.
	/// </summary>
	[Fact]
	public void AchievementMetInPlayIsRecorded()
	{
		WinLevel(string.Empty);
		Run("button ChapterComplete_MainMenu", "seconds 2");
		NextRun();
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", "seconds 3");
		Run(mSwap);
		Assert.Contains("First Kill", SaveLoad.Singleton.GainedAchievements);
		Assert.Contains("firstKill", AchievementService.Unlocked);
	}

	/// <summary>
	/// The level won earns its own victory achievement, and the menu opens its leaderboard.
	/// </summary>
	[Fact]
	public void WonLevelEarnsItsAchievementAndOpensItsLeaderboard()
	{
		UnityEngine.Random.seed = 1;
		Play("Campaign_01_01", mWinLevel);
		SkipRest();
		Run("button ChapterComplete_Achievements", "button ChapterComplete_Leaderboards");
		Assert.Equal(new string[] { "Achievements", "Campaign_01_01" }, AchievementService.Opened.ToArray());
		Assert.True(AchievementManager.Singleton.IsUnlocked("completeChapter01"));
	}
}
