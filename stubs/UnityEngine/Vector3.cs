// Stand-in for the Unity engine (3.x API): Vector3.
using System;

namespace UnityEngine
{
	/// <summary>
	/// A point or direction in 3D space.
	/// </summary>
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		#region Constants
		public static Vector3 zero
		{
			get { return new Vector3(0f, 0f, 0f); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1f, 1f, 1f); }
		}

		public static Vector3 up
		{
			get { return new Vector3(0f, 1f, 0f); }
		}

		public static Vector3 right
		{
			get { return new Vector3(1f, 0f, 0f); }
		}

		public static Vector3 forward
		{
			get { return new Vector3(0f, 0f, 1f); }
		}
		#endregion

		#region Properties
		public float magnitude
		{
			get { return (float)Math.Sqrt(x * x + y * y + z * z); }
		}

		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}

		public Vector3 normalized
		{
			get { return Normalize(this); }
		}
		#endregion

		#region Static functions
		public static Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(from.x + (to.x - from.x) * t, from.y + (to.y - from.y) * t, from.z + (to.z - from.z) * t);
		}

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 Scale(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		public static float SqrMagnitude(Vector3 a)
		{
			return a.sqrMagnitude;
		}

		public static Vector3 Normalize(Vector3 value)
		{
			float mag = value.magnitude;
			if (mag > 1E-05f)
			{
				return value / mag;
			}
			return zero;
		}

		public static Vector3 Min(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Min(a.z, b.z));
		}

		public static Vector3 Max(Vector3 a, Vector3 b)
		{
			return new Vector3(Math.Max(a.x, b.x), Math.Max(a.y, b.y), Math.Max(a.z, b.z));
		}
		#endregion

		public void Normalize()
		{
			this = Normalize(this);
		}

		#region Operators
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		/// <summary>
		/// Only the two-vector subtraction exists in this stub; Unity also has a unary minus that
		/// negates a vector, so `-v` builds against Unity but not here.
		/// </summary>
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		/// <summary>
		/// Only the vector-times-number order is defined in this stub; Unity also defines number
		/// times vector, so `2f * v` builds against Unity but not here.
		/// </summary>
		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 operator /(Vector3 a, float d)
		{
			return new Vector3(a.x / d, a.y / d, a.z / d);
		}

		/// <summary>
		/// Equal when closer than 1e-5, as the engine compares.
		/// </summary>
		public static bool operator ==(Vector3 a, Vector3 b)
		{
			return (a - b).sqrMagnitude < 9.99999944E-11f;
		}

		public static bool operator !=(Vector3 a, Vector3 b)
		{
			return !(a == b);
		}
		#endregion

		public override bool Equals(object other)
		{
			if (!(other is Vector3))
			{
				return false;
			}
			Vector3 v = (Vector3)other;
			return x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}

		public override int GetHashCode()
		{
			return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2);
		}

		public override string ToString()
		{
			return String.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}
}
