using System;
using System.Collections.Generic;

/// <summary>
/// The login streak's levels: from how much XP each level starts.
/// </summary>
public class LoginStreakManager : Singleton<LoginStreakManager>
{
    [Serializable]
    public class StreakValue
    {
        public int minXpRange;
        public int levelReq;
    }

    public List<StreakValue> streakValues = new List<StreakValue>();
}
