/*
 * Holds one achievement's settings and completion flag, and decides from save totals or a score
 * event whether its goal is met. The CheckAchievement overloads only report a match;
 * CompleteAchievement and SetCompleteAtLoad set the flag, the first logging the unlock once and
 * the second setting it silently.
 */
using UnityEngine;

public class Achievement
{
    private AchievementData mAchievementData;
    private bool mCompleted;

    public AchievementData AchievementData
    {
        get { return mAchievementData; }
        set { mAchievementData = value; }
    }

    public bool Completed
    {
        get { return mCompleted; }
    }

    /// <summary>
    /// Compares lifetime totals kept by SaveLoad against the required amount cast to int; a
    /// required amount of 50 passes once ZombiesKilled reaches 50. Custom and any unlisted type
    /// return false here.
    /// </summary>
    public virtual bool CheckAchievement()
    {
        switch(this.AchievementData.AchievementType)
        {
        case AchievementType.TotalKills:
            if(SaveLoad.Singleton.ZombiesKilled >= (int)this.AchievementData.AchievementRequiredAmount)
            {
                return true;
            }
            break;
        case AchievementType.SurvivorKillsTotal:
            if(SaveLoad.Singleton.SurvivorsLost >= (int)this.AchievementData.AchievementRequiredAmount)
            {
                return true;
            }
            break;
        case AchievementType.Custom:
            break;
        default:
            break;
        }

        return false;
    }

    /// <summary>
    /// Adds the single-event surround count to the same lifetime checks; a required amount of 4
    /// passes when this event surrounded 4 or more.
    /// </summary>
    public virtual bool CheckAchievement(ScoreEvent scoreEv)
    {
        switch(this.AchievementData.AchievementType)
        {
        case AchievementType.SingleSurround:
            if(scoreEv.TotalSurrounded >= (int)this.AchievementData.AchievementRequiredAmount)
            {
                return true;
            }
            break;
        case AchievementType.TotalKills:
            if(SaveLoad.Singleton.ZombiesKilled >= (int)this.AchievementData.AchievementRequiredAmount)
            {
                return true;
            }
            break;
        case AchievementType.SurvivorKillsTotal:
            if(SaveLoad.Singleton.SurvivorsLost >= (int)this.AchievementData.AchievementRequiredAmount)
            {
                return true;
            }
            break;
        case AchievementType.Custom:
            break;
        default:
            break;
        }

        return false;
    }

    /// <summary>
    /// Every branch falls through to false, so block stats never complete an achievement in this
    /// class.
    /// </summary>
    public virtual bool CheckAchievement(BlockStats blockStats)
    {
        switch(this.AchievementData.AchievementType)
        {
        case AchievementType.KillZombie:
            break;
        case AchievementType.KillSurvivor:
            break;
        case AchievementType.UseItem:
            break;
        default:
            break;
        }

        return false;
    }

	public void SetCompleteAtLoad()
	{
		mCompleted = true;
	}

    /// <summary>
    /// The early return means repeated calls log the unlock only once.
    /// </summary>
    public void CompleteAchievement()
    {
        if(mCompleted)
        {
            return;
        }

        Debug.Log("Unlocking achievement - "+mAchievementData.AchievementId);
        mCompleted = true;
    }
}
