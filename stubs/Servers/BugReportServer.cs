// Stand-in for the game's bug-report server (SubmitBug's address), registered through
// EngineHost.RegisterServer by the host (start/Scenes.RegisterAll).
using System.IO;
using UnityEngine;

/// <summary>
/// Stores each report it receives by appending its fields to BugReports.txt in the working folder,
/// and answers with the number it gave the report.
/// </summary>
public static class BugReportServer
{
	public const string Address = "http://www.games.example/GameLogin/bugReport.php";

	public const string ReportFile = "BugReports.txt";

	/// <summary>
	/// Numbers follow the reports already in the file, so they go on across runs.
	/// </summary>
	public static string Answer(string url, WWWForm form)
	{
		int number = 1;
		if (File.Exists(ReportFile))
		{
			foreach (string line in File.ReadAllLines(ReportFile))
			{
				if (line.StartsWith("Report "))
				{
					number++;
				}
			}
		}

		using (StreamWriter writer = File.AppendText(ReportFile))
		{
			writer.WriteLine("Report " + number);
			foreach (string key in form.Fields.Keys)
			{
				// One line a field: line breaks in a value are written as \n.
				writer.WriteLine(key + ": " + form.Fields[key].Replace("\n", "\\n"));
			}
		}

		return number.ToString();
	}
}
