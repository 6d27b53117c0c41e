using UnityEngine;

/// <summary>
/// The local player's profile as kept on this machine: which achievements are earned (kept in
/// the player prefs).
/// </summary>
public static class PlayerProfileManager
{
    private const string ACHIEVEMENT_KEY = "PlayerProfile.Achievement.";

    public static bool GetAchievementStatus(int _achievementId) => PlayerPrefs.GetInt(ACHIEVEMENT_KEY + _achievementId, 0) == 1;

    public static void SetAchievementStatus(int _achievementId, bool _earned)
    {
        PlayerPrefs.SetInt(ACHIEVEMENT_KEY + _achievementId, _earned ? 1 : 0);
        PlayerPrefs.Save();
    }
}
