using System;
using System.IO;

/// <summary>
/// The console host: dotnet run --project start -- [SCENE] [SCRIPT]. It loads SCENE (default
/// Login) and runs the commands of SCRIPT, or of standard input, one a line; the game's log is
/// printed as it runs.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Scenes.RegisterAll();

		HostConsole console = new HostConsole(Console.Out);
		console.Run("load " + (args.Length > 0 ? args[0] : "Login"));

		TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (args.Length > 1)
			{
				Console.WriteLine("> " + line);
			}

			try
			{
				console.Run(line);
			}
			catch (Exception e)
			{
				Console.WriteLine("Command failed: " + e.Message);
			}
		}
		return 0;
	}
}
