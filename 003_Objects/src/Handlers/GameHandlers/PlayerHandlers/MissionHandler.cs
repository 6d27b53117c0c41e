using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public enum MissionType
    {
        BASIC_KEY
    }

    /// <summary>
    /// The player's missions; a completed one is kept in the device's preferences under its name.
    /// </summary>
    public static class MissionHandler
    {
        public static bool HasMissionBeenCompleted(MissionType mission) => PlayerPrefs.GetInt("Mission_" + mission, 0) == 1;
    }
}
