// Stand-in for the achievement service (its achievements and leaderboards dashboard), which the
// game reaches through AchievementManager and GameMenuManager. It keeps what it was told.
using System;
using System.Collections.Generic;

/// <summary>
/// Records the achievements unlocked (by the service's ids) and the dashboard pages opened, and
/// prints each page it opens.
/// </summary>
public static class AchievementService
{
	/// <summary>
	/// The service ids unlocked, in order.
	/// </summary>
	public static List<string> Unlocked = new List<string>();

	/// <summary>
	/// The dashboard pages opened, in order: "Achievements" or a leaderboard's name.
	/// </summary>
	public static List<string> Opened = new List<string>();

	public static void UnlockAchievement(string serviceId)
	{
		Unlocked.Add(serviceId);
	}

	public static void OpenAchievements()
	{
		Opened.Add("Achievements");
		Console.WriteLine("Achievements dashboard: " + string.Join(", ", Unlocked.ToArray()));
	}

	public static void OpenLeaderboard(string leaderboardName)
	{
		Opened.Add(leaderboardName);
		Console.WriteLine("Leaderboard dashboard: " + leaderboardName);
	}
}
