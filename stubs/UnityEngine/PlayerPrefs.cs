// Stand-in for the Unity engine (3.x API): PlayerPrefs, kept in "PlayerPrefs.txt" in the working folder.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Small values kept between runs. They are read from the file on first use and written back by
	/// Save, one "key<TAB>value" line each.
	/// </summary>
	public sealed class PlayerPrefs
	{
		private const string mFileName = "PlayerPrefs.txt";
		private static Dictionary<string, string> mValues;

		private static Dictionary<string, string> Values
		{
			get
			{
				if (mValues == null)
				{
					mValues = new Dictionary<string, string>();
					if (File.Exists(mFileName))
					{
						foreach (string line in File.ReadAllLines(mFileName))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
							{
								mValues[line.Substring(0, tab)] = line.Substring(tab + 1);
							}
						}
					}
				}
				return mValues;
			}
		}

		public static bool HasKey(string key)
		{
			return Values.ContainsKey(key);
		}

		/// <summary>
		/// The stored int, or 0 when the key is missing or holds no int.
		/// </summary>
		public static int GetInt(string key)
		{
			string value;
			int result;
			if (Values.TryGetValue(key, out value) && int.TryParse(value, out result))
			{
				return result;
			}
			return 0;
		}

		public static void SetInt(string key, int value)
		{
			Values[key] = value.ToString();
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
			{
				lines.Add(pair.Key + "\t" + pair.Value);
			}
			File.WriteAllLines(mFileName, lines.ToArray());
		}
	}
}
