/*
 * Serializable records for achievement exchanges: UserAchievement holds one achievement's value
 * and timestamps, AchievementResponse groups a reply's flags, the user achievement, the
 * achievement and rewards keyed by string, and AchievementPost wraps an array of changed user
 * achievements with its identifying strings.
 */
using System;
using System.Collections.Generic;

// The achievement box's data objects.
[Serializable]
public partial class UserAchievement
{
    public long id;

    public int value;

    public long timestamp;
    public long achievedTimestamp;

    /// <summary>
    /// Sets only id, value and timestamp; achievedTimestamp keeps its default of 0.
    /// </summary>
    public UserAchievement(long id, int value, long timestamp)
    {
        this.id = id;
        this.value = value;
        this.timestamp = timestamp;
    }
}

[Serializable]
public class AchievementResponse
{
    public bool isCompleted;
    public bool success;
    public string failureReason;
    public bool isJustAchieved;

    public UserAchievement userAchievement;
    public Achievement achievement;
    public Dictionary<string, AchievementRewards> rewards;

}

[Serializable]
public class AchievementPost
{
    public string uid;
    public string timestamp;

    public string token;
    public string hashedString;
    public string hashedTest;

    public UserAchievement[] achievementToChanges;

    public AchievementPost(string uid, string timestamp, string token, string hashedString, string hashedTest, UserAchievement[] userAchievements)
    {
        this.uid = uid;
        this.timestamp = timestamp;

        this.token = token;
        this.hashedString = hashedString;
        this.hashedTest = hashedTest;

        // Stores the caller's array reference itself, so later changes to that array show in the
        // post.
        achievementToChanges = userAchievements;
    }
}
