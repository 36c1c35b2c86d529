// Stand-in for the Unity engine (3.x API): Matrix4x4.
namespace UnityEngine
{
	/// <summary>
	/// A transform matrix (only built for Gizmos here).
	/// </summary>
	public struct Matrix4x4
	{
		/// <summary>
		/// Translation, rotation and scale; nothing reads a matrix here, so it holds nothing.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			return new Matrix4x4();
		}
	}
}
