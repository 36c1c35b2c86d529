// Stand-in for the Unity engine (3.x API): LineRenderer.
namespace UnityEngine
{
	/// <summary>
	/// A line through a list of points; keeps the points set.
	/// </summary>
	public class LineRenderer : Renderer
	{
		[SerializeField]
		Vector3[] mPositions = new Vector3[2];

		public void SetVertexCount(int count)
		{
			System.Array.Resize(ref mPositions, count);
		}

		public void SetPosition(int index, Vector3 position)
		{
			mPositions[index] = position;
		}

		public void SetColors(Color start, Color end)
		{
		}
	}
}
