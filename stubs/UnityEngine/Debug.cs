// Stand-in for the Unity engine (3.x API): Debug, whose log goes to standard output.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Writes one line a message to standard output; warnings and errors say so first.
	/// </summary>
	public sealed class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("Error: " + message);
		}
	}
}
