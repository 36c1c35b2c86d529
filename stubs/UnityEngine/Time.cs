// Stand-in for the Unity engine (3.x API): Time, the game clock that EngineHost.Step advances.
namespace UnityEngine
{
	/// <summary>
	/// Game time in seconds, scaled by timeScale.
	/// </summary>
	public sealed class Time
	{
		internal static float mTime;
		internal static float mDeltaTime;
		internal static float mLevelLoadTime;
		private static float mTimeScale = 1f;

		/// <summary>
		/// Game time at the start of this frame.
		/// </summary>
		public static float time
		{
			get { return mTime; }
		}

		/// <summary>
		/// Game time the last frame took (the fixed step inside FixedUpdate).
		/// </summary>
		public static float deltaTime
		{
			get { return mDeltaTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return mTime - mLevelLoadTime; }
		}

		/// <summary>
		/// How fast game time runs against real time; 0 pauses it.
		/// </summary>
		public static float timeScale
		{
			get { return mTimeScale; }
			set { mTimeScale = value; }
		}

		/// <summary>
		/// Game time between two FixedUpdates: one frame step (EngineHost.FrameStep).
		/// </summary>
		public static float fixedDeltaTime
		{
			get { return EngineHost.FrameStep; }
		}
	}
}
