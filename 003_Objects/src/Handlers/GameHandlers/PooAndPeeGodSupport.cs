using Handlers.GameHandlers.PlayerHandlers;
using Steamworks;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>The map's shared state: which of the two gods sleeps in it this game.</summary>
    public class AFSManager
    {
        public static AFSManager Instance { get; } = new AFSManager();

        /// <summary>0 for the pootato, 1 for the peetato.</summary>
        public int GodNumber;
    }

    /// <summary>Whether a sabotage is on (or starting or ending) for the local player.</summary>
    public static class SabotageEvent
    {
        public static bool IsActiveOrTransitioning() =>
            PlayerController.LocalPlayerController != null && PlayerController.LocalPlayerController.CurrentSabotage != null;
    }

    /// <summary>The main effects volume (0 to 1), from the player's settings.</summary>
    public class MainAudioHandler
    {
        public static MainAudioHandler Instance { get; } = new MainAudioHandler();

        public float VolumeLevel => PlayerPrefs.GetInt(Handlers.CommonHandlers.ClientSettings.SFX_VOLUME_KEY, 100) / 100f;
    }

    /// <summary>The sleeping gods' switches: SHUTUP keeps them from hearing anyone.</summary>
    public static class PooandPee
    {
        public static bool SHUTUP;
    }

    /// <summary>The player's Steam achievements (none are stored without a Steam client).</summary>
    public static class SteamAchievementsHandler
    {
        /// <summary>Unlocks the achievement (its points are the game's own) and stores it.</summary>
        public static bool UnlockAchievement(string achievementId, int points)
        {
            bool set = SteamUserStats.SetAchievement(achievementId);
            return set && SteamUserStats.StoreStats();
        }
    }
}
