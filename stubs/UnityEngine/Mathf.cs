// Stand-in for the Unity engine (3.x API): Mathf.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Float maths helpers.
	/// </summary>
	public static class Mathf
	{
		/// <summary>
		/// Float maths helpers built on System.Math.
		/// </summary>
		public const float PI = 3.14159274f;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Tan(float f)
		{
			return (float)Math.Tan(f);
		}

		public static int Min(int a, int b)
		{
			return a < b ? a : b;
		}

		public static float Max(float a, float b)
		{
			return a > b ? a : b;
		}

		public static int Max(int a, int b)
		{
			return a > b ? a : b;
		}

		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		public static int FloorToInt(float f)
		{
			return (int)Math.Floor(f);
		}

		public static float Clamp(float value, float min, float max)
		{
			if (value < min)
			{
				value = min;
			}
			else if (value > max)
			{
				value = max;
			}
			return value;
		}

		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
		}

		/// <summary>
		/// Unity clamps the result of Repeat to the range 0 to length, but this stub returns t -
		/// Floor(t / length) * length without clamping it.
		/// </summary>
		public static float Repeat(float t, float length)
		{
			return t - Floor(t / length) * length;
		}
	}
}
