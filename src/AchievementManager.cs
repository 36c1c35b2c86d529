using UnityEngine;

/// <summary>
/// Builds one Achievement per AchievementInfo entry and tests them when asked.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    private static AchievementManager mInstance;

	public AchievementData[] AchievementInfo;

	private Achievement[] mAchievements;

	private OpenFeintController mOpenFeintController;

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
				UnlockOnetimeAchievement(achieve.AchievementData.AchievementId);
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
                UnlockOnetimeAchievement(achieve.AchievementData.AchievementId);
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
                UnlockOnetimeAchievement(achieve.AchievementData.AchievementId);
            }
        }
    }

	/// <summary>
	/// True once the achievement is recorded in the save's GainedAchievements.
	/// </summary>
	public bool IsUnlocked(string achieveId)
	{
		return SaveLoad.Singleton.GainedAchievements != null && System.Array.IndexOf(SaveLoad.Singleton.GainedAchievements, SavedName(achieveId, FindAchievement(achieveId))) >= 0;
	}


    /// <summary>
    /// Takes the scene's OpenFeintController, which maps the game's ids to the service's.
    /// </summary>
    private void AwakeBody()
    {
		mOpenFeintController = FindObjectOfType(typeof(OpenFeintController)) as OpenFeintController;
    }

    /// <summary>
    /// A partial unlock keeps its level in SaveLoad.AchievementStatus; at 100 percent the
    /// achievement unlocks.
    /// </summary>
    public void UnlockAchievement(string achieveId, float percent)
    {
		if(SaveLoad.Singleton.AchievementStatus == null)
			SaveLoad.Singleton.AchievementStatus = new AchievementStatus[0];
		AchievementStatus status = null;
		foreach(AchievementStatus s in SaveLoad.Singleton.AchievementStatus)
		{
			if(s.AchievementId == achieveId) status = s;
		}
		if(status == null)
		{
			status = new AchievementStatus();
			status.AchievementId = achieveId;
			System.Array.Resize(ref SaveLoad.Singleton.AchievementStatus, SaveLoad.Singleton.AchievementStatus.Length+1);
			SaveLoad.Singleton.AchievementStatus[SaveLoad.Singleton.AchievementStatus.Length-1] = status;
		}
		status.StatusLevel = (int)percent;
		if(percent >= 100f) UnlockOnetimeAchievement(achieveId);
    }

    /// <summary>
    /// The first unlock of an id completes its Achievement, records its name in the save and tells
    /// the achievement service; later unlocks of the same id do nothing.
    /// </summary>
    public void UnlockOnetimeAchievement(string achieveId)
    {
		if(IsUnlocked(achieveId)) return;
		Achievement achieve = FindAchievement(achieveId);
		if(achieve != null) achieve.CompleteAchievement();
		SaveLoad.Singleton.AchievementGained(SavedName(achieveId, achieve));
		AchievementService.UnlockAchievement(ServiceId(achieveId, achieve));
    }

	private Achievement FindAchievement(string achieveId)
	{
		if(mAchievements == null) return null;
		foreach(Achievement achieve in mAchievements)
		{
			if(achieve != null && achieve.AchievementData.AchievementId == achieveId) return achieve;
		}
		return null;
	}

	/// <summary>
	/// The form the save keeps and Awake reads back: the achievement's name, else the id itself.
	/// </summary>
	private string SavedName(string achieveId, Achievement achieve)
	{
		return achieve != null ? achieve.AchievementData.AchievementName : achieveId;
	}

	/// <summary>
	/// The service's id: the AchievementData's OpenFeintId, else the OpenFeintController's pairing,
	/// else the game's id itself.
	/// </summary>
	private string ServiceId(string achieveId, Achievement achieve)
	{
		if(achieve != null && !string.IsNullOrEmpty(achieve.AchievementData.OpenFeintId))
			return achieve.AchievementData.OpenFeintId;
		if(mOpenFeintController != null && mOpenFeintController.AchievementDictionary != null)
		{
			foreach(OpenFeintAchievementData d in mOpenFeintController.AchievementDictionary)
			{
				if(d.AchievementId == achieveId) return d.OpenFeintId;
			}
		}
		return achieveId;
	}
}
