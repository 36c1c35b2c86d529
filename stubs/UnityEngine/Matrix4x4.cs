// Stand-in for the Unity engine (3.x API): Matrix4x4.
namespace UnityEngine
{
	/// <summary>
	/// A transform matrix (only built for Gizmos here).
	/// </summary>
	public struct Matrix4x4
	{
		public float m00, m01, m02, m03;
		public float m10, m11, m12, m13;
		public float m20, m21, m22, m23;
		public float m30, m31, m32, m33;

		/// <summary>
		/// Translation, then rotation, then scale, as the engine composes them.
		/// </summary>
		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
		{
			Vector3 xAxis = q * new Vector3(s.x, 0f, 0f);
			Vector3 yAxis = q * new Vector3(0f, s.y, 0f);
			Vector3 zAxis = q * new Vector3(0f, 0f, s.z);
			Matrix4x4 m = new Matrix4x4();
			m.m00 = xAxis.x; m.m01 = yAxis.x; m.m02 = zAxis.x; m.m03 = pos.x;
			m.m10 = xAxis.y; m.m11 = yAxis.y; m.m12 = zAxis.y; m.m13 = pos.y;
			m.m20 = xAxis.z; m.m21 = yAxis.z; m.m22 = zAxis.z; m.m23 = pos.z;
			m.m33 = 1f;
			return m;
		}
	}
}
