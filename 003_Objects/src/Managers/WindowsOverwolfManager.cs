/*
 * Reports match state and game events to the OwGameEventsDllWrapper native library. Initialize
 * opens a handle and sets the initialized flag, and the info setters and event methods return at
 * once while that flag is false; StartGame and Test do not check it. State snapshots are stored
 * with Set under category and key names hashed by MD5Hash, while one-off events go through Call
 * with a JSON payload. Payloads are built as nested Dictionary<string, object> trees from static
 * game state such as PlayerVariables and TaskManager, then turned into text by Jsonify and
 * SerializeValue. Each setter and event method catches and logs its own exceptions, so one failing
 * lookup drops only that report.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using GameAnalyticsSDK;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Objects.PlayerRoles;
using OWGameEvents;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Managers
{
    public class WindowsOverwolfManager : OverwolfManager
    {
        const int OVERWOLF_APP_ID = 0;
        /// <summary>
        /// Native handle filled by Initialize through its out parameter; it stays IntPtr.Zero until
        /// then, which Test checks to decide whether to connect, and every Set and Call passes it
        /// along.
        /// </summary>
        IntPtr HANDLE;
        /// <summary>
        /// These category and key names are never sent as written: each is first run through
        /// MD5Hash with one of the hash keys below, so changing any text here changes the stored
        /// name.
        /// </summary>
        const string PlayerKey = "local_player";
        const string PlayerNicknameKey = "nickname";
        const string PlayerXpKey = "xp";
        const string PlayerLevelKey = "level";
        const string PlayerGoldKey = "gold";
        const string PlayerSilverKey = "silver";
        const string PlayerWhiteTokensKey = "white_tokens";
        const string PlayerGreenTokensKey = "green_tokens";
        const string PlayerBlueTokensKey = "blue_tokens";
        const string PlayerPurpleTokensKey = "purple_tokens";
        const string PlayerYellowTokensKey = "yellow_tokens";
        const string PlayerSeasonalTokensKey = "seasonal_tokens";
        const string AllPlayersKey = "all_players";
        const string PlayersInfo = "roster";
        const string TasksKey = "tasks";
        const string AllTasksKey = "all_tasks";

        /// <summary>
        /// MatchKey is hashed for both category and key in SetMatchInfo, while the other four are
        /// used unhashed as JSON field names inside that payload.
        /// </summary>
        const string MatchKey = "match";
        const string MatchLobbyNameKey = "lobby_name";
        const string MatchLobbyIdKey = "lobby_code";
        const string MatchMapKey = "map";
        const string MatchSettingsKey = "settings";

        public string OLDTASKS = "";
        public string OLDPLAYER = "";
        public string OLDPLAYERS = "";
        public string OLDMATCH = "";
        /// <summary>
        /// Local player's display name, read by SetPlayerInfo, Death and Emergency; nothing in this
        /// class assigns it, so it stays empty until set from outside.
        /// </summary>
        public string nickname = "";
        /// <summary>
        /// HMAC keys for MD5Hash: PlayerHashKey hashes the player and roster names, TaskHashKey the
        /// task and match names, and SabotageHashKey the sabotage value sent by Sabotage.
        /// </summary>
        private static ObscuredString PlayerHashKey = "PLAYER_HASH_KEY";
        private static ObscuredString TaskHashKey = "TASK_HASH_KEY";
        private static ObscuredString SabotageHashKey = "SABOTAGE_HASH_KEY";
        /// <summary>
        /// Maps the sabotage ids Sabotage accepts to display names; an id missing here makes the
        /// indexer throw inside Sabotage, which then logs the exception and sends nothing.
        /// </summary>
        private readonly Dictionary<string, string> SabotageMapping = new Dictionary<string, string>
        {
            { "lights", "Lights" },
            { "oxygen_48k", "O2" },
            { "reactor_core_meltdown", "Reactor" },
            { "fuel_leakage", "Comms" }
        };

        /// <summary>
        /// Call lowercases each member's name to form the event name sent, so MaterialReward goes
        /// out as materialreward and renaming a member changes the event the receiver sees.
        /// </summary>
        private enum OverwolfEvents
        {
            Kill,
            Death,
            Sabotage,
            Emergency,
            Report,
            MatchStart,
            MatchEnd,
            MeetingEnd,
            TaskDone,
            Achievement,
            MaterialReward,
            ChatMessage,
            ButtonPress
        }

        private void LogError(OwGameEventsDllWrapper.OWGameEventsErrors error, string tryingToDo)
        {
        }

        /// <summary>
        /// Stores one info value under a category and key; a non-Success result is passed to
        /// LogError and the method returns normally, so callers never learn of the failure and
        /// nothing is retried.
        /// </summary>
        private void Set(string category, string key, string value)
        {
            var error = new OwGameEventsDllWrapper.OWGameEventsErrors();
            var res = OwGameEventsDllWrapper.SetInfo(HANDLE, category, key, value, out error);
            if (res != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
            {
                LogError(error, $"set<{category}:{key}:{value}>");
            }
        }

        /// <summary>
        /// Sends an event in two native steps, EventInfo then EventCall, with the same lowercased
        /// name and payload. The second step runs even if the first fails, and each failure is
        /// passed to LogError separately. Without data the payload is the empty object {}.
        /// </summary>
        void Call(OverwolfEvents eventType, string data = "{}")
        {
            var resInfo =
                OwGameEventsDllWrapper.EventInfo(HANDLE, eventType.ToString().ToLower(), data, out var errorInfo);
            if (resInfo != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
            {
                LogError(errorInfo, $"call<{eventType}:{data}>");
            }

            var resCall = OwGameEventsDllWrapper.EventCall(HANDLE, eventType.ToString().ToLower(), data,
                out var errorCall);
            if (resCall != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
            {
                LogError(errorCall, $"call<{eventType}:{data}>");
            }
        }

        /// <summary>
        /// Turns one value into JSON text by checking types in this order: null, string, bool,
        /// int/float/double, list-like, then Dictionary&lt;string, object&gt;; anything else, such
        /// as a long, becomes null. Strings must be tested before the list case because string is
        /// itself IEnumerable and would otherwise be written as an array of characters.
        /// </summary>
        private static string SerializeValue(object obj)
        {
            if (obj == null)
            {
                return "null";
            }

            if (obj is string strValue)
            {
                // Backslashes are escaped before quotes so the backslash added in front of a quote
                // is not escaped a second time; the text He said "hi" becomes "He said \"hi\"".
                return $"\"{strValue.Replace("\\", "\\\\").Replace("\"", "\\\"")}\"";
            }

            if (obj is bool boolValue)
            {
                return boolValue ? "true" : "false";
            }

            if (obj is int || obj is float || obj is double)
            {
                // InvariantCulture keeps the decimal separator a dot whatever the system locale,
                // so 0.75f is written 0.75 and never 0,75.
                return Convert.ToString(obj, CultureInfo.InvariantCulture);
            }

            // Any type whose full name contains System.Collections.Generic counts as a list. This
            // also catches generic dictionaries other than Dictionary<string, object>, which are
            // serialized as arrays. Any other IEnumerable, such as a LINQ iterator, also counts
            // as a list.
            if (!(obj is Dictionary<string, object>) && (obj is IEnumerable || (obj.GetType().FullName != null && obj.GetType().FullName!.Contains("System.Collections.Generic"))))
            {
                var value = "[";
                // An empty collection returns [] at once; otherwise each item is appended with a
                // trailing comma and the final comma is trimmed. Nested Dictionary<string, object>
                // items go to Jsonify, everything else recurses into SerializeValue.
                var items = GetList(obj);
                if (items.Count == 0)
                {
                    return "[]";
                }

                foreach (var item in items)
                {
                    if (item is Dictionary<string, object> dict)
                    {
                        value += Jsonify(dict) + ",";
                    }
                    else
                    {
                        value += SerializeValue(item) + ",";
                    }
                }

                return value.TrimEnd(',') + "]";
            }

            if (obj is Dictionary<string, object> objectValues)
            {
                return Jsonify(objectValues);
            }

            return "null";

            // Collects the items to write: an IEnumerable is used directly, and for other generic
            // collections the Keys property of the first generic interface the type reports is
            // read; a type with no generic interface throws. Cast and ToList also run lazy LINQ
            // queries, so exceptions inside them surface here, within the calling method's try.
            static List<object> GetList(object obj)
            {
                IEnumerable qitems;
                if (obj is IEnumerable items)
                {
                    qitems = items;
                }
                else
                {
                    var type = obj.GetType();
                    var interfaceType = type.GetInterfaces().FirstOrDefault(it => it.IsGenericType == true);
                    if (interfaceType != null)
                    {
                        qitems = (IEnumerable)interfaceType.GetProperty("Keys").GetValue(obj);
                    }
                    else
                    {
                        throw new Exception("No keys? WTF???");
                    }
                }

                return qitems.Cast<object>().ToList();
            }
        }

        /// <summary>
        /// Writes one JSON object, snake-casing each key and serializing each value; an empty
        /// dictionary gives {} because TrimEnd finds no comma to remove.
        /// </summary>
        private static string Jsonify(Dictionary<string, object> data)
        {
            var result = "{";
            foreach (var (key, value) in data)
            {
                result += $"\"{SnakeCase(key)}\":{SerializeValue(value)},";
            }

            return result.TrimEnd(',') + "}";
        }

        /// <summary>
        /// Keeps the first character as it is and replaces each later character whose lowercase
        /// form differs, that is an uppercase letter, with an underscore plus the lowercase letter:
        /// userId becomes user_id and TaskProgress becomes Task_progress. Names already in
        /// snake_case pass through unchanged, and an empty name throws on name[0].
        /// </summary>
        private static string SnakeCase(string name)
        {
            return name[0] + string.Join("", name.Skip(1).Select((x, i) =>
            {
                var lower = char.ToLower(x);
                return lower != x ? $"_{lower}" : lower.ToString();

            }));
        }

        /// <summary>
        /// Computes HMAC-MD5 of the UTF-8 text keyed with the UTF-8 key and returns 32 lowercase
        /// hex characters, since x2 pads each byte to two digits; the same text and key always give
        /// the same name.
        /// </summary>
        private static string MD5Hash(string str, string key)
        {
            var md5 = new HMACMD5(Encoding.UTF8.GetBytes(key));
            var hashedSecretBytes = md5.ComputeHash(Encoding.UTF8.GetBytes(str));
            var hashedSecret = string.Join("", hashedSecretBytes.Select(x => x.ToString("x2")));
            return hashedSecret;
        }

        /// <summary>
        /// Builds the roster payload from the current game data. With team true it lists the local
        /// player as yours and the neighbours as others. With team false, the only form used in
        /// this class, it holds one entry keyed by the role's display name snake-cased, or by the
        /// raw enum name when RoleNames has none, whose value is the local player.
        /// </summary>
        private static Dictionary<string, object> Role(GGDRole role, bool team = true)
        {
            var (idx, data) = PlayerVariables.CurrentGames[0];
            if (team)
            {
                var result = new Dictionary<string, object>
                {
                    { "yours", PlayerWithLocal(PlayerVariables.CurrentGames[idx].playerHandler.Get(PlayerVariables.LocalPlayerInGame.Id)) },
                    {
                        "others",
                        PlayerVariables.CurrentGames[idx].playerHandler.GetNeighbours(PlayerVariables.LocalPlayerInGame.Id, true, true)
                            .Select(PlayerWithLocal)
                    }
                };
                return result;
            }
            else
            {
                var type = role.RoleType;
                return new Dictionary<string, object>
                {
                    {
                        GGD.RoleNames.TryGetValue(type, out var name)
                            ? SnakeCase(name)
                            : Enum.GetName(typeof(RoleType), type),
                        PlayerWithLocal(PlayerVariables.CurrentGames[idx].playerHandler.Get(PlayerVariables.LocalPlayerInGame.Id))
                    }
                };
            }
        }

        /// <summary>
        /// Parses the task string into a GameTask and builds the same payload as the overload
        /// below.
        /// </summary>
        private static Dictionary<string, object> Task(string taskString)
        {
            return Task(new GameTask(taskString));
        }

        /// <summary>
        /// Builds the task payload: the local player's completed tasks, the tasks from
        /// ReportersForTask, and an assigned object with only_role for the player's own tasks, team
        /// merging those with tasks from AssignedTasksPerPlayer entries matching the current role
        /// and removing duplicates, and all adding every name in TASK_NAMES. These Select queries
        /// are lazy and run only when Jsonify serializes them.
        /// </summary>
        private static Dictionary<string, object> Task(GameTask task)
        {
            var result = new Dictionary<string, object>
            {
                {
                    "completed",
                    TaskManager.PlayerTasks[PlayerVariables.LocalPlayerInGame.Id]
                        .Where(x => x != null)
                        .Select(t => new GameTask(t))
                },
                { "reporters", GameTask.ReportersForTask().Where(x => x != null).Select(t => new GameTask(t)) },
                {
                    "assigned",
                    new Dictionary<string, object>
                    {
                        { "only_role", TaskManager.PlayerAssignedTasks.Select(x => new GameTask(x)) },
                        {
                            "team",
                            TaskManager.PlayerAssignedTasks.Select(x => x.Name)
                                .Concat(PlayerVariables.AssignedTasksPerPlayer
                                    .Where(pair => pair.Value == PlayerVariables.CurrentRole)
                                    .SelectMany(pair => PlayerVariables.AssignedTasksPerPlayer[pair.Key]))
                                .Select(x => new GameTask(x)).Distinct()
                        },
                        {
                            "all",
                            TaskManager.PlayerAssignedTasks.Select(x => new GameTask(x)).Concat(
                                AssignTasksManager.TASK_NAMES.Select(t => new GameTask(t)))
                        }
                    }
                }
            };
            // current is added only for a non-null task, so without one the key is absent rather
            // than written as null.
            if (task is not null) result["current"] = task;
            return result;
        }

        /// <summary>
        /// Base player object with nickname and user_id only; the other overloads copy it and add
        /// fields.
        /// </summary>
        private static Dictionary<string, object> Player(string nickname, string userId)
        {
            return new Dictionary<string, object>
            {
                { "nickname", nickname },
                { "user_id", userId },
            };
        }

        /// <summary>
        /// Adds an empty game_data object and task_progress as a fraction; the float cast avoids
        /// integer division, so 3 of 4 tasks gives 0.75 rather than 0.
        /// </summary>
        private static Dictionary<string, object> Player(PlayableEntity player)
        {
            var (soFar, total) = player.GetTaskBarData();
            return new Dictionary<string, object>(Player(player.Nickname, player.Id))
            {
                { "game_data", new Dictionary<string, object>() }, { "task_progress", soFar / (float)total }
            };
        }

        /// <summary>
        /// Used where a player is known only as PlayableEntityInfo, such as the victim in Report,
        /// so only nickname and user_id are sent.
        /// </summary>
        private static Dictionary<string, object> Player(PlayableEntityInfo player)
        {
            return new Dictionary<string, object>(Player(player.Nickname, player.Id));
        }

        /// <summary>
        /// Chooses which player data to send. The local player gets full Player data, and so does
        /// the linked player when the current player is an impostor. For anyone else it sends the
        /// Player data of the first entry returned by GetNeighbours for the local player in the
        /// first current game, with exDead set.
        /// </summary>
        private static object PlayerWithLocal(PlayableEntity player)
        {
            return player.Id == PlayerVariables.LocalPlayerInGame.Id
                ? Player(player)
                : PlayerVariables.CurrentPlayer is PlayableEntity playable && playable.IsImpostor &&
                  playable.LinkedPlayer.Id == player.Id
                    ? Player(player)
                    : Player(PlayerVariables.CurrentGames[0].playerHandler.GetNeighbours(PlayerVariables.LocalPlayerInGame.Id, exDead: true)
                        .FirstOrDefault());
        }

        /// <summary>
        /// Connects only when the ON_OVERWOLF_V2 preference is 1 and the game runs as a Windows,
        /// macOS or Linux player; otherwise it calls Uninitialize and clears initialized. The
        /// native steps Initialize, SetGameInfo and EnableEvents each run only after the previous
        /// one succeeds. The flag becomes true only after all three; the first failure is logged
        /// and leaves the flag unchanged.
        /// </summary>
        public override void Initialize()
        {
            if (PlayerPrefs.GetInt("ON_OVERWOLF_V2") != 1)
            {
                Uninitialize();
                initialized = false;
                return;
            }

            if (Application.platform != RuntimePlatform.WindowsPlayer && Application.platform != RuntimePlatform.OSXPlayer && Application.platform != RuntimePlatform.LinuxPlayer)
            {
                Uninitialize();
                initialized = false;
                return;
            }
            var error = new OwGameEventsDllWrapper.OWGameEventsErrors();
            var res = OwGameEventsDllWrapper.Initialize(OVERWOLF_APP_ID, out HANDLE, out error);
            if (res != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
            {
                LogError(error, "initialize");
            }
            else
            {
                var gameRes = OwGameEventsDllWrapper.SetGameInfo(HANDLE, "0.3.0.0", out error);
                if (gameRes != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
                {
                    LogError(error, "game-set");
                }
                else
                {
                    var eventRes = OwGameEventsDllWrapper.EnableEvents(HANDLE, out error);
                    if (eventRes != OwGameEventsDllWrapper.OWGameEventsRetVal.Success)
                    {
                        LogError(error, "event-enable");
                    }
                    else
                    {
                        initialized = true;
                        // A MatchEnd event with the empty payload {} is sent right after a
                        // successful connect.
                        Call(OverwolfEvents.MatchEnd);
                    }
                }
            }
        }

        /// <summary>
        /// Disconnects the handle and discards the error; it does not clear initialized itself, so
        /// only Initialize changes that flag.
        /// </summary>
        public override void Uninitialize()
        {
            OwGameEventsDllWrapper.Disconnect(HANDLE, out _);
        }

        /// <summary>
        /// Writes each local player field as a separate info value under the same hashed
        /// local_player category, every key hashed with PlayerHashKey. Only the nickname carries a
        /// real value; the ten other fields, xp through seasonal tokens, are all written as "0".
        /// </summary>
        public override void SetPlayerInfo()
        {
            if (!initialized) return;
            try
            {
                var player = Player(nickname, "");
                for (var type = 0; type < PlayerVariables.CurrentCosmetics.Length; type++)
                {
                    var category = Enum.GetName(typeof(RandomizerType), type)!.ToLower();
                    var value = ((Randomizer)PlayerVariables.CurrentCosmetics[type]).Name;
                    player[category] = value;
                }

                player["mastery"] = PlayerVariables.MasteryLevel;
                player["mastery_progress"] = PlayerVariables.MasteryProgress;
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerNicknameKey, PlayerHashKey), nickname);
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerXpKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerLevelKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerGoldKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerSilverKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerWhiteTokensKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerGreenTokensKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerBlueTokensKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerPurpleTokensKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerYellowTokensKey, PlayerHashKey), "0");
                Set(MD5Hash(PlayerKey, PlayerHashKey), MD5Hash(PlayerSeasonalTokensKey, PlayerHashKey), "0");
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Stores the roster built by Role with team false as JSON under the hashed all_players
        /// category and roster key.
        /// </summary>
        public override void SetAllPlayersInfo()
        {
            if (!initialized) return;
            try
            {
                var roster = Role((GGDRole)PlayerVariables.CurrentRole, false);
                try
                {
                    roster = Role((GGDRole)PlayerVariables.CurrentRole, false);
                }
                catch
                {
                    // ok
                }
                Set(MD5Hash(AllPlayersKey, PlayerHashKey), MD5Hash(PlayersInfo, PlayerHashKey), Jsonify(roster));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Stores the task payload for GameTask.GetAllTasks() under the all_tasks category and
        /// tasks key, both hashed with TaskHashKey.
        /// </summary>
        public override void SetAllTasksInfo()
        {
            if (!initialized) return;
            try
            {
                var task = Task(GameTask.GetAllTasks());
                Set(MD5Hash(AllTasksKey, TaskHashKey), MD5Hash(TasksKey, TaskHashKey), Jsonify(task));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public override void SetMatchInfo()
        {
            if (!initialized) return;
            try
            {
                // Empty lobby names are replaced by Unknown before sending.
                var lobby = PlayerVariables.LobbyGameName.Equals("") ? "Unknown" : PlayerVariables.LobbyGameName;
                var lobbyId = PlayerVariables.LobbyPlayerName.Equals("") ? "Unknown" : PlayerVariables.LobbyPlayerName;
                // The map name comes from LobbyManager.PLAYER_COUNT: 1 to 9 gives AU, 10 to 18
                // gives TOH and 20 or more gives Mira, while 19, zero or a negative count falls
                // through to Unknown.
                var map = LobbyManager.PLAYER_COUNT switch
                {
                    >= 1 and <= 9 => "AU",
                    >= 10 and <= 18 => "TOH",
                    >= 20 => "Mira",
                    _ => "Unknown"
                };
                // Materials named here are left out of settings, as are any with an amount of zero
                // or less; each remaining material becomes an object with type and amount.
                var badMaterials = new HashSet<string>
                {
                    "CelestialCredits",
                    "Experience",
                    "Gold",
                    "Matter",
                    "MatterMaterials",
                    "Parts",
                    "PartsMaterial",
                    "Points",
                    "Silver"
                };
                var settings = MaterialsManager.GIVEN_MATERIALS.Where(x => x.Value > 0 && !badMaterials.Contains(x.Key))
                    .Select(kvp => new Dictionary<string, object> { { "type", kvp.Key }, { "amount", kvp.Value } });

                // The lobby code is sent only if LobbyPlayerName is not the exact text unknownn
                // name and the code has at least five characters; otherwise GameId is sent. An
                // empty LobbyPlayerName has already become Unknown, seven characters, so it passes
                // and Unknown is sent as the code.
                var properLobbyId = !PlayerVariables.LobbyPlayerName.Equals("unknownn name", StringComparison.InvariantCulture) && lobbyId.Length >= 5;

                var info = new Dictionary<string, object>
                {
                    { MatchLobbyNameKey, lobby },
                    { MatchLobbyIdKey, properLobbyId ? lobbyId : PlayerVariables.GameId },
                    { MatchMapKey, map },
                    { MatchSettingsKey, settings }
                };
                // Category and key are the same hash, MatchKey keyed with TaskHashKey.
                Set(MD5Hash(MatchKey, TaskHashKey), MD5Hash(MatchKey, TaskHashKey), Jsonify(info));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// When killer is null the payload names the local nickname with PlayerVariables.Id
        /// instead.
        /// </summary>
        public override void Death(PlayableEntity killer)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "player", killer == null ? Player(nickname, PlayerVariables.Id) : PlayerWithLocal(killer) }
                    });
                Call(OverwolfEvents.Death, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// The victim is passed through PlayerWithLocal and sent as the player field.
        /// </summary>
        public override void Kill(PlayableEntity victim)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(new Dictionary<string, object> { { "player", PlayerWithLocal(victim) } });
                Call(OverwolfEvents.Kill, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Sends a hash instead of the sabotage name: the mapped name is cut to its first three
        /// characters, except for reactor_core_meltdown which keeps its full name, then hashed with
        /// SabotageHashKey. So lights hashes Lig, fuel_leakage hashes Com, oxygen_48k keeps O2
        /// because Math.Min stops at its length, and the meltdown hashes Reactor. fix_duration is
        /// always 30.
        /// </summary>
        public override void Sabotage(string sabotageId)
        {
            if (!initialized) return;
            try
            {
                var meltdown = sabotageId.Equals("reactor_core_meltdown");
                var data = Jsonify(new Dictionary<string, object>
                {
                    {
                        "sabotage",
                        MD5Hash(
                            meltdown ? SabotageMapping[sabotageId] : SabotageMapping[sabotageId].Substring(0, Math.Min(3, SabotageMapping[sabotageId].Length)),
                            SabotageHashKey)
                    },
                    {
                        "fix_duration",
                        30
                    }
                });
                Call(OverwolfEvents.Sabotage, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// A null reporter is sent as the local nickname with an empty user_id.
        /// </summary>
        public override void Emergency(PlayableEntity reporter)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "player", reporter == null ? Player(nickname, "") : PlayerWithLocal(reporter) }
                    });
                Call(OverwolfEvents.Emergency, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// There is no null fallback here: a null reporter makes PlayerWithLocal throw, the
        /// exception is logged and no event is sent.
        /// </summary>
        public override void Report(PlayableEntity reporter, PlayableEntityInfo victim)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "reporter", PlayerWithLocal(reporter) },
                        { "victim", Player(victim) }
                    });
                Call(OverwolfEvents.Report, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Runs whether or not the manager is initialized. It resets the DISABLE_WARNINGS
        /// preference to 0, refreshes player info when already connected or tries Initialize when
        /// not, then stores match, roster and task info in that order before sending MatchStart.
        /// </summary>
        public override void StartGame(GGDRole role, IEnumerable<PlayableEntity> teammates)
        {
            try
            {
                if (PlayerPrefs.GetInt("DISABLE_WARNINGS", 0) == 1)
                {
                    PlayerPrefs.SetInt("DISABLE_WARNINGS", 0);
                }

                // After a fresh Initialize this call skips SetPlayerInfo, so player info is not
                // written on that path.
                if (initialized)
                {
                    SetPlayerInfo();
                }
                else
                {
                    Initialize();
                }

                // Each of these returns at once if Initialize did not succeed.
                SetMatchInfo();
                SetAllPlayersInfo();
                SetAllTasksInfo();
                Call(OverwolfEvents.MatchStart);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// The winner is the role's display name snake-cased when RoleNames has one, else the enum
        /// name; a null awards array is written as null. Player info is written again after the
        /// MatchEnd event.
        /// </summary>
        public override void EndGame(RoleType winner, string[] awards, bool quit)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "winner", GGD.RoleNames.TryGetValue(winner, out var name) ? SnakeCase(name) : winner.ToString() },
                        { "is_player_winner", TaskManager.Won },
                        { "did_player_quit", quit },
                        { "awards", awards?.ToList() }
                    });
                Call(OverwolfEvents.MatchEnd, data);
                SetPlayerInfo();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Sends only for a task assigned to the local player by name and not yet listed in
        /// GetPlayerTasks; a task already completed, or one never assigned, returns without an
        /// event. The payload is the full task payload plus task_progress as a fraction.
        /// </summary>
        public override void TaskDone(GameTask task)
        {
            if (!initialized) return;
            try
            {
                var assigned = TaskManager.PlayerAssignedTasks.Any(assignedTask => task.Name == assignedTask.Name);
                var completed = TaskManager.GetPlayerTasks.Any(completedTask => completedTask == task.Name);
                if (!(assigned && !completed))
                {
                    return;
                }

                var (soFar, total) = PlayerVariables.LocalPlayerInGame.GetTaskBarData();
                var data = Jsonify(
                    new Dictionary<string, object>(Task(task)) { { "task_progress", soFar / (float)total } });
                Call(OverwolfEvents.TaskDone, data);
            }
            catch (Exception e)
            {
                // Failures here are also passed to GALogger before the usual Debug.LogError.
                GALogger.BadOnTaskDoneReelData("Check My other thing, it's really helpful lmao: " + e);
                Debug.LogError(e);
            }
        }

        public override void Achievement(int achievementId, string achievementName)
        {
            if (!initialized) return;
            try
            {
                // The id is written as a JSON number and the name as a string.
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "achievement_id", achievementId },
                        { "achievement_name", achievementName }
                    });
                Call(OverwolfEvents.Achievement, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public override void MaterialDrop(string materialId, int count)
        {
            if (!initialized) return;
            try
            {
                // Reported as the MaterialReward event with the material id and count.
                var data = Jsonify(
                    new Dictionary<string, object> { { "material_id", materialId }, { "count", count } });
                Call(OverwolfEvents.MaterialReward, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// results holds the ejected player unless Ejected is null or its id is Skip. votes pairs
        /// each votee with its voters, all looked up in ManagerReference.PlayersLoaded with empty
        /// ids dropped, and a missing id throws, is logged and sends nothing. skips lists voters
        /// whose choice is Skip. meeting_type is Emergency when Dead is null. was_tie is true
        /// exactly when Ejected is null, so a Skip result gives null results but was_tie false.
        /// </summary>
        public override void MeetingEnd(VoteResults results)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        {
                            "results",
                            results.Ejected != null && results.Ejected.Id != "Skip"
                                ? Player(results.Ejected)
                                : null
                        },
                        {
                            "votes",
                            results.Votes
                                .Where(pair => pair.Key != "").Select(pair =>
                                    new Dictionary<string, object>
                                    {
                                        { "votee", PlayerWithLocal(ManagerReference.PlayersLoaded[pair.Key]) },
                                        {
                                            "voters",
                                            pair.Value.Where(voter => voter != "").Select(voter =>
                                                PlayerWithLocal(ManagerReference.PlayersLoaded[voter]))
                                        }
                                    })
                        },
                        {
                            "skips",
                            results.Voters.Where(keyValuePair => keyValuePair.Value == "Skip")
                                .Select(keyValuePair => keyValuePair.Key)
                                .Where(x => x != "").Select(pId => PlayerWithLocal(PlayerVariables.CurrentGames[0].playerHandler.Get(pId)))
                        },
                        { "meeting_type", results.Dead == null ? "Emergency" : "Reported" },
                        { "was_tie", results.Ejected == null }
                    });
                Call(OverwolfEvents.MeetingEnd, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// The sender id is looked up in the first current game's player handler and passed through
        /// PlayerWithLocal; the message text is escaped by SerializeValue.
        /// </summary>
        public override void Chat(string senderId, string message)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object>
                    {
                        { "sender", PlayerWithLocal(PlayerVariables.CurrentGames[0].playerHandler.Get(senderId)) },
                        { "message", message }
                    });
                Call(OverwolfEvents.ChatMessage, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// The name argument becomes the JSON key, snake-cased by Jsonify, so ItemRarity is sent as
        /// Item_rarity. A null target or type is sent as an empty string, and target is serialized
        /// by its type, so an int stays a number.
        /// </summary>
        public override void ButtonPress(string name, object target, string type)
        {
            if (!initialized) return;
            try
            {
                var data = Jsonify(
                    new Dictionary<string, object> { { name, target ?? "" }, { "select", type ?? "" } });
                Call(OverwolfEvents.ButtonPress, data);
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        /// <summary>
        /// Exercises every event: connects if the handle is still zero, runs all four info setters,
        /// then fires each event once with a fixed sample payload or {}. The setters return early
        /// when not initialized, but these Call lines do not check the flag.
        /// </summary>
        public override void Test()
        {
            if (HANDLE == IntPtr.Zero)
            {
                Initialize();
            }

            SetMatchInfo();
            SetAllPlayersInfo();
            SetAllTasksInfo();
            SetPlayerInfo();
            Call(OverwolfEvents.Kill);
            Call(OverwolfEvents.Death);
            Call(OverwolfEvents.Sabotage, @"{
                ""sabotage"": ""Lights"",
                ""fix_duration"": ""5""
            }");
            Call(OverwolfEvents.Emergency);
            Call(OverwolfEvents.Report);
            Call(OverwolfEvents.MatchStart);
            Call(OverwolfEvents.MatchEnd, @"{
                ""winner"": ""Impostors"",
                ""is_player_winner"": false,
                ""did_player_quit"": false,
                ""awards"": [""GilderedCoffin""]
            }");
            Call(OverwolfEvents.TaskDone);
            Call(OverwolfEvents.Achievement, @"{
                ""achievement_id"": ""eadb5595-6761-461f-b5fc-37567281ed76"",
                ""achievement_name"": ""Elf Slayer""
            }");
            Call(OverwolfEvents.MaterialReward, @"{
                ""material_id"": ""Silver"",
                ""count"": ""1000""
            }");
            Call(OverwolfEvents.MeetingEnd, @"{
                ""results"": ""Skip"",
                ""votes"": [
                    {
                        ""votee"": ""Skip"",
                        ""voters"": [""PlayerOne""]
                    },
                    {
                        ""votee"": ""PlayerOne"",
                        ""voters"": [""PlayerTwo"", ""PlayerThree""]
                    }
                ],
                ""skips"": [""PlayerTwo"", ""PlayerThree""],
                ""meeting_type"": ""Reported"",
                ""was_tie"": false
            }");
            Call(OverwolfEvents.ChatMessage, @"{
                ""sender"": ""@PlayerFour"",
                ""message"": ""Guys, there's a mutant on S3 medbay!""
            }");
            Call(OverwolfEvents.ButtonPress, @"{
                ""rarity"": ""Epic"",
                ""select"": ""Equip""
            }");
        }
    }
}
