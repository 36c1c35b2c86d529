// Stand-in for the Unity engine (3.x API): EventType, with the engine's values and the old lower-case names.
namespace UnityEngine
{
	/// <summary>
	/// What an OnGUI pass handles.
	/// </summary>
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		KeyDown = 4,
		Repaint = 7,
		Used = 12,
		keyDown = 4
	}
}
