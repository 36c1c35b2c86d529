// Stand-in for the Unity engine (3.x API): WrapMode.
namespace UnityEngine
{
	/// <summary>
	/// What a clip does at its end. Default takes the Animation's mode, and once when that is Default too.
	/// </summary>
	public enum WrapMode
	{
		Default = 0,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8
	}
}
