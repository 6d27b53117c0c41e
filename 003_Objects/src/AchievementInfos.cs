/*
 * Maps each string key to its set of game achievements.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class AchievementInfos
{
    public Dictionary<string, GameAchievements> achievementInfos;
}
