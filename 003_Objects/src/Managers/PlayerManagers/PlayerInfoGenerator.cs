/*
 * Builds PlayableEntityInfo objects from the Photon custom properties that PlayerPropertiesManager
 * parses. Each player record is filled with the spectator entries listed in that player's
 * properties, and the last entry of spectatorPlayerInfo is stamped with the player's current team
 * from Teams and a dead flag. GeneratePlayerInfo adds item and game-mode extras and asks
 * AssetBundlesHandler for theme, effect and gate URLs taken from the room's per-player properties.
 * The list helpers read players already held by RoomManager and refresh their team before
 * filtering or picking one at random.
 */
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;

namespace Managers.PlayerManagers
{
    public static class PlayerInfoGenerator
    {
        /// <summary>
        /// Same construction as the start of GeneratePlayerInfo, without the backpack, game-mode,
        /// cosmetic and user-tag extras.
        /// </summary>
        public static PlayableEntityInfo GenerateChangedPlayerInfo(string playerId)
        {
            var pp = GarraDor.PlayerPropertiesManager.GetRemoteUserProperties(playerId);

            var playerInfo = new PlayableEntityInfo(pp, playerId, GetInitPlayerPropertiesFromSpectatorInfo(pp.spectatorInfos));

            // Every pass writes the team of playerId itself into the last spectatorPlayerInfo
            // entry. With no spectator entries the loop does not run, and that entry keeps
            // whatever the constructor set. Indexing Count - 1 assumes the constructor left at
            // least one entry.
            foreach (var spectatorInitPlayerInfo in pp.spectatorInfos)
            {
                if (spectatorInitPlayerInfo.playerId == playerId) playerInfo.iosSpectatorIndex = spectatorInitPlayerInfo.iosSpectatorIndex;
                var currentTeam = Teams.GetTeam(playerId);

                playerInfo.spectatorPlayerInfo[playerInfo.spectatorPlayerInfo.Count - 1].currentTeam = currentTeam;
                playerInfo.spectatorPlayerInfo[playerInfo.spectatorPlayerInfo.Count - 1].isDead = currentTeam == TeamType.Spectators;
            }

            return playerInfo;
        }

        public static PlayableEntityInfo GeneratePlayerInfo(string playerId)
        {
            var pp = GarraDor.PlayerPropertiesManager.GetRemoteUserProperties(playerId);

            var playerInfo = new PlayableEntityInfo(pp, playerId, GetInitPlayerPropertiesFromSpectatorInfo(pp.spectatorInfos));

            foreach (var spectatorInitPlayerInfo in pp.spectatorInfos)
            {
                if (spectatorInitPlayerInfo.playerId == playerId) playerInfo.iosSpectatorIndex = spectatorInitPlayerInfo.iosSpectatorIndex;
                var currentTeam = Teams.GetTeam(playerId);

                playerInfo.spectatorPlayerInfo[playerInfo.spectatorPlayerInfo.Count - 1].currentTeam = currentTeam;
                playerInfo.spectatorPlayerInfo[playerInfo.spectatorPlayerInfo.Count - 1].isDead = currentTeam == TeamType.Spectators;
            }

            // The "bd0" backpack item copies LevelManager's tree value into extraInfo.robux.
            var item = Inventory.BackpackItem;

            if (item.isActive && item.itemId.Id() == "bd0")
            {
                playerInfo.extraInfo.robux = LevelManager.Instance.GetTreeValue();
            }

            // For the "bdb" and "bdd" game modes, the value stored is
            // BehindTimeManager.lastUpdateTime minus the current Time.time; it is negative once
            // that time has passed.
            if (playerInfo.extraInfo.gameMode is { itemId: "bdb" } or { itemId: "bdd" })
            {
                playerInfo.extraInfo.behindTimeRemaining = BehindTimeManager.lastUpdateTime - Time.time;
            }

            // AI players return here without cosmetics or a user tag, because the lookups below
            // need a Photon player in the current room.
            if (playerInfo.IsAi()) return playerInfo;

            // The "th", "e" and "g" room properties hold the selected theme, effect and gate ids.
            // Each URL is only assigned inside the DownloadAsset callback, so it is set when that
            // callback runs, not by this line.
            playerInfo.ActiveTheme = (string)PhotonNetwork.CurrentRoom.GetPlayer(playerId).CustomProperties.GetValueOrDefault("th", null);

            if (playerInfo.ActiveTheme != null)
            {
                AssetBundlesHandler.DownloadAsset(playerInfo.ActiveTheme, AssetBundlesHandler.Type.Theme, asset => { playerInfo.ThemeURL = asset.AssetUrl; });
            }

            playerInfo.ActiveEffect = (string)PhotonNetwork.CurrentRoom.GetPlayer(playerId).CustomProperties.GetValueOrDefault("e", null);

            if (playerInfo.ActiveEffect != null)
            {
                AssetBundlesHandler.DownloadAsset(playerInfo.ActiveEffect, AssetBundlesHandler.Type.Effect, asset => { playerInfo.EffectURL = asset.AssetUrl; });
            }

            playerInfo.ActiveGate = (string)PhotonNetwork.CurrentRoom.GetPlayer(playerId).CustomProperties.GetValueOrDefault("g", null);

            if (playerInfo.ActiveGate != null)
            {
                AssetBundlesHandler.DownloadAsset(playerInfo.ActiveGate, AssetBundlesHandler.Type.Gate, asset => { playerInfo.GateURL = asset.AssetUrl; });
            }

            // A missing tag is stored as an empty string rather than null.
            playerInfo.extraInfo.userTag = pp.userTag ?? "";

            return playerInfo;
        }

        /// <summary>
        /// Builds one record per spectator entry, keyed by PlayerId, each with its spectator index
        /// and current team. Dictionary.Add throws if the same player id appears twice in info.
        /// </summary>
        public static Dictionary<string, PlayableEntityInfo> GetInitPlayerPropertiesFromSpectatorInfo(SpectatorInitPlayerInfo[] info)
        {
            var result = new Dictionary<string, PlayableEntityInfo>();

            foreach (SpectatorInitPlayerInfo spectatorInitPlayerInfo in info)
            {
                var playerInfo = GarraDor.PlayerPropertiesManager.GetRemoteUserProperties(spectatorInitPlayerInfo.playerId);
                var pInfo = new PlayableEntityInfo(playerInfo, spectatorInitPlayerInfo.playerId);

                pInfo.iosSpectatorIndex = spectatorInitPlayerInfo.iosSpectatorIndex;
                var currentTeam = Teams.GetTeam(spectatorInitPlayerInfo.playerId);

                pInfo.spectatorPlayerInfo[pInfo.spectatorPlayerInfo.Count - 1].currentTeam = currentTeam;
                pInfo.spectatorPlayerInfo[pInfo.spectatorPlayerInfo.Count - 1].isDead = currentTeam == TeamType.Spectators;

                result.Add(pInfo.PlayerId, pInfo);
            }

            return result;
        }

        /// <summary>
        /// Reads players from RoomManager rather than Photon. includeAIs false drops any player
        /// whose extra info has npcSettings set. Players with no spectator entries are logged and
        /// skipped, so the indexing below never runs on an empty list.
        /// </summary>
        public static List<PlayableEntityInfo> GenerateAllPlayersInfo(bool includeAIs)
        {
            var playersInfo = new List<PlayableEntityInfo>();
            var players = RoomManager.Instance.Players();

            foreach (var (key, value) in players)
            {
                if (!includeAIs && value.GetExtraInfo().npcSettings != null)
                {
                    continue;
                }

                if (value.GetPlayerInfo().spectatorPlayerInfo.Count == 0)
                {
                    Debug.LogError("[PlayerInfoGenerator] SpectatorPlayerInfo is 0, please check to see if the implementation is accurate.");
                    continue;
                }

                var pInfo = value.GetPlayerInfo();
                // Refreshes the team on the record returned by GetPlayerInfo before it is added,
                // so the callers below filter on the current team.
                pInfo.spectatorPlayerInfo[pInfo.spectatorPlayerInfo.Count - 1].currentTeam = Teams.GetTeam(pInfo.PlayerId);

                playersInfo.Add(pInfo);
            }

            return playersInfo;
        }

        /// <summary>
        /// Alive means the last spectator entry is not on the Spectators team; AIs are included.
        /// </summary>
        public static List<PlayableEntityInfo> GenerateAllAlivePlayersInfo()
        {
            return GenerateAllPlayersInfo(includeAIs: true).FindAll(pInfo => pInfo.spectatorPlayerInfo[pInfo.spectatorPlayerInfo.Count - 1].currentTeam != TeamType.Spectators);
        }

        /// <summary>
        /// Random.Range with ints excludes the upper bound, so every index from 0 to Count - 1 can
        /// be chosen. Returns null when the filter leaves nobody, for example when every player is
        /// a spectator and includeSpectators is false.
        /// </summary>
        public static PlayableEntityInfo GenerateRandomPlayerInfo(bool includeSpectators)
        {
            var playersInfo = GenerateAllPlayersInfo(includeAIs: true)
                .FindAll(pInfo => includeSpectators || pInfo.spectatorPlayerInfo[pInfo.spectatorPlayerInfo.Count - 1].currentTeam != TeamType.Spectators);

            if (playersInfo.Count == 0)
            {
                return null;
            }

            var player = playersInfo[Random.Range(0, playersInfo.Count)];

            Debug.Log($"[PlayerInfoGenerator] GenerateRandomPlayerInfo randomly selected player {player.DisplayName}");

            return player;
        }
    }
}
