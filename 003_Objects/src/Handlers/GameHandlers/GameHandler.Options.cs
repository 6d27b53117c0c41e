using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>The game options of float value.</summary>
public enum FloatOptionNames
{
    KillCooldown,
    KillDistance
}

/// <summary>The game options of whole value.</summary>
public enum Int32OptionNames
{
    KillCooldown,
    NumEmergencyMeetings
}

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The options of the running game, by name; an option the room didn't set reads as its default.
    /// </summary>
    public class GameOptions
    {
        private static readonly Dictionary<string, float> defaults = new Dictionary<string, float>
        {
            { nameof(FloatOptionNames.KillCooldown), 30f },
            { nameof(FloatOptionNames.KillDistance), 1.5f },
            { nameof(Int32OptionNames.NumEmergencyMeetings), 1f },
        };

        private readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public float GetFloat(FloatOptionNames option) => Get(option.ToString());

        public int GetNumber(Int32OptionNames option) => (int)Get(option.ToString());

        /// <summary>The option of that name (its default when unset, 0 when it has none).</summary>
        public float GetSetting(string name) => Get(name);

        public void SetFloat(FloatOptionNames option, float value) => values[option.ToString()] = value;

        public void SetNumber(Int32OptionNames option, int value) => values[option.ToString()] = value;

        private float Get(string name) => values.TryGetValue(name, out var v) ? v : defaults.TryGetValue(name, out var d) ? d : 0f;
    }

    /// <summary>
    /// The game's settings: the options of the running game.
    /// </summary>
    public partial class GameSettingsHandler
    {
        public GameOptions CurrentOptions { get; } = new GameOptions();

        public GameOptions GetCurrentGameOptions() => CurrentOptions;

        /// <summary>The setting of that id, as a value of the enum T.</summary>
        public T GetSettingAsEnum<T>(string settingId) where T : struct, Enum =>
            (T)Enum.ToObject(typeof(T), (int)CurrentOptions.GetSetting(settingId));
    }

    /// <summary>
    /// The local player as the game handler sees it: its entities (its player and those it controls).
    /// </summary>
    public class LocalPlayerEntities
    {
        public IEnumerable<PlayerHandlers.PlayableEntity> Entities =>
            PlayerHandlers.PlayableEntity.PlayableEntities.Values.Where(e => e != null && e.IsLocal).ToList();
    }

    public partial class GameHandler
    {
        internal static readonly GameSettingsHandler settings = new GameSettingsHandler();

        /// <summary>The options of the running game.</summary>
        public static GameOptions Options => settings.CurrentOptions;

        public GameSettingsHandler SettingsHandler => settings;

        public LocalPlayerEntities LocalPlayer { get; } = new LocalPlayerEntities();
    }
}
