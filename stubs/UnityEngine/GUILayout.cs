// Stand-in for the Unity engine (3.x API): GUILayout, controls placed one after another.
namespace UnityEngine
{
	/// <summary>
	/// Controls laid out from the top of the current area (the screen, or BeginArea's rectangle):
	/// each takes the area's width and 20 pixels of height, one below the other. Inside
	/// BeginHorizontal they stand side by side, 100 pixels wide each, and the row is as high as its
	/// highest control (or the row's Height). Height and MinHeight set a control's height, MaxWidth
	/// caps its width.
	/// </summary>
	public sealed class GUILayout
	{
		private const float mControlHeight = 20f;
		private const float mRowControlWidth = 100f;
		private static Rect mArea;
		private static float mX;
		private static float mY;
		private static float mRowHeight;
		private static bool mHorizontal;

		internal static void BeginPass()
		{
			mArea = new Rect(0f, 0f, Screen.width, Screen.height);
			mY = 0f;
			mHorizontal = false;
		}

		#region Areas and rows
		public static void BeginArea(Rect screenRect, GUIStyle style)
		{
			mArea = GUI.Absolute(screenRect);
			mY = mArea.y;
			mHorizontal = false;
		}

		public static void EndArea()
		{
			BeginPass();
		}

		public static void BeginHorizontal(params GUILayoutOption[] options)
		{
			mHorizontal = true;
			mX = mArea.x;
			mRowHeight = 0f;
			foreach (GUILayoutOption o in options)
			{
				if (!o.mIsWidth)
				{
					mRowHeight = o.mValue;
				}
			}
		}

		public static void EndHorizontal()
		{
			mHorizontal = false;
			mY += mRowHeight;
		}

		/// <summary>
		/// The next control's rectangle in screen GUI coordinates.
		/// </summary>
		private static Rect NextRect(GUILayoutOption[] options)
		{
			float width = mHorizontal ? mRowControlWidth : mArea.width;
			float height = mControlHeight;
			foreach (GUILayoutOption o in options)
			{
				if (o.mIsWidth)
				{
					width = System.Math.Min(width, o.mValue);
				}
				else
				{
					height = o.mValue;
				}
			}
			if (!mHorizontal)
			{
				mY += height;
				return new Rect(mArea.x, mY - height, width, height);
			}
			mX += width;
			mRowHeight = System.Math.Max(mRowHeight, height);
			return new Rect(mX - width, mY, width, height);
		}
		#endregion

		#region Controls
		public static void Label(string text, params GUILayoutOption[] options)
		{
			NextRect(options);
			GUI.DoLabel(text);
		}

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options)
		{
			Label(text, options);
		}

		public static string TextField(string text, params GUILayoutOption[] options)
		{
			return GUI.DoTextField(NextRect(options), text, 0, false);
		}

		public static string TextArea(string text, params GUILayoutOption[] options)
		{
			return GUI.DoTextField(NextRect(options), text, 0, true);
		}

		public static bool Button(string text, params GUILayoutOption[] options)
		{
			return GUI.DoButton(NextRect(options));
		}
		#endregion

		#region Options
		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption(false, height);
		}

		public static GUILayoutOption MinHeight(float minHeight)
		{
			return new GUILayoutOption(false, minHeight);
		}

		public static GUILayoutOption MaxWidth(float maxWidth)
		{
			return new GUILayoutOption(true, maxWidth);
		}
		#endregion
	}
}
