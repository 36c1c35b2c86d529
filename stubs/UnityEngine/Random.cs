// Stand-in for the Unity engine (3.x API): Random.
namespace UnityEngine
{
	/// <summary>
	/// The engine's shared random number generator.
	/// </summary>
	public static class Random
	{
		static System.Random mRandom = new System.Random();

		/// <summary>
		/// Restarts the sequence from this seed.
		/// </summary>
		public static int seed
		{
			set
			{
				mRandom = new System.Random(value);
			}
		}

		/// <summary>
		/// A float from 0 to 1.
		/// </summary>
		public static float value
		{
			get { return (float)mRandom.NextDouble(); }
		}

		/// <summary>
		/// A float from min to max.
		/// </summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * (float)mRandom.NextDouble();
		}

		/// <summary>
		/// An int in [min, max); min when max &lt;= min.
		/// </summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return mRandom.Next(min, max);
		}
	}
}
