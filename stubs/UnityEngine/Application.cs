// Stand-in for the Unity engine (3.x API): Application, the level loading of the game.
namespace UnityEngine
{
	/// <summary>
	/// The loaded level and the requests to load another. A load takes place at the end of the frame
	/// (see EngineHost, where the levels are registered).
	/// </summary>
	public sealed class Application
	{
		internal static string mLoadedLevelName = string.Empty;

		public static string loadedLevelName
		{
			get { return mLoadedLevelName; }
		}

		/// <summary>
		/// True from a load request until the end of the frame that loads it.
		/// </summary>
		public static bool isLoadingLevel
		{
			get { return EngineHost.mPendingLevel != null; }
		}

		/// <summary>
		/// Nothing is kept: the game always runs here.
		/// </summary>
		public static bool runInBackground
		{
			set { }
		}

		public static void LoadLevel(string name)
		{
			EngineHost.RequestLevel(name);
		}

		/// <summary>
		/// As LoadLevel; the operation is done once the level is loaded.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return EngineHost.RequestLevel(name);
		}
	}
}
