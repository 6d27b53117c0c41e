using System.Linq;
using Objects;
using Photon.Pun;
using UnityEngine;
using Velnodex;

namespace Handlers.SettingsHandler
{
    /// <summary>The game's shared state, as the settings screens read it.</summary>
    public static class G
    {
        /// <summary>
        /// The room's settings as the help panel reads them: the mode, the players, the chances of
        /// the ducks, the neutrals and each role, what is generated, the map and the room code.
        /// </summary>
        public class RoomSettingsView
        {
            /// <summary>The room's settings, or the player's own outside a room.</summary>
            private static GameSettings Settings => RoomClient.CurrentRoom?.GameSettings ?? PlayerDataManager.PlayerData.Settings;

            public EGameMode GameMode => Settings.CurrentGameMode;
            public int PlayersNumber => Settings.MaxPlayers;
            public string RoomCode => PhotonNetwork.CurrentRoom?.Name ?? string.Empty;
            public EMap CURRENT_MAP => MapManager.CurrentMap;
            /// <summary>No map is chosen: the help covers every map.</summary>
            public bool ALL_MAPS_HELP_INFO => Settings.CurrentGameMap == EGameMap.TBD;

            public float DUCK_CHANCE => Settings.MaxPlayers > 0 ? (float)Settings.NumberOfImposters / Settings.MaxPlayers : 0f;
            public float NEUTRAL_CHANCE => Settings.MaxPlayers > 0 ? (float)Settings.NumberOfNeutralTeamRoles / Settings.MaxPlayers : 0f;
            public bool DUCK_GENERATE => Settings.NumberOfDucks > 0;
            public bool NEUTRAL_GENERATE => Settings.NumberOfNeutrals > 0;
            public bool CHAOS_DUCK_GENERATE => GameMode == EGameMode.Chaos && DUCK_GENERATE;
            public bool CHAOS_NEUTRAL_GENERATE => GameMode == EGameMode.Chaos && NEUTRAL_GENERATE;
            public bool TEAMS_GENERATE => Settings.NumberOfCitizenTeamRoles > 0;
            /// <summary>A random role may be dealt.</summary>
            public bool RANDOM_DUCK => (Settings.GetRoleSetting(RoleType.Random)?.NumOfRolePointsNeeded ?? 0) > 0;

            /// <summary>The role's share of all the role points dealt.</summary>
            public float GetRoleChance(RoleType type)
            {
                int total = Settings.RoleSettings.Sum(r => r.NumOfRolePointsNeeded);
                var role = Settings.GetRoleSetting(type);
                return total > 0 && role != null ? (float)role.NumOfRolePointsNeeded / total : 0f;
            }

            /// <summary>The settings panel that shows the modes exists.</summary>
            public bool GamemodeScreenAvailable() => NewSettingsPanelHandler.HasInstance;

            /// <summary>The mode's handler on the settings panel, or none.</summary>
            public Transform GetGamemodeTransform(EGameMode mode) =>
                NewSettingsPanelHandler.HasInstance && NewSettingsPanelHandler.Instance.allGameModeHandlers != null
                && NewSettingsPanelHandler.Instance.allGameModeHandlers.TryGetValue(mode, out var handler) ? handler.transform : null;
        }

        public static readonly RoomSettingsView Sett = new RoomSettingsView();
    }
}
