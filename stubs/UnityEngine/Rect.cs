// Stand-in for the Unity engine (3.x API): Rect.
namespace UnityEngine
{
	/// <summary>
	/// A screen rectangle (GUI coordinates: origin top-left, y down).
	/// </summary>
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float left, float top, float width, float height)
		{
			this.x = left;
			this.y = top;
			this.width = width;
			this.height = height;
		}

		public float xMin
		{
			get { return x; }
		}

		public float yMin
		{
			get { return y; }
		}

		public float xMax
		{
			get { return x + width; }
		}

		public float yMax
		{
			get { return y + height; }
		}

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
	}
}
