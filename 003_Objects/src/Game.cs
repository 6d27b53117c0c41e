using UnityEngine;

/// <summary>
/// The game as a whole: the kinds of game played, the local player's display settings, and the
/// game's log.
/// </summary>
public static partial class Game
{
    /// <summary>The kind of game being played.</summary>
    public enum type
    {
        classic,
        party
    }

    /// <summary>The local player's settings.</summary>
    public static PlayerSettings Player { get; } = new PlayerSettings();

    public static void Log(string message) => Debug.Log(message);

    /// <summary>The local player's display settings, kept in the player prefs.</summary>
    public class PlayerSettings
    {
        private const string DARK_MODE_KEY = "Game.Player.DarkMode";

        /// <summary>Whether the dark look is chosen for panels that have one.</summary>
        public bool DarkMode
        {
            get => PlayerPrefs.GetInt(DARK_MODE_KEY, 0) == 1;
            set => PlayerPrefs.SetInt(DARK_MODE_KEY, value ? 1 : 0);
        }
    }
}
