using UnityEngine;

/// <summary>
/// Builds one Achievement per AchievementInfo entry and tests them when asked.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    private static AchievementManager mInstance;

	public AchievementData[] AchievementInfo;

	private Achievement[] mAchievements;

    /// <summary>
    /// On first access, finds the manager in the scene or creates one on a new GameObject.
    /// </summary>
    public static AchievementManager Singleton
    {
        get
        {
            if(mInstance == null)
            {
                mInstance = FindObjectOfType(typeof(AchievementManager)) as AchievementManager;
                if(!mInstance)
				{
					GameObject container = new GameObject();
					container.name = "AchievementManagerContainer";
					mInstance = container.AddComponent<AchievementManager>();
				}
            }
            return mInstance;
        }
    }

	void Awake()
	{
		if(AchievementInfo != null && AchievementInfo.Length > 0)
		{
			mAchievements = new Achievement[AchievementInfo.Length];
			for(int i=0;i<mAchievements.Length;i++)
			{
				// A null entry leaves a null slot, which the Test methods skip.
				if(AchievementInfo[i] == null) continue;
				mAchievements[i] = new Achievement();
				mAchievements[i].AchievementData = AchievementInfo[i];
				// Achievements whose AchievementName appears in the saved GainedAchievements start
				// out completed.
				if(SaveLoad.Singleton != null && SaveLoad.Singleton.GainedAchievements != null)
				{
					foreach(string ais in SaveLoad.Singleton.GainedAchievements)
					{
						if(ais == mAchievements[i].AchievementData.AchievementName)
						{
							mAchievements[i].SetCompleteAtLoad();
						}
					}
				}
			}
		}

		AwakeBody();
	}

	public void TestAchievements()
	{
		// Before Awake, or with no AchievementInfo, there is nothing to test.
		if(mAchievements == null) return;

		foreach(Achievement achieve in mAchievements)
		{
			// Completed achievements are skipped, so each one completes at most once.
			if(achieve == null || achieve.Completed) continue;
			if(achieve.CheckAchievement())
			{
				achieve.CompleteAchievement();
			}
		}
	}

    /// <summary>
    /// Each overload forwards to the matching Achievement.CheckAchievement overload.
    /// </summary>
    public void TestAchievements(BlockStats bStats)
    {
        if(mAchievements == null) return;

        foreach(Achievement achieve in mAchievements)
        {
			if(achieve == null || achieve.Completed) continue;
            if(achieve.CheckAchievement(bStats))
            {
                achieve.CompleteAchievement();
            }
        }
    }

    public void TestAchievements(ScoreEvent scoreEv)
    {
        if(mAchievements == null) return;

        foreach(Achievement achieve in mAchievements)
        {
			if(achieve == null || achieve.Completed) continue;
            if(achieve.CheckAchievement(scoreEv))
            {
                achieve.CompleteAchievement();
            }
        }
    }

	public bool IsUnlocked(string achieveId)
	{
		return false;
	}


    private void AwakeBody()
    {

    }

    public void UnlockAchievement(string achieveId, float percent)
    {

    }

    public void UnlockOnetimeAchievement(string achieveId)
    {
    }
}
