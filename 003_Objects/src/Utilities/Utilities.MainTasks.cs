using UnityEngine;

namespace Utilities
{
    public static partial class Utilities
    {
        /// <summary>Whether the main task is achieved (kept in PlayerPrefs).</summary>
        public static bool CreateTaskAchieved(MainTasks task) => PlayerPrefs.GetInt("MainTask_" + (int)task, 0) == 1;

        /// <summary>The main task is achieved.</summary>
        public static void NotifyTaskAchieved(MainTasks task)
        {
            PlayerPrefs.SetInt("MainTask_" + (int)task, 1);
            PlayerPrefs.Save();
        }
    }
}
