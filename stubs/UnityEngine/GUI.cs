// Stand-in for the Unity engine (3.x API): GUI, the immediate-mode controls drawn in OnGUI.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Controls placed by rectangles in GUI coordinates (pixels, origin at the top left of the screen,
	/// inside the current group). Each OnGUI pass handles one event: a button returns true in the pass
	/// of a mouse release over it; a text field takes the typed characters when it has the keyboard
	/// focus, which a click inside it gives, or which the first field drawn takes when none has it.
	/// </summary>
	public sealed class GUI
	{
		private static Vector2 mOffset;
		private static Stack<Vector2> mGroups = new Stack<Vector2>();
		private static int mControlId;
		internal static int mFocus;

		public static GUISkin skin
		{
			set { }
		}

		#region Groups
		/// <summary>
		/// Makes the rectangles until EndGroup relative to this one.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			mGroups.Push(mOffset);
			mOffset = new Vector2(mOffset.x + position.x, mOffset.y + position.y);
		}

		public static void EndGroup()
		{
			mOffset = mGroups.Pop();
		}

		/// <summary>
		/// The rectangle in screen GUI coordinates.
		/// </summary>
		internal static Rect Absolute(Rect position)
		{
			return new Rect(position.x + mOffset.x, position.y + mOffset.y, position.width, position.height);
		}
		#endregion

		#region Controls
		public static string TextField(Rect position, string text, int maxLength)
		{
			return DoTextField(Absolute(position), text, maxLength, false);
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength)
		{
			return DoTextField(Absolute(position), password, maxLength, false);
		}

		public static bool Button(Rect position, string text)
		{
			return DoButton(Absolute(position));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			DoLabel(text);
		}
		#endregion

		#region Control behaviour (rectangles in screen GUI coordinates)
		/// <summary>
		/// Starts an OnGUI pass: no group, controls numbered from the first.
		/// </summary>
		internal static void BeginPass()
		{
			mOffset = new Vector2(0f, 0f);
			mGroups.Clear();
			mControlId = 0;
			GUILayout.BeginPass();
		}

		private static bool MouseInside(Rect r)
		{
			return r.Contains(new Vector2(Input.mMousePosition.x, Screen.height - Input.mMousePosition.y));
		}

		/// <summary>
		/// Edits the text with the typed character: backspace removes the last one, a line break only
		/// goes into a multi-line field, and nothing is added past maxLength (when above 0).
		/// </summary>
		internal static string DoTextField(Rect r, string text, int maxLength, bool multiline)
		{
			int id = ++mControlId;
			Event e = Event.current;
			if (e.type == EventType.MouseDown && MouseInside(r))
			{
				mFocus = id;
				e.Use();
			}
			else if (e.type == EventType.KeyDown && e.mCharacter != '\0')
			{
				if (mFocus == 0)
				{
					mFocus = id;
				}
				if (mFocus == id)
				{
					if (e.mCharacter == '\b')
					{
						if (text.Length > 0)
						{
							text = text.Substring(0, text.Length - 1);
						}
					}
					else if ((e.mCharacter != '\n' || multiline) && (maxLength <= 0 || text.Length < maxLength))
					{
						text += e.mCharacter;
					}
					e.Use();
				}
			}
			return text;
		}

		internal static bool DoButton(Rect r)
		{
			++mControlId;
			Event e = Event.current;
			if (e.type == EventType.MouseUp && MouseInside(r))
			{
				e.Use();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Records the text in EngineHost.GuiLabels when the pass is the repaint.
		/// </summary>
		internal static void DoLabel(string text)
		{
			if (Event.current.type == EventType.Repaint)
			{
				EngineHost.GuiLabels.Add(text);
			}
		}
		#endregion
	}
}
