// Stand-in for the Unity engine (3.x API): WaitForSeconds.
namespace UnityEngine
{
	/// <summary>
	/// Resumes a coroutine once this much game time (scaled by Time.timeScale) has passed.
	/// </summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}
}
