/*
 * Converts game settings to and from a flat map of string keys to float values, which lets two
 * settings objects be compared key by key. ConvertSettingsToDictionary writes each scalar setting
 * under a fixed key and then calls ConvertRolesToDictionary, which uses reflection to read each
 * role's entry from RoleDictionary. ConvertDictionaryToSettings and ConvertDictionaryToRoles read
 * the same keys back. Both role converters depend on the shared AdvancedRoleParameters.BlackList:
 * blacklisted roles get no keys, and whether the blacklist is empty also decides which default
 * role set EmptyRoleDict builds. CalculateSettingsDelta serializes two settings objects and keeps
 * only the changed keys, while the remaining helpers check blacklist bans for a role and build its
 * settings key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

namespace Objects
{
    public partial class GameSettings
    {
        /// <summary>The role dictionary's fields are found by role name whatever its case.</summary>
        private const System.Reflection.BindingFlags FieldFlags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase;
        
        /// <summary>
        /// The settings of the roles. When the host updates a slider, the dictionary is modified, and then the ui text and slider value are switched.
        /// </summary>
        public RoleDictionary roleSettings = EmptyRoleDict();
        /// <summary>
        /// Starts from the EmptyRoleDict defaults, overwrites each allowed role with four values
        /// from the map, then sets each duo role's chance and team. Every key read must exist,
        /// because the dictionary indexer throws KeyNotFoundException on a missing key. The int
        /// casts truncate, so 2.9 becomes 2. Roles skipped by the blacklist or by the valid-type
        /// check keep their defaults.
        /// </summary>
        public static RoleDictionary ConvertDictionaryToRoles(Dictionary<string, float> dict)
        {
            // Any field this method does not write keeps the value set here.
            var roleSettings = EmptyRoleDict();
            var chObj = typeof(RoleDictionary);
            for (var i = 0; i < Objects.RoleSettings.CompleteRoleOrder.Length; i++)
            {
                // A role with a blacklist entry under any game mode is skipped, and
                // ConvertRolesToDictionary skips the same roles, so no keys are written or
                // required for them. With an empty blacklist, All returns true and every role
                // passes.
                if(AdvancedRoleParameters.BlackList.All(a => a.Item1 != Objects.RoleSettings.CompleteRoleOrder[i]))
                {
                    var rName = Enum.GetName(typeof(RoleType), Objects.RoleSettings.CompleteRoleOrder[i]);
                    // Only valid role types are read. Field lookup uses the enum name whatever its
                    // case, so each RoleType name must name a public field of RoleDictionary, or
                    // GetField returns null and the next call throws.
                    if (!RoleInfo.ValidRoleTypes.Contains(Objects.RoleSettings.CompleteRoleOrder[i])) continue;

                    // RoleInfo is used with as and then dereferenced, so it is a reference type
                    // and the assignments below change the object held in the field.
                    var info = chObj.GetField(rName, FieldFlags).GetValue(roleSettings);
                    var roleInfo = info as RoleInfo;

                    // Keys are the enum name followed by the property name. A role whose RoleType
                    // name is X reads XNumberOfCrewmates, XNumberOfImpostors, XChance and XTeam,
                    // the same four keys ConvertRolesToDictionary writes.
                    roleInfo.NumberOfCrewmates = (int) dict[$"{rName}NumberOfCrewmates"];
                    roleInfo.NumberOfImpostors = (int) dict[$"{rName}NumberOfImpostors"];
                    roleInfo.Chance = (int) dict[$"{rName}Chance"];
                    // The team is stored as its numeric enum value, and the float is converted
                    // straight to RoleTeamTypes, so a number with no matching member still
                    // converts without an error.
                    roleInfo.Team = (RoleTeamTypes) dict[$"{rName}Team"];

                    chObj.GetField(rName, FieldFlags).SetValue(roleSettings, roleInfo);
                }
            }

            // Duo roles are handled after the main loop and without the blacklist check. Each
            // DuoRoles entry must therefore name a RoleDictionary field, and its Chance and Team
            // keys must be in the map.
            foreach (var dr in Objects.RoleSettings.DuoRoles)
            {
                var rName = Enum.GetName(typeof(RoleType), dr.type);
                var info = chObj.GetField(rName, FieldFlags).GetValue(roleSettings);
                var roleInfo = info as RoleInfo;
                
                roleInfo.Chance = (int)dict[$"{rName}Chance"];
                // A duo role's counts are not read from the map but fixed at one crewmate and no
                // impostors, which is why ConvertRolesToDictionary writes no count keys for it.
                roleInfo.NumberOfCrewmates = 1;
                roleInfo.NumberOfImpostors = 0;
                // Team 0 means the partners share a team, and any other value, such as 1, sets
                // sameTeam to false. This reverses the 0/1 encoding written by
                // ConvertRolesToDictionary.
                roleInfo.GetDuoRoleInfo().sameTeam = (int)dict[$"{rName}Team"] == 0;
                
                chObj.GetField(rName, FieldFlags).SetValue(roleSettings, roleInfo);
            }
            
            return roleSettings;
        }

        /// <summary>
        /// Builds the default role set, choosing one of two sets by whether the blacklist is empty
        /// when it is called. The roleSettings field initializer calls it, so each new GameSettings
        /// gets defaults that match the blacklist at construction. The second set leaves impostor
        /// unassigned, so that field keeps whatever RoleDictionary gives it on construction, and it
        /// also uses different counts and a different lovers activation.
        /// </summary>
        public static RoleDictionary EmptyRoleDict() => AdvancedRoleParameters.BlackList.Count == 0
            ? new RoleDictionary {clairvoyant = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Crewmate), impostor = RoleInfo.Create(4, 0, 40, RoleTeamTypes.Impostor),
                crewmate = RoleInfo.Create(2, 0, 80, RoleTeamTypes.Crewmate), engineer = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Crewmate), guardian = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Crewmate),
                jester = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Jester), lookout = RoleInfo.Create(1, 0, 50, RoleTeamTypes.Crewmate),
                lovers = new RoleInfo.DuoRole(RoleDuoInfo.FakeActivation(false, false), 0), medic = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Crewmate),
                monarch = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Crewmate), morphling = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Impostor),
                romantic = new RoleInfo.DuoRole(RoleDuoInfo.None, 0), scout = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Crewmate),
                serialKiller = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Neutral), sheriff = RoleInfo.Create(1, 0, 60, RoleTeamTypes.Crewmate),
                vulture = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Neutral), warlock = RoleInfo.Create(0, 1, 50, RoleTeamTypes.Impostor)}
            : new RoleDictionary
            {
                clairvoyant = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Crewmate), crewmate = RoleInfo.Create(4, 0, 50, RoleTeamTypes.Crewmate), engineer = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate),
                guardian = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate), jester = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Jester),
                lookout = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate), lovers = new RoleInfo.DuoRole(RoleDuoInfo.FakeActivation(true, true), 0), medic = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate),
                monarch = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate), morphling = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Impostor), romantic = new RoleInfo.DuoRole(RoleDuoInfo.None, 0),
                scout = RoleInfo.Create(0, 1, 0, RoleTeamTypes.Crewmate), serialKiller = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Neutral), sheriff = RoleInfo.Create(2, 0, 0, RoleTeamTypes.Crewmate),
                vulture = RoleInfo.Create(1, 0, 0, RoleTeamTypes.Neutral), warlock = RoleInfo.Create(0, 1, 50, RoleTeamTypes.Impostor)
            };

        /// <summary>
        /// Writes the role part of the map into endDict, which the caller supplies and which may
        /// already hold other settings; keys with the same names are overwritten. Roles are
        /// filtered exactly as in ConvertDictionaryToRoles, so the keys written here are the keys
        /// that method reads, as long as the blacklist does not change in between.
        /// </summary>
        public static void ConvertRolesToDictionary(RoleDictionary roleSettings, Dictionary<string, float> endDict)
        {
            var chObj = typeof(RoleDictionary);
            for (var i = 0; i < Objects.RoleSettings.CompleteRoleOrder.Length; i++)
            {
                if(AdvancedRoleParameters.BlackList.All(a => a.Item1 != Objects.RoleSettings.CompleteRoleOrder[i]))
                {
                    var rName = Enum.GetName(typeof(RoleType), Objects.RoleSettings.CompleteRoleOrder[i]);
                    // Applies the same valid-type filter and case-insensitive field lookup as the
                    // reader, and a role outside ValidRoleTypes writes no keys.
                    if (!RoleInfo.ValidRoleTypes.Contains(Objects.RoleSettings.CompleteRoleOrder[i])) continue;
                    
                    var info = chObj.GetField(rName, FieldFlags).GetValue(roleSettings);
                    var roleInfo = info as RoleInfo;
                
                    endDict[$"{rName}NumberOfCrewmates"] = roleInfo.NumberOfCrewmates;
                    endDict[$"{rName}NumberOfImpostors"] = roleInfo.NumberOfImpostors;
                    endDict[$"{rName}Chance"] = roleInfo.Chance;
                    // The team enum is stored as its numeric value, cast to float.
                    endDict[$"{rName}Team"] = (float)roleInfo.Team;
                }
            }
            
            // Only Chance and Team are stored for duo roles, because their counts are fixed when
            // read back.
            foreach (var dr in Objects.RoleSettings.DuoRoles)
            {
                var rName = Enum.GetName(typeof(RoleType), dr.type);
                var info = chObj.GetField(rName, FieldFlags).GetValue(roleSettings);
                var roleInfo = info as RoleInfo;
                var duoInfo = roleInfo.GetDuoRoleInfo();

                endDict[$"{rName}Chance"] = roleInfo.Chance;
                // A true sameTeam is written as 0 and false as 1, the encoding
                // ConvertDictionaryToRoles tests with == 0.
                endDict[$"{rName}Team"] = duoInfo.sameTeam ? 0 : 1;
            }
        }

        /// <summary>
        /// Rebuilds a GameSettings from a map shaped like the output of
        /// ConvertSettingsToDictionary. Every key below and every role key must be present, or the
        /// indexer throws. Numbers are truncated to int before mapping, and several settings pass
        /// through switch tables that turn listed values into small indices and send all unlisted
        /// values to the last index.
        /// </summary>
        public static GameSettings ConvertDictionaryToSettings(Dictionary<string, float> dictionary)
        {
            // The constructor runs the roleSettings initializer, and that default is replaced at
            // the end by roles read from the same map.
            var gameSettings = new GameSettings();
            gameSettings.randomSeed = (int)dictionary["RandomSeed"];

            // The float is truncated to int, then turned into an EGameMode by Libraries.ToEnum.
            gameSettings.gameMode = Libraries.ToEnum<EGameMode>((int)dictionary["GameMode"]);
            gameSettings.maxPlayers = (int)dictionary["MaxPlayers"];
            
            // Flags are true only for exactly 1, so 0, 2 and 0.5 all give false.
            gameSettings.autoScaleImposters = dictionary["AutoScaleImposters"] == 1; 
            gameSettings.autoScaleNeutrals = dictionary["AutoScaleNeutrals"] == 1; 
            
            gameSettings.impostorsNumber = (int) dictionary["ImpostorsNumber"];
            gameSettings.neutralsNumber = (int) dictionary["NeutralsNumber"];
            // Maps 15, 30 and 45 to 0, 1 and 2, and every other value to 3. For example, 29.9
            // truncates to 29, falls to the default arm and gives 3.
            gameSettings.discussionTime = (int) dictionary["DiscussionTime"] switch
            {
                15 => 0,
                30 => 1,
                45 => 2,
                _ => 3
            };
            // Uses the same table as DiscussionTime.
            gameSettings.votingTime = (int) dictionary["VotingTime"] switch
            {
                15 => 0,
                30 => 1,
                45 => 2,
                _ => 3
            };
            gameSettings.visualRange = dictionary["VisualRange"] == 1;
            // Maps 1 through 4 to 0 through 3 and anything else, including 0 and 5, to 4. Each
            // vision setting below uses this same table.
            gameSettings.crewmatesVision = (int) dictionary["CrewmatesVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.impostorsVision = (int) dictionary["ImpostorsVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.jesterVision = (int) dictionary["JesterVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.vultureVision = (int) dictionary["VultureVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.pigeonVision = (int)dictionary["PigeonVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.falconVision = (int) dictionary["FalconVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.pelicanVision = (int) dictionary["PelicanVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            gameSettings.ravenVision = (int) dictionary["RavenVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };

            gameSettings.cuckooVision = (int)dictionary["CuckooVision"] switch
            {
                1 => 0,
                2 => 1,
                3 => 2,
                4 => 3,
                _ => 4
            };
            // Matches the raw float without truncation: only exactly 0.5 gives 0 and exactly 1
            // gives 1, so both 0.75 and 1.5 give 2.
            gameSettings.playersSpeed = dictionary["PlayersSpeed"] switch
            {
                0.5f => 0,
                1f => 1,
                _ => 2
            };
            gameSettings.tasksPerPlayer = (int) dictionary["TasksPerPlayer"];
            // Unlike the other numeric settings, this offset stays a float and is not truncated.
            gameSettings.tasksPerPlayerOffset = dictionary["TasksPerPlayerOffset"];
            // The MorphCooldown key fills godzillaCooldown, and the writer stores godzillaCooldown
            // under the same key. Maps 5, 10 and 15 to 0, 1 and 2, and anything else to 3.
            gameSettings.godzillaCooldown = (int)dictionary["MorphCooldown"] switch
            {
                5 => 0,
                10 => 1,
                15 => 2,
                _ => 3
            };
            // Steps of 5 from 10 to 35 map to 0 through 5. For example, 25 gives 3, while 12 or 40
            // gives 6.
            gameSettings.killCooldown = (int)dictionary["KillCooldown"] switch
            {
                10 => 0,
                15 => 1,
                20 => 2,
                25 => 3,
                30 => 4,
                35 => 5,
                _ => 6
            };
            // Values from 10 to 50 in steps of 10 map to 0 through 4, and anything else, such as
            // 15, gives 5.
            gameSettings.emergencyCooldown = (int) dictionary["EmergencyCooldown"] switch
            {
                10 => 0,
                20 => 1,
                30 => 2,
                40 => 3,
                50 => 4,
                _ => 5
            };
            // Values from 40 to 80 in steps of 10 map to 0 through 4, and anything else gives 5.
            gameSettings.sabotageCooldown = (int) dictionary["SabotageCooldown"] switch
            {
                40 => 0,
                50 => 1,
                60 => 2,
                70 => 3,
                80 => 4,
                _ => 5
            };

            // 0 and 1 select Shown and AfterMeetings, and every other value, including negatives,
            // falls to Hidden.
            gameSettings.taskBarVisibility = (int) dictionary["TaskBarVisibility"] switch
            {
                0 => TaskBarVisibility.Shown,
                1 => TaskBarVisibility.AfterMeetings,
                _ => TaskBarVisibility.Hidden
            };
            // Follows the same pattern: 0 gives Shown, 1 gives Colorblind and anything else gives
            // Blind.
            gameSettings.votingType = (int) dictionary["VotingType"] switch
            {
                0 => VotingType.Shown,
                1 => VotingType.Colorblind,
                _ => VotingType.Blind
            };

            gameSettings.hideEjects = dictionary["HideEjects"] == 1;
            gameSettings.proximityChat = dictionary["ProximityChat"] == 1;
            gameSettings.randomStartPositions = dictionary["RandomStartPositions"] == 1;

            gameSettings.roleReveal = dictionary["RoleReveal"] == 1;
            gameSettings.blindImpostors = dictionary["BlindImpostors"] == 1;
            gameSettings.assignFakeTasks = dictionary["AssignFakeTasks"] == 1;
            gameSettings.hideVisualTasks = dictionary["HideVisualTasks"] == 1;
            // Keeps 0, 1 and 2 unchanged and turns any other value, such as 5 or -1, into 3.
            gameSettings.emergenciesNumber = (int) dictionary["EmergenciesNumber"] switch
            {
                0 => 0,
                1 => 1,
                2 => 2,
                _ => 3
            };
            
            gameSettings.autoKick = dictionary["AutoKick"] == 1;
            gameSettings.gameModeIndex = (byte) dictionary["GameModeIndex"];
            gameSettings.openingStatements = dictionary["OpeningStatements"] == 1;
            gameSettings.disableSpectators = dictionary["DisableSpectators"] == 1;

            
            gameSettings.inGameDucks = (int) dictionary["InGameDucks"];
            gameSettings.inGameNeutrals = (int) dictionary["InGameNeutrals"];

            // Each per-role flashlight flag is true only for exactly 1.
            gameSettings.flashlightModeGoose = dictionary["FlashlightModeGoose"] == 1;
            gameSettings.flashlightModeDuck = dictionary["FlashlightModeDuck"] == 1;
            gameSettings.flashlightModeJester = dictionary["FlashlightModeJester"] == 1;
            gameSettings.flashlightModeVulture = dictionary["FlashlightModeVulture"] == 1;
            gameSettings.flashlightModePigeon = dictionary["FlashlightModePigeon"] == 1;
            gameSettings.flashlightModeFalcon = dictionary["FlashlightModeFalcon"] == 1;
            gameSettings.flashlightModePelican = dictionary["FlashlightModePelican"] == 1;
            gameSettings.flashlightModeRaven = dictionary["FlashlightModeRaven"] == 1;
            gameSettings.flashlightModeCuckoo = dictionary["FlashlightModeCuckoo"] == 1;

            // Roles are read from the same map, so it must also hold the role keys, and the
            // blacklist at this moment decides which role keys are required.
            gameSettings.roleSettings = ConvertDictionaryToRoles(dictionary);
            
            return gameSettings;
        }

        /// <summary>
        /// Flattens a GameSettings into a map with one key per setting, followed by the role keys.
        /// Scalars are copied as stored, flags become 1 or 0, and enums become their numeric value.
        /// Key names must match the ones ConvertDictionaryToSettings reads exactly, or that method
        /// throws on the missing key.
        /// </summary>
        public static Dictionary<string, float> ConvertSettingsToDictionary(GameSettings settings)
        {
            // A new map is built on every call, so callers own the result.
            var dictionary = new Dictionary<string, float>();
            dictionary["RandomSeed"] = settings.randomSeed;
            dictionary["GameMode"] = Libraries.ToNum<EGameMode>(settings.gameMode);
            dictionary["MaxPlayers"] = settings.maxPlayers;

            dictionary["AutoScaleImposters"] = settings.autoScaleImposters ? 1 : 0;
            dictionary["AutoScaleNeutrals"] = settings.autoScaleNeutrals ? 1 : 0;
            
            dictionary["ImpostorsNumber"] = settings.impostorsNumber;
            dictionary["NeutralsNumber"] = settings.neutralsNumber;
            dictionary["DiscussionTime"] = settings.discussionTime;
            dictionary["VotingTime"] = settings.votingTime;
            dictionary["VisualRange"] = settings.visualRange ? 1 : 0;
            dictionary["CrewmatesVision"] = settings.crewmatesVision;
            dictionary["ImpostorsVision"] = settings.impostorsVision;
            dictionary["JesterVision"] = settings.jesterVision;
            dictionary["VultureVision"] = settings.vultureVision;
            dictionary["PigeonVision"] = settings.pigeonVision;
            dictionary["FalconVision"] = settings.falconVision;
            dictionary["PelicanVision"] = settings.pelicanVision;
            dictionary["RavenVision"] = settings.ravenVision;
            dictionary["CuckooVision"] = settings.cuckooVision;

            dictionary["PlayersSpeed"] = settings.playersSpeed;
            dictionary["TasksPerPlayer"] = settings.tasksPerPlayer;
            dictionary["TasksPerPlayerOffset"] = settings.tasksPerPlayerOffset;
            // godzillaCooldown is stored under MorphCooldown, the key the reader uses for it.
            dictionary["MorphCooldown"] = settings.godzillaCooldown;
            dictionary["KillCooldown"] = settings.killCooldown;
            dictionary["EmergencyCooldown"] = settings.emergencyCooldown;
            dictionary["SabotageCooldown"] = settings.sabotageCooldown;

            // The reader maps 0 and 1 to Shown and AfterMeetings and every other value to Hidden,
            // so this int must follow that numbering for the value to come back the same.
            dictionary["TaskBarVisibility"] = (int) settings.taskBarVisibility;
            dictionary["VotingType"] = (int) settings.votingType;
            
            dictionary["HideEjects"] = settings.hideEjects ? 1 : 0;
            dictionary["ProximityChat"] = settings.proximityChat ? 1 : 0;
            dictionary["RandomStartPositions"] = settings.randomStartPositions ? 1 : 0;
            
            dictionary["RoleReveal"] = settings.roleReveal ? 1 : 0;
            dictionary["BlindImpostors"] = settings.blindImpostors ? 1 : 0;
            dictionary["AssignFakeTasks"] = settings.assignFakeTasks ? 1 : 0;
            dictionary["HideVisualTasks"] = settings.hideVisualTasks ? 1 : 0;
            dictionary["EmergenciesNumber"] = settings.emergenciesNumber;
            
            dictionary["AutoKick"] = settings.autoKick ? 1 : 0;
            dictionary["GameModeIndex"] = settings.gameModeIndex;
            dictionary["OpeningStatements"] = settings.openingStatements ? 1 : 0;
            dictionary["DisableSpectators"] = settings.disableSpectators ? 1 : 0;

            dictionary["InGameDucks"] = settings.inGameDucks;
            dictionary["InGameNeutrals"] = settings.inGameNeutrals;

            dictionary["FlashlightModeGoose"] = settings.flashlightModeGoose ? 1 : 0;
            dictionary["FlashlightModeDuck"] = settings.flashlightModeDuck ? 1 : 0;
            dictionary["FlashlightModeJester"] = settings.flashlightModeJester ? 1 : 0;
            dictionary["FlashlightModeVulture"] = settings.flashlightModeVulture ? 1 : 0;
            dictionary["FlashlightModePigeon"] = settings.flashlightModePigeon ? 1 : 0;
            dictionary["FlashlightModeFalcon"] = settings.flashlightModeFalcon ? 1 : 0;
            dictionary["FlashlightModePelican"] = settings.flashlightModePelican ? 1 : 0;
            dictionary["FlashlightModeRaven"] = settings.flashlightModeRaven ? 1 : 0;
            dictionary["FlashlightModeCuckoo"] = settings.flashlightModeCuckoo ? 1 : 0;

            // Appends the role keys to the same map, and which roles appear depends on the
            // blacklist at call time.
            ConvertRolesToDictionary(settings.roleSettings, dictionary);
            
            return dictionary;
        }

        /// <summary>
        /// Reports whether a role is banned, either directly or through any role that
        /// GetSameRolesOfSameDuo returns for it, and outputs the game mode of the blacklist entry
        /// found. Each loop returns on its first element, so only the first ban found counts. With
        /// no ban, gamemodeId is the default EGameMode and the result is false.
        /// </summary>
        public static bool IsForbiddenInRoleSettings(RoleType type, out EGameMode gamemodeId)
        {
            foreach (var ban in AdvancedRoleParameters.BlackList.Where(ban => ban.Item1 == type))
            {
                gamemodeId = ban.Item2;
                return true;
            }

            var sameRolesDuo = Objects.RoleSettings.GetSameRolesOfSameDuo(type);
            foreach (var a in sameRolesDuo)
            {
                foreach (var ban in AdvancedRoleParameters.BlackList.Where(ban => ban.Item1 == a))
                {
                    gamemodeId = ban.Item2;
                    return true;
                }
            }

            gamemodeId = default;
            return false;
        }
        
        /// <summary>
        /// Works like IsForbiddenInRoleSettings, but the second check compares each blacklist entry
        /// with the single role from GetSameDuoRole rather than a list of roles.
        /// </summary>
        public static bool IsForbiddenInRoleSettingsWithDuoRoles(RoleType type, out EGameMode gamemodeId)
        {
            foreach (var ban in AdvancedRoleParameters.BlackList.Where(ban => ban.Item1 == type))
            {
                gamemodeId = ban.Item2;
                return true;
            }
            
            // The filter calls GetSameDuoRole again for each blacklist entry.
            foreach (var a in AdvancedRoleParameters.BlackList.Where(a => Objects.RoleSettings.GetSameDuoRole(type) == a.Item1))
            {
                gamemodeId = a.Item2;
                return true;
            }

            gamemodeId = default;
            return false;
        }

        /// <summary>
        /// Returns the map key that holds a role's main value: the chance for a duo role, and the
        /// crewmate count otherwise. For example, a non-duo role named X gives XNumberOfCrewmates.
        /// A role that is neither valid nor duo gives an empty string, which matches no key the
        /// converters write.
        /// </summary>
        public static string GetSettingsKeyFromRole(RoleType roleType)
        {
            if (!RoleInfo.ValidRoleTypes.Contains(roleType) && !RoleInfo.IsDuoRole(roleType)) return "";
            
            var key = $"{Enum.GetName(typeof(RoleType), roleType)}";
            key += RoleInfo.IsDuoRole(roleType) ? "Chance" : "NumberOfCrewmates";
            return key;
        }

        /// <summary>
        /// Returns only the entries of the new settings whose values differ from the old ones; if
        /// only KillCooldown changed, the result holds that one key. Both maps are built here one
        /// after the other, so with an unchanged blacklist they have the same keys and every
        /// oldDict lookup succeeds. Values are compared as exact floats, and identical settings
        /// give an empty map.
        /// </summary>
        public static Dictionary<string, float> CalculateSettingsDelta(GameSettings oldGmeSettings, GameSettings gameSettings)
        {
            var dict = ConvertSettingsToDictionary(gameSettings);
            var oldDict = ConvertSettingsToDictionary(oldGmeSettings);

            return new Dictionary<string, float>(dict.Where(s => oldDict[s.Key] != s.Value)
                .ToDictionary(s => s.Key, s => s.Value));
        }
    }
}
