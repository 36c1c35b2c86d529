/*
 * Stores lifetime game statistics, completed levels, scores and achievement progress, and writes
 * or reads them as XML with XmlSerializer. The Singleton loads the file at GlobalData.SavePath on
 * first use and falls back to an empty instance when no file exists.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public class GameModeScore
{
	public GameModeType GameModeType;
	public string LevelName;
	public int Score;
	public float Time;	
	public int TotalMoves;
	public int ZombiesKilled;
	public int SurvivorsLost;
	public int ItemsUsed;
}

public class AchievementStatus
{
	public string AchievementId;
	public int StatusLevel;
}

public class SaveLoad
{
	#region static methods

	private static SaveLoad mInstance;

	public static SaveLoad Singleton
	{
		get
		{
			if (mInstance == null)
			{
				// Once an instance is cached, later calls do not touch the file again; nothing
				// here saves changes automatically, so Save must be called explicitly.
				mInstance = Load(GlobalData.SavePath);
				if (mInstance == null)
				{
					mInstance = new SaveLoad();
				}
			}
			return mInstance;
		}
	}
	#endregion
	#region methods

	/// <summary>
	/// Save the data saved by this instance to the specified path.
	/// </summary>
	/// <param name='path'>
	/// A <see cref="System.String"/>
	/// </param>
	public void Save(string path)
	{
		XmlSerializer x = new XmlSerializer(typeof(SaveLoad));
		// Creates any missing folders on the path; FileMode.Create then overwrites an existing
		// save entirely.
		Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
		using (FileStream fs = new FileStream(path, FileMode.Create))
		{
			x.Serialize(fs, this);
		}
	}

	/// <summary>
	/// Load the specified path.
	/// </summary>
	/// <param name='path'>
	/// A <see cref="System.String"/>
	/// </param>
	public static SaveLoad Load(string path)
	{
		// A missing file returns null, while malformed XML makes Deserialize throw
		// InvalidOperationException.
		if (!File.Exists(path))
			return null;

		XmlSerializer x = new XmlSerializer(typeof(SaveLoad));
		using (FileStream fs = new FileStream(path, FileMode.Open))
		{
			return x.Deserialize(fs) as SaveLoad;
		}
	}


	#endregion
	#region variable

	public int TotalMoves;
	public int OffmapInfects;
	public int ZombiesKilled;
	public int SurvivorsLost;
	public int TotalCombos;
	public int TotalTraps;
	public int TotalCascades;

	public string[] CompletedLevels;
	[XmlArray("ItemsUsed")]
	public ItemUseStats[] ItemsUsed;
	[XmlArray("GameModeScores")]
	public GameModeScore[] GameModeScores;
	[XmlArray("AchievementStatus")]
	public AchievementStatus[] AchievementStatus;
 
	public string[] GainedAchievements;
	
	public void AchievementGained(string achieveId)
	{
		// Appends one id per call without checking for duplicates, e.g. a length-2 array becomes
		// length 3 with the new id last.
		if (GainedAchievements==null || GainedAchievements.Length==0)
		{
			GainedAchievements = new string[1];
			GainedAchievements[0] = achieveId;
		}
		else
		{
			Array.Resize(ref GainedAchievements, GainedAchievements.Length+1);
			GainedAchievements[GainedAchievements.Length-1] = achieveId;
		}
	}

	#endregion
}
