using System;
using System.Linq;
using Handlers;
using Handlers.SettingsHandler;
using Managers.PlayerManagers;
using Objects.PlayerRoles.Classic;
using UnityEngine;

namespace Host
{
    public static partial class StartSettings
    {
        /// <summary>The modes the lobby's settings panel holds: the host's and the master's (the one it starts on).</summary>
        public static readonly EGameMode[] PanelModes = { EGameMode.Host, EGameMode.Master };

        /// <summary>
        /// The settings panel's roles tab (its button, under the rows) and the page it opens (which takes the clicks on it):
        /// the roles' grid, ten squares a row from its upper left corner.
        /// </summary>
        public static readonly Rect LobbyRolesTab = new Rect(200, 800, 160, 60);
        public static readonly Rect LobbyRolesPage = new Rect(980, 632, 1320, 540);
        public static readonly Rect LobbyRoleGrid = new Rect(980, 632, 1280, 504);
        public static readonly Vector2 LobbyRoleCell = new Vector2(120, 56);
        public static readonly Vector2 LobbyRoleSpacing = new Vector2(8, 8);

        /// <summary>The roles the tab holds a square of, in the grid's order (by name): the classic roles, but the plain
        /// goose and duck that the seats left are dealt.</summary>
        public static readonly RoleType[] LobbyRoles = PlayerRolesManager.RoleMap
            .Where(role => typeof(ClassicRole).IsAssignableFrom(role.Value) && role.Key != RoleType.Goose && role.Key != RoleType.Duck)
            .Select(role => role.Key).OrderBy(role => role.ToString(), StringComparer.Ordinal).ToArray();

        /// <summary>The place of the role's square in the grid.</summary>
        public static Rect LobbyRoleSquare(RoleType role)
        {
            int index = Array.IndexOf(LobbyRoles, role), columns = (int)((LobbyRoleGrid.width + LobbyRoleSpacing.x) / (LobbyRoleCell.x + LobbyRoleSpacing.x));
            return new Rect(LobbyRoleGrid.x - LobbyRoleGrid.width / 2 + LobbyRoleCell.x / 2 + index % columns * (LobbyRoleCell.x + LobbyRoleSpacing.x),
                LobbyRoleGrid.y + LobbyRoleGrid.height / 2 - LobbyRoleCell.y / 2 - index / columns * (LobbyRoleCell.y + LobbyRoleSpacing.y), LobbyRoleCell.x, LobbyRoleCell.y);
        }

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
        /// with three players); the neutrals from none up to two (the neutrals' counter's top), leaving a duck's and a
        /// goose's seat (one with three players); the kill cooldown from 10 to 60 seconds, 30 at first, a row that is on.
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
            if (setting.id == "NumberOfNeutrals")
            {
                counter.minimumValues = Each(_ => 0);
                counter.maximumValues = Each(players => Math.Min(2, Math.Max(0, players - 2)));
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
