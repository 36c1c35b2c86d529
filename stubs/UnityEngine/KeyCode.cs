// Stand-in for the Unity engine (3.x API): KeyCode, with the engine's values.
namespace UnityEngine
{
	/// <summary>
	/// A key of the keyboard.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Return = 13,
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		Alpha3 = 51,
		KeypadEnter = 271,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F10 = 291,
		F11 = 292,
		F12 = 293
	}
}
