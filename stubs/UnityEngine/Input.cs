// Stand-in for the Unity engine (3.x API): Input, the mouse and keys that EngineHost feeds.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The state of the mouse and keyboard in this frame. A key is down for the one frame in which
	/// it was pressed.
	/// </summary>
	public sealed class Input
	{
		internal static Vector3 mMousePosition;
		internal static bool[] mMouseHeld = new bool[3];
		internal static List<KeyCode> mKeysDown = new List<KeyCode>();

		/// <summary>
		/// The mouse in screen pixels, origin at the bottom left.
		/// </summary>
		public static Vector3 mousePosition
		{
			get { return mMousePosition; }
		}

		public static bool GetMouseButton(int button)
		{
			return mMouseHeld[button];
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return mKeysDown.Contains(key);
		}

		/// <summary>
		/// Ends the one-frame states at the end of a frame.
		/// </summary>
		internal static void EndFrame()
		{
			mKeysDown.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			for (int i = 0; i < 3; i++)
			{
				mMouseHeld[i] = false;
			}
			mMousePosition = Vector3.zero;
		}
	}
}
