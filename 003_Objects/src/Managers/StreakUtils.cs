using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The player's streak of games with one role, kept across runs.
    /// </summary>
    public class StreakUtils : Singleton<StreakUtils>
    {
        public void UpdatePrefs(RoleType role)
        {
            int streak = PlayerPrefs.GetInt("StreakRole", -1) == (int)role ? PlayerPrefs.GetInt("StreakCount", 0) + 1 : 1;
            PlayerPrefs.SetInt("StreakRole", (int)role);
            PlayerPrefs.SetInt("StreakCount", streak);
        }
    }
}
