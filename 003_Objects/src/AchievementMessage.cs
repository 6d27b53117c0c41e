/*
 * Holds one queued achievement popup (name, description, id, icon sprite and rewards), built by
 * AchievementBox.AddToAchievementQueue and read back by TriggerAchievement when shown.
 */
using UnityEngine;

public class AchievementMessage {

    public string achievementName;
    public string descriptionText;
    public int achievementId;
    public Sprite achievementSprite;
    public AchievementRewards achievementRewards;

    public AchievementMessage(string achievementName, string descriptionText, int achievementId, Sprite achievementSprite, AchievementRewards achievementRewards) {
        this.achievementName = achievementName;
        this.descriptionText = descriptionText;
        this.achievementId = achievementId;
        this.achievementSprite = achievementSprite;
        this.achievementRewards = achievementRewards;
    }
}
