using System;
using System.Collections.Generic;

namespace Managers.GameManagers
{
    /// <summary>
    /// The base options of the game's logic.
    /// </summary>
    public class BaseGameOptions
    {
        /// <summary>The chance (0 to 100) that the impostors see the roles.</summary>
        public int ImpostorSeeRoles = 50;

        /// <summary>Seconds between two kills.</summary>
        public float KillCooldown = 30f;
    }

    /// <summary>
    /// The options of the game's logic.
    /// </summary>
    public class LogicOptions
    {
        public BaseGameOptions BaseOptions = new BaseGameOptions();

        public BaseGameOptions GetCurrentBaseGameOptions() => BaseOptions;
    }

    /// <summary>
    /// The minigame modifiers the room plays with.
    /// </summary>
    public class MiniGameModifiers
    {
        public readonly Dictionary<GameManager.MiniGameModifier, bool> Modifiers = new Dictionary<GameManager.MiniGameModifier, bool>();
    }

    /// <summary>
    /// Values the client keeps for the match, by key.
    /// </summary>
    public class LocalValueCache
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public void Set(string key, object value) => values[key] = value;

        public bool TryGetValue<T>(string key, out T value)
        {
            if (values.TryGetValue(key, out var stored) && stored is T typed)
            {
                value = typed;
                return true;
            }

            value = default;
            return false;
        }
    }

    /// <summary>
    /// The client's caches.
    /// </summary>
    public class GameCache
    {
        public LocalValueCache LocalCache { get; } = new LocalValueCache();
    }

    public partial class GameManager
    {
        /// <summary>The modifiers a room may play with.</summary>
        public enum MiniGameModifier
        {
            EmergencyButtonTasks
        }

        /// <summary>Whether hide and seek runs (a medium's seance starts it), and since when.</summary>
        public bool IsHideAndSeek;
        public DateTime TimeHideAndSeekStarted;

        public LogicOptions LogicOptions { get; } = new LogicOptions();

        public MiniGameModifiers MiniGameModifiers { get; } = new MiniGameModifiers();

        public GameCache Cache { get; } = new GameCache();
    }
}
