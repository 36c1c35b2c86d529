using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The password page, whose server refuses every account, and the bug report window of a level,
/// whose server stores each report in BugReports.txt and answers with its number.
/// </summary>
public class LoginAndBugReportTests : SceneTest
{
	/// <summary>
	/// The screen points the pages fix: the login fields and button, the bug window's text areas
	/// and Submit button (its Title field has the focus when it opens).
	/// </summary>
	private const string UserField = "click 512 235";
	private const string PasswordField = "click 512 205";
	private const string LoginButton = "click 512 175";
	private const string BugDescription = "click 400 570";
	private const string BugRepro = "click 400 450";
	private const string BugSubmit = "click 261 364";

	[Fact]
	public void RefusedLoginShowsTheServersReason()
	{
		Play("Login", UserField, "type bob", PasswordField, "type secret", LoginButton, "seconds 1");
		Assert.Contains("Sorry. Account does not have access to the beta.", EngineHost.GuiLabels);
		Assert.Equal("Login", Application.loadedLevelName);
	}

	[Fact]
	public void LoginWithAnEmptyFieldAsksForBoth()
	{
		Play("Login", UserField, "type bob", LoginButton, "seconds 1");
		Assert.Contains("Please enter login and password", EngineHost.GuiLabels);
	}

	[Fact]
	public void BugReportIsStoredAndTheWindowClosesOnTheAnswer()
	{
		File.Delete(BugReportServer.ReportFile);
		Play("Campaign_01_01", "seconds 3", "button BugButton", "frames 2", "type Zombie stuck",
			BugDescription, "type It froze", BugRepro, "type Tap it", BugSubmit, "frames 2");
		string report = File.ReadAllText(BugReportServer.ReportFile);
		Assert.Contains("Report 1", report);
		Assert.Contains("levelName: Campaign_01_01", report);
		Assert.Contains("blockName: Block01", report);
		Assert.Contains("bugTitle: Zombie stuck", report);
		Assert.Contains("bugDesc: What happened?It froze", report);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("Title:", EngineHost.GuiLabels);
	}

	[Fact]
	public void BugReportWithoutADescriptionIsNotSent()
	{
		File.Delete(BugReportServer.ReportFile);
		Play("Campaign_01_01", "seconds 3", "button BugButton", "frames 2", "type Zombie stuck", BugSubmit, "frames 2");
		Assert.Contains("Please describe the bug you see", EngineHost.GuiLabels);
		Assert.False(File.Exists(BugReportServer.ReportFile));
		Assert.Equal(0f, Time.timeScale);
	}
}
