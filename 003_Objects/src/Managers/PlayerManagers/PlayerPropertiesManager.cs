/*
 * Reads and writes each player's state as string-valued Photon custom properties and mirrors every
 * change to the other clients. A local change reads the current properties with GetUserProperties,
 * overlays the requested keys, writes the full set back to the local player, and raises event 122
 * carrying the same map. The handler installed by Initialize applies any such payload to the
 * player it names. Spectator entries are stored as a chain of "ls0", "ls1", … keys that the three
 * readers walk until a key is missing.
 */
using System.Collections.Generic;
using UnityEngine;
using ExitGames.Client.Photon;
using System;
using System.Linq;
using Hashtable = ExitGames.Client.Photon.Hashtable;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Purchasing;
using Newtonsoft.Json;
using Handlers.GameHandlers;

namespace Managers.PlayerManagers
{
    public class PlayerPropertiesManager : MonoBehaviour
    {
        /// <summary>
        /// Each call adds another handler to OnPlayerPropertiesReceived, so calling it twice
        /// applies every payload twice. Payloads naming a player who is not in the current room are
        /// dropped with a warning.
        /// </summary>
        public void Initialize()
        {
            RoomManager.Instance.OnPlayerPropertiesReceived += (sender, properties) =>
            {
                if (properties == null)
                {
                    Debug.LogError("[PropertiesManager] Somehow got bad player properties");
                    return;
                }

                // Attempt to parse the properties to a payload
                if (!PropertiesEventPayload.TryParse(properties, out var payload))
                {
                    Debug.LogError("[PropertiesManager] Failed to parse event payload");
                    return;
                }

                var player = PhotonNetwork.CurrentRoom.GetPlayer(payload.PlayerId);

                if (player == null)
                {
                    Debug.LogWarning("[PropertiesManager] Player could not be found");
                    return;
                }

                player.SetCustomProperties(payload.Properties.ToHashtable());

                Debug.Log("[PropertiesManager] Finished updating");
            };
        }

        /// <summary>
        /// Each single-field helper goes through ChangeUserProperties, which rewrites and
        /// rebroadcasts the whole property set, not just the one key.
        /// </summary>
        public void ChangeReadyState(int state)
        {
            var properties = new Dictionary<string, string> { { Key.P_PLAYERSTATE, $"{state}" } };

            ChangeUserProperties(properties);
        }

        public void ChangeNoMicMode(bool state)
        {
            var properties = new Dictionary<string, string> { { Key.P_NOMICMODE, state.ToString().ToLower() } };

            ChangeUserProperties(properties);
        }

        public void ChangePetUsage(bool canUsePet)
        {
            var properties = new Dictionary<string, string> { { Key.P_CANUSEPET, canUsePet.ToString().ToLower() } };

            ChangeUserProperties(properties);
        }

        public void ChangeUserTag(string newUserTag)
        {
            var properties = new Dictionary<string, string>
            {
                { Key.P_USERTAG, newUserTag }
            };

            ChangeUserProperties(properties);
        }

        public void ChangeFlightPass(string flightPassId)
        {
            var properties = new Dictionary<string, string>
            {
                { Key.P_FLIGHTPASSID, flightPassId }
            };

            ChangeUserProperties(properties);
        }

        /// <summary>
        /// Builds the full property map from the current local values, so keys not named in
        /// deltaChange keep their current values. Delta entries then overwrite the matching map
        /// entries or add new ones.
        /// </summary>
        public void ChangeUserProperties(Dictionary<string, string> deltaChange)
        {
            var properties = GetUserProperties();

            var propertyMap = new Dictionary<string, string>
            {
                { Key.P_PLAYERSTATE, $"{(int)properties.playerState}" },
                { Key.P_MAP, properties.map },
                { Key.P_NICKNAME, properties.nickname },
                { Key.P_NOMICMODE, properties.noMicMode.ToString().ToLower() },
                { Key.P_CANUSEPET, properties.canUsePet.ToString().ToLower() },
                { Key.P_USERTAG, properties.userTag },
                { Key.P_FLIGHTPASSID, properties.selectedFlightPass },
                { Key.P_SIMULATION, $"{properties.simulationAllowed}" },
                { Key.P_IS_BOT, properties.IsBot ? "1" : "0" }
            };

            foreach ((string key, string value) in deltaChange)
            {
                propertyMap[key] = value;
            }

            // The spectator chain is rebuilt on every call. "ls0" is always empty, which the
            // readers skip, and the entries follow it. For two spectators it produces ls0 "", ls1
            // "id1,3", ls2 "id2,0", and then ls3 null.
            int spectatorIndex = 0;

            propertyMap.Add("ls" + spectatorIndex++, "");

            foreach (var spectatorInfo in properties.spectatorInfos)
            {
                Debug.LogWarning("Adding spectator info");
                propertyMap.Add("ls" + spectatorIndex++, spectatorInfo.playerId + "," + spectatorInfo.iosSpectatorIndex);
            }

            // In Photon, setting a custom property to null removes that key, so the slot after the
            // last entry is deleted and the readers' ContainsKey loop stops there.
            propertyMap.Add("ls" + spectatorIndex++, null);

            // sanctionOnReconnect from GetUserProperties is always false for the local player, so
            // ClearUnused always receives false here.
            PhotonNetwork.LocalPlayer.SetCustomProperties(propertyMap.ToHashtable().ClearUnused(properties.sanctionOnReconnect));

            // Event 122 goes reliably to every other client with the same map, including the ls
            // chain. On their side, the Initialize handler applies it to this player's properties.
            PhotonNetwork.RaiseEvent(122,
                                     new PropertiesEventPayload(PhotonNetwork.LocalPlayer.UserId, propertyMap).ToHashtable(),
                                     new RaiseEventOptions { Receivers = ReceiverGroup.Others },
                                     SendOptions.SendReliable);
        }

        /// <summary>
        /// Sends four separate property updates and four events: pet usage, user tag, flight pass,
        /// then the combined block. Each one rereads the properties written by the previous one.
        /// The saved flight pass falls back to "613", the same default the readers use.
        /// </summary>
        public void BaseUserProperties(string map,
                                       string nickname,
                                       string noMicMode,
                                       bool usedRoomCode = false)
        {
            ChangePetUsage(PropertyManager.GetCanUsePet());

            ChangeUserTag(PropertyManager.UserTag);
            ChangeFlightPass(Saver.GetString("flightpass") ?? "613");

            ChangeUserProperties(new Dictionary<string, string>
            {
                { Key.P_MAP, map },
                { Key.P_NICKNAME, nickname },
                { Key.P_NOMICMODE, $"{noMicMode}" },
                { Key.P_PLAYERSTATE, $"{(int)EPlayerState.PLAYING}" },
                { Key.P_SIMULATION, Saver.GetInt(Key.simulationConfig + Validation.startWorldKey).ToString() },
                { Key.P_IS_BOT, GarraDor.Settings.GetBoolValue("IS_BOT_ACC") ? "1" : "0" }
            });
        }

        /// <summary>
        /// Only returns the map; nothing is written to Photon. The nickname comes from the
        /// spot-match name when Validation.IsSpotMatch() is true, otherwise from the account name,
        /// passed through PlayerNameTags.
        /// </summary>
        public Dictionary<string, string> BaseProperties()
        {
            string nickname = ServiceHandler.GetInterface<PlayerNameTags>()
                                   .GetPlayerName(Validation.IsSpotMatch() ? GameHandler.Instance.CurrentSpotMatch.thisPlayerName : ApiManager.Singleton.AccountData.name);

            string noMicMode = "";
            string map = $"{Saver.GetInt("startingPlanet")}";
            bool usedRoomCode = PropertyManager.GetUsedRoomCode();

            return new Dictionary<string, string>
            {
                { Key.P_NICKNAME, nickname },
                { Key.P_MAP, map },
                { Key.P_NOMICMODE, noMicMode },
                { Key.P_USEDROOMCODE, $"{usedRoomCode}" }
            };
        }

        /// <summary>
        /// A null result from BasePropertyManager falls back to the local player's Photon property,
        /// or to defaultValue, converted with Convert.ToString.
        /// </summary>
        public static string FallbackLegacyProperty(string key, string defaultValue)
        {
            var propertyManager = new BasePropertyManager();

            string result = propertyManager.Get<string>(key);

            if (result == null)
            {
                Debug.Log($"Key {key} not found in v3 style, falling back to v2 implementation");
                result = System.Convert.ToString(PhotonNetwork.LocalPlayer.CustomProperties.GetValueOrDefault(key, defaultValue));
            }

            return result;
        }

        /// <summary>
        /// A stored 0 cannot be told apart from a missing key here, so a real 0 also falls back to
        /// the Photon property or defaultValue.
        /// </summary>
        public static int FallbackLegacyProperty(string key, int defaultValue)
        {
            var propertyManager = new BasePropertyManager();

            int result = propertyManager.Get<int>(key);

            if (result == 0)
            {
                Debug.Log($"Key {key} not found in v3 style, falling back to v2 implementation");
                result = System.Convert.ToInt32(PhotonNetwork.LocalPlayer.CustomProperties.GetValueOrDefault(key, defaultValue));
            }

            return result;
        }

        /// <summary>
        /// Speaks for another player: only the event is raised, and nothing is written to the local
        /// player. The receivers' Initialize handler writes the map into playerId's properties. The
        /// bot flag and spectator chain are not included.
        /// </summary>
        public void ChangeRemoteUserProperties(string playerId,
                                               PlayerProperties playerProperties)
        {
            var propertyMap = new Dictionary<string, string>
            {
                { Key.P_PLAYERSTATE, $"{(int)playerProperties.playerState}" },
                { Key.P_MAP, playerProperties.map },
                { Key.P_NICKNAME, playerProperties.nickname },
                { Key.P_NOMICMODE, playerProperties.noMicMode.ToString().ToLower() },
                { Key.P_CANUSEPET, playerProperties.canUsePet.ToString().ToLower() },
                { Key.P_USERTAG, playerProperties.userTag },
                { Key.P_FLIGHTPASSID, playerProperties.selectedFlightPass },
                { Key.P_SIMULATION, $"{playerProperties.simulationAllowed}" },
            };

            PhotonNetwork.RaiseEvent(122,
                                     new PropertiesEventPayload(playerId, propertyMap).ToHashtable(),
                                     new RaiseEventOptions { Receivers = ReceiverGroup.Others },
                                     SendOptions.SendReliable);
        }

        /// <summary>
        /// Parses the local player's properties, with a default for every missing key. int.Parse
        /// throws on a stored state or simulation value that is not numeric.
        /// </summary>
        public PlayerProperties GetUserProperties()
        {
            var properties = PhotonNetwork.LocalPlayer.CustomProperties;

            var map = (string)properties.GetValueOrDefault(Key.P_MAP, "0");
            var nickname = (string)properties.GetValueOrDefault(Key.P_NICKNAME, PropertyManager.PlayerNick);
            var navMode = $"{properties.GetValueOrDefault(Key.P_NAVMODE, 1)}";
            var flightPassId = (string)properties.GetValueOrDefault(Key.P_FLIGHTPASSID, "613");

            // The bot flag is true if either the IS_BOT_ACC setting or the stored "1" says so.
            var isBot = GarraDor.Settings.GetBoolValue("IS_BOT_ACC") || (string)properties.GetValueOrDefault(Key.P_IS_BOT, "0") == "1";

            int playerState = int.Parse(((string)properties.GetValueOrDefault(Key.P_PLAYERSTATE, "1")) ?? "1");

            int simulation = int.Parse(((string)properties.GetValueOrDefault(Key.P_SIMULATION, "1")) ?? "1");

            bool noMicMode = ((string)properties.GetValueOrDefault(Key.P_NOMICMODE, "false")) == "true";
            bool canUsePet = ((string)properties.GetValueOrDefault(Key.P_CANUSEPET, "false")) == "true";

            var userTag = (string)properties.GetValueOrDefault(Key.P_USERTAG, "");

            var spectInfos = new List<SpectatorInitPlayerInfo>();

            // Walks "ls0", "ls1", … until a key is missing, skips empty values, and splits each
            // "playerId,index" entry. For example, "p7,2" gives player p7 at spectator index 2. An
            // entry without a comma throws when info[1] is read.
            for (int i = 0; properties.ContainsKey("ls" + i); i++)
            {
                var propertyValue = (string)properties.GetValueOrDefault("ls" + i, "");

                if (propertyValue == "")
                {
                    continue;
                }

                var info = propertyValue.Split(",");

                spectInfos.Add(new SpectatorInitPlayerInfo()
                {
                    playerId = info[0],
                    iosSpectatorIndex = int.Parse(info[1])
                });
            }

            return new PlayerProperties
            {
                playerState = (EPlayerState)playerState,
                map = map,
                nickname = nickname,
                navMode = navMode,
                noMicMode = noMicMode,
                canUsePet = canUsePet,
                userTag = userTag,
                selectedFlightPass = flightPassId,
                simulationAllowed = simulation,
                IsBot = isBot,
                spectatorInfos = spectInfos.ToArray(),
                sanctionOnReconnect = false
            };
        }

        /// <summary>
        /// Same parsing as GetUserProperties for a room member. The differences are an empty
        /// default nickname, no settings-based bot flag, and sanctionOnReconnect read from the bool
        /// property. It assumes the player is in the current room.
        /// </summary>
        public PlayerProperties GetRemoteUserProperties(string player)
        {
            var properties = PhotonNetwork.CurrentRoom.GetPlayer(player).CustomProperties;

            var map = (string)properties.GetValueOrDefault(Key.P_MAP, "0");
            var nickname = (string)properties.GetValueOrDefault(Key.P_NICKNAME, "");
            var navMode = $"{properties.GetValueOrDefault(Key.P_NAVMODE, 1)}";
            var flightPassId = (string)properties.GetValueOrDefault(Key.P_FLIGHTPASSID, "613");

            var isBot = (string)properties.GetValueOrDefault(Key.P_IS_BOT, "0") == "1";

            int playerState = int.Parse(((string)properties.GetValueOrDefault(Key.P_PLAYERSTATE, "1")) ?? "1");

            int simulation = int.Parse(((string)properties.GetValueOrDefault(Key.P_SIMULATION, "1")) ?? "1");

            bool sanctionOnReconnect = (bool)properties.GetValueOrDefault(Key.P_SANCTIONONRECONNECT, false);

            bool noMicMode = ((string)properties.GetValueOrDefault(Key.P_NOMICMODE, "false")) == "true";
            bool canUsePet = ((string)properties.GetValueOrDefault(Key.P_CANUSEPET, "false")) == "true";

            var userTag = (string)properties.GetValueOrDefault(Key.P_USERTAG, "");

            var spectInfos = new List<SpectatorInitPlayerInfo>();

            for (int i = 0; properties.ContainsKey("ls" + i); i++)
            {
                var propertyValue = (string)properties.GetValueOrDefault("ls" + i, "");

                if (propertyValue == "")
                {
                    continue;
                }

                var info = propertyValue.Split(",");

                spectInfos.Add(new SpectatorInitPlayerInfo()
                {
                    playerId = info[0],
                    iosSpectatorIndex = int.Parse(info[1])
                });
            }

            return new PlayerProperties
            {
                playerState = (EPlayerState)playerState,
                map = map,
                nickname = nickname,
                navMode = navMode,
                noMicMode = noMicMode,
                canUsePet = canUsePet,
                userTag = userTag,
                selectedFlightPass = flightPassId,
                simulationAllowed = simulation,
                IsBot = isBot,
                spectatorInfos = spectInfos.ToArray(),
                sanctionOnReconnect = sanctionOnReconnect

            };
        }

        /// <summary>
        /// Returns one record per room member except the local actor, in the order of the room's
        /// player keys. Unlike GetRemoteUserProperties, navMode is cast as a string with a
        /// "NAVMESH" default.
        /// </summary>
        public List<PlayerProperties> GetAllRemoteUserProperties()
        {
            var remoteUserProperties = new List<PlayerProperties>();

            foreach (var i in PhotonNetwork.CurrentRoom.Players.Keys)
            {
                if (i == PhotonNetwork.LocalPlayer.ActorNumber)
                {
                    continue;
                }

                var properties = PhotonNetwork.CurrentRoom.GetPlayer(i).CustomProperties;

                var map = (string)properties.GetValueOrDefault(Key.P_MAP, "0");
                var nickname = (string)properties.GetValueOrDefault(Key.P_NICKNAME, "");
                var navMode = (string)properties.GetValueOrDefault(Key.P_NAVMODE, "NAVMESH");
                var flightPass = (string)properties.GetValueOrDefault(Key.P_FLIGHTPASSID, "613");

                var isBot = (string)properties.GetValueOrDefault(Key.P_IS_BOT, "0") == "1";
                int playerState = int.Parse(((string)properties.GetValueOrDefault(Key.P_PLAYERSTATE, "1")) ?? "1");

                int simulation = int.Parse(((string)properties.GetValueOrDefault(Key.P_SIMULATION, "1")) ?? "1");

                bool sanctionOnReconnect = (bool)properties.GetValueOrDefault(Key.P_SANCTIONONRECONNECT, false);

                bool noMicMode = ((string)properties.GetValueOrDefault(Key.P_NOMICMODE, "false")) == "true";
                bool canUsePet = ((string)properties.GetValueOrDefault(Key.P_CANUSEPET, "false")) == "true";

                var userTag = (string)properties.GetValueOrDefault(Key.P_USERTAG, "");

                var spectInfos = new List<SpectatorInitPlayerInfo>();

                for (int j = 0; properties.ContainsKey("ls" + j); j++)
                {
                    var propertyValue = (string)properties.GetValueOrDefault("ls" + j, "");

                    if (propertyValue == "")
                    {
                        continue;
                    }

                    var info = propertyValue.Split(",");

                    spectInfos.Add(new SpectatorInitPlayerInfo()
                    {
                        playerId = info[0],
                        iosSpectatorIndex = int.Parse(info[1])
                    });
                }

                var props = new PlayerProperties
                {
                    playerState = (EPlayerState)playerState,
                    map = map,
                    nickname = nickname,
                    navMode = navMode,
                    noMicMode = noMicMode,
                    canUsePet = canUsePet,
                    userTag = userTag,
                    selectedFlightPass = flightPass,
                    simulationAllowed = simulation,
                    IsBot = isBot,
                    spectatorInfos = spectInfos.ToArray(),
                    sanctionOnReconnect = sanctionOnReconnect
                };

                remoteUserProperties.Add(props);
            }

            return remoteUserProperties;
        }

        /// <summary>
        /// The local player's record is appended last, after all remote players.
        /// </summary>
        public List<PlayerProperties> GetAllUserProperties()
        {
            var propertiesList = GetAllRemoteUserProperties();

            propertiesList.Add(GetUserProperties());

            return propertiesList;
        }
    }
}
