using UnityEngine;

/// <summary>
/// Daily Rewards Menu Timer. Checks the time of daily rewards.
/// </summary>
public class DailyRewardsMenuTimer : MainMenuTimer
{
    private long rewardsTimer;
    
    public override void Load()
    {
        base.Load();
        
        // Clears any callback left over from an earlier load before the reward time is worked out.
        StopTimer(false);
        
        // Get rewards
        rewardsTimer = TutorialsHelper.Instance.OffsetToNoCountCut(PlayerCache.Instance.GetData(PlayerCache.REWARD_UTC), 86400);

        // Check if it should run the timer
        if (rewardsTimer >= TutorialsHelper.Instance.GetDate(true) && !DailyReward.CanOpenDailyReward())
        {
            RunTimer(rewardsTimer, () => { SetNotice(true, Localization.GET("Daily Rewards Ready", true, "Available Now!")); });
            return;
        }

        SetNotice(true, Localization.GET("Daily Rewards Ready", true, "Available Now!"));
    }

    public override void UnLoad()
    {
        base.UnLoad();   
        
        ClearTimerFinishedCallback();
    }
}
