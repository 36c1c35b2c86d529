// Stand-in for the Unity engine (3.x API): Input, the mouse and keys that EngineHost feeds.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The state of the mouse and keyboard in this frame. "Down" and "Up" hold for the one frame in
	/// which the press or release happened.
	/// </summary>
	public sealed class Input
	{
		internal static Vector3 mMousePosition;
		internal static bool[] mMouseHeld = new bool[3];
		internal static bool[] mMouseDown = new bool[3];
		internal static bool[] mMouseUp = new bool[3];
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

		public static bool GetMouseButtonDown(int button)
		{
			return mMouseDown[button];
		}

		public static bool GetMouseButtonUp(int button)
		{
			return mMouseUp[button];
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
			for (int i = 0; i < 3; i++)
			{
				mMouseDown[i] = false;
				mMouseUp[i] = false;
			}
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
