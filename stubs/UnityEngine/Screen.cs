// Stand-in for the Unity engine (3.x API): Screen, a fixed 1024x768 display.
namespace UnityEngine
{
	/// <summary>
	/// The size of the game's screen in pixels.
	/// </summary>
	public sealed class Screen
	{
		public static int width
		{
			get { return 1024; }
		}

		public static int height
		{
			get { return 768; }
		}
	}
}
