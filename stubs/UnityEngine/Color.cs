// Stand-in for the Unity engine (3.x API): Color.
namespace UnityEngine
{
	/// <summary>
	/// An RGBA colour with components in [0, 1].
	/// </summary>
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}
	}
}
