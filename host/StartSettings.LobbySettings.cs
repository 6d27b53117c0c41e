using System;
using System.Linq;
using Handlers;
using Handlers.SettingsHandler;
using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The modes the lobby's settings panel holds: the host's and the master's (the one it starts on).</summary>
        public static readonly EGameMode[] PanelModes = { EGameMode.Host, EGameMode.Master };

        /// <summary>
        /// The game's modes asset ("GameModes" in the resources, which the settings panel holds too): each role's place
        /// in the win-chance order moved by none.
        /// </summary>
        public static GameModesData SettingsModes()
        {
            var modes = ScriptableObject.CreateInstance<GameModesData>();
            foreach (RoleType role in Enum.GetValues(typeof(RoleType)).Cast<RoleType>().Distinct())
                modes.WinChanceIndexOffsets[role] = 0;
            Resources.Add("GameModes", modes);
            return modes;
        }

        /// <summary>The master mode's settings hold, beside the common ones, the kill cooldown (30 s).</summary>
        public static void Apply(GameModeHandler mode)
        {
            if (mode.GameMode != EGameMode.Master) return;
            mode.GameSettings.AdditionalSettings = new[] { "KillCooldown" };
            mode.GameSettings.AdditionalSettingValues = new[] { 30f };
        }

        /// <summary>The roles are sorted by faction, name or difficulty.</summary>
        public static void Apply(CycleSettingHandler sorting)
        {
            sorting.strCollection = new[] { "Faction", "Name", "Difficulty" };
            sorting.clickableLabel.text = "sort";
        }

        /// <summary>
        /// The settings panel's rows, by the player count: the ducks from none up to fewer than half the players (one
        /// with three players); the kill cooldown from 10 to 60 seconds, 30 at first, a row that is on.
        /// </summary>
        public static void Apply(SettingObjectHandler setting, CounterSettingValueHandler counter)
        {
            int[] Each(Func<int, int> bound) => Enumerable.Range(0, 16).Select(bound).ToArray();
            if (setting.id == "NumberOfDucks")
            {
                counter.minimumValues = Each(_ => 0);
                counter.maximumValues = Each(players => Math.Max(0, (players - 1) / 2));
                counter.counter.text = "0";
                return;
            }
            counter.minimumValues = Each(_ => 10);
            counter.maximumValues = Each(_ => 60);
            setting.value = 30f;
            setting.settingEnabled = true;
            counter.counter.text = "30";
        }
    }
}
