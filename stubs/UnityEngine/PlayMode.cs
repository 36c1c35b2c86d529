// Stand-in for the Unity engine (3.x API): PlayMode.
namespace UnityEngine
{
	/// <summary>
	/// Which other animations Play stops. There is one layer here, so both stop all the others.
	/// </summary>
	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4
	}
}
