using UnityEngine;

namespace Global
{
    /// <summary>The game's state the on-screen joystick reads: the camera, the input switches, the player and the last point reached.</summary>
    public static partial class Global
    {
        /// <summary>Set while the joysticks take no input.</summary>
        public static bool AreJoysticksDeactivated;

        /// <summary>Set while the gameplay is halted (a cut scene, a pause).</summary>
        public static bool HaltGameplay;

        /// <summary>The camera in use.</summary>
        public static Camera ActiveCamera => Camera.main;

        /// <summary>The player's object (tagged Player); none outside a level.</summary>
        public static GameObject GetPlayer() => GameObject.FindWithTag("Player");

        /// <summary>The id of the level's last point reached (kept by SetLevelLastPointId).</summary>
        public static string GetLevelLastPointId() => PlayerPrefs.GetString("LevelLastPointId", string.Empty);
    }
}
