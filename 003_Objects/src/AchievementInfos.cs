using System;
using System.Collections.Generic;
using GooseGoosePlugin.Engine.Firebase.Functions.Auth.Model;

[Serializable]
public class AchievementInfos
{
    /// <summary>
    /// Maps a string key to that game's achievements.
    /// </summary>
    public Dictionary<string, GameAchievements> achievementInfos;
}
