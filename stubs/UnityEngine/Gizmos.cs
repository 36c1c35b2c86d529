// Stand-in for the Unity engine (3.x API): Gizmos (editor drawing; nothing is drawn here).
namespace UnityEngine
{
	/// <summary>
	/// Keeps the colour and matrix the scripts set; the draw calls do nothing.
	/// </summary>
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static Matrix4x4 matrix;

		public static void DrawSphere(Vector3 center, float radius)
		{
		}

		public static void DrawCube(Vector3 center, Vector3 size)
		{
		}

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
