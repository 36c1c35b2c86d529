// Stand-in for the Unity engine (3.x API): Quaternion.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A rotation. Euler angles are in degrees and applied as the engine does: z, then x, then y.
	/// </summary>
	public struct Quaternion
	{
		/// <summary>
		/// Rotations built the engine's way. Euler makes one half-angle rotation per axis and
		/// multiplies them as y·x·z. eulerAngles reads the angles back from the rotation matrix
		/// terms. LookRotation builds orthonormal axes with cross products and turns them into a
		/// quaternion through FromAxes. Slerp takes the shorter arc and renormalizes its result.
		/// </summary>
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity
		{
			get { return new Quaternion(0f, 0f, 0f, 1f); }
		}

		#region Euler angles
		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5f;
			float hy = y * Mathf.Deg2Rad * 0.5f;
			float hz = z * Mathf.Deg2Rad * 0.5f;
			Quaternion qx = new Quaternion((float)Math.Sin(hx), 0f, 0f, (float)Math.Cos(hx));
			Quaternion qy = new Quaternion(0f, (float)Math.Sin(hy), 0f, (float)Math.Cos(hy));
			Quaternion qz = new Quaternion(0f, 0f, (float)Math.Sin(hz), (float)Math.Cos(hz));
			return qy * qx * qz;
		}

		public static Quaternion Euler(Vector3 euler)
		{
			return Euler(euler.x, euler.y, euler.z);
		}

		/// <summary>
		/// The angles in degrees, each in [0, 360).
		/// </summary>
		public Vector3 eulerAngles
		{
			get
			{
				float m12 = 2f * (y * z - w * x);
				float ax;
				float ay;
				float az;
				if (Math.Abs(m12) < 0.999999f)
				{
					ax = (float)Math.Asin(-m12);
					ay = (float)Math.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
					az = (float)Math.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
				}
				else
				{
					// Looking straight up or down: the z turn folds into the y turn.
					ax = m12 < 0f ? Mathf.PI * 0.5f : -Mathf.PI * 0.5f;
					ay = (float)Math.Atan2(-2f * (x * z - w * y), 1f - 2f * (y * y + z * z));
					az = 0f;
				}
				return new Vector3(Mathf.Repeat(ax * Mathf.Rad2Deg, 360f), Mathf.Repeat(ay * Mathf.Rad2Deg, 360f), Mathf.Repeat(az * Mathf.Rad2Deg, 360f));
			}
		}
		#endregion

		#region Static functions
		/// <summary>
		/// The rotation whose forward (+Z) is along <paramref name="forward"/> and whose up is as close to <paramref name="upwards"/> as it can be.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			if (forward.sqrMagnitude < 1E-10f)
			{
				Debug.Log("Look rotation viewing vector is zero");
				return identity;
			}
			Vector3 zAxis = forward.normalized;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			if (xAxis.sqrMagnitude < 1E-10f)
			{
				xAxis = Vector3.right;
			}
			xAxis.Normalize();
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			return FromAxes(xAxis, yAxis, zAxis);
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = from.x * to.x + from.y * to.y + from.z * to.z + from.w * to.w;
			if (dot < 0f)
			{
				to = new Quaternion(-to.x, -to.y, -to.z, -to.w);
				dot = -dot;
			}
			float a;
			float b;
			if (dot > 0.9995f)
			{
				a = 1f - t;
				b = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double sinTheta = Math.Sin(theta);
				a = (float)(Math.Sin((1f - t) * theta) / sinTheta);
				b = (float)(Math.Sin(t * theta) / sinTheta);
			}
			Quaternion q = new Quaternion(a * from.x + b * to.x, a * from.y + b * to.y, a * from.z + b * to.z, a * from.w + b * to.w);
			float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w);
		}

		/// <summary>
		/// Rotation from the three unit axes of a rotation matrix (its columns).
		/// </summary>
		static Quaternion FromAxes(Vector3 xAxis, Vector3 yAxis, Vector3 zAxis)
		{
			float m00 = xAxis.x; float m01 = yAxis.x; float m02 = zAxis.x;
			float m10 = xAxis.y; float m11 = yAxis.y; float m12 = zAxis.y;
			float m20 = xAxis.z; float m21 = yAxis.z; float m22 = zAxis.z;
			float trace = m00 + m11 + m22;
			float s;
			if (trace > 0f)
			{
				s = (float)Math.Sqrt(trace + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22)
			{
				s = (float)Math.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22)
			{
				s = (float)Math.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			s = (float)Math.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / s, (m12 + m21) / s, 0.25f * s, (m10 - m01) / s);
		}
		#endregion

		#region Operators
		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z,
				(xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z,
				(xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z);
		}
		#endregion
	}
}
