/*
 * Decides which special roles players get and offers small role checks. RoleMap is built once by
 * reflection from every RegisterRole-tagged GGDRole type, and CreateRoleInstance uses it to choose
 * between an EmptyRole and RoleAssigner. PickFowlIdentities assigns the six fowl identities in a
 * fixed order from one shared pool, gating each pick with PossibilityCheck and each extra pick of
 * the same role with GenDouble; both turn a MaybeState setting into a percentage through
 * getProbability. The results are appended to the lists in FowlIdentitiesPickers.fowlIdentities,
 * which HasMimic reads. On Start, development onboarding flags can force certain setting states.
 */
using Handlers.SettingsHandler;
using static Managers.GarraDor;
using Managers;
using Objects.PlayerRoles;
using Managers.PlayerManagers;
using UnityEngine;
using Random = UnityEngine.Random;
using Handlers.GameHandlers.PlayerHandlers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Managers.PlayerManagers
{
    public partial class PlayerRolesManager : MonoBehaviour
    {
        /// <summary>
        /// Static, so it is shared by every instance; Start resets it to false.
        /// </summary>
        public static bool abortStartGame = false;
        public static string abortStartGameMessage = "";

        /// <summary>
        /// Scans only the executing assembly. ToDictionary throws if two types register the same
        /// RoleType, and a type with the attribute that is not a GGDRole is ignored.
        /// </summary>
        public static readonly Dictionary<RoleType, Type> RoleMap = (from t in Assembly.GetExecutingAssembly().GetTypes()
                                                                     let attribute = t.GetCustomAttribute<RegisterRole>()
                                                                     where attribute != null
                                                                     where typeof(GGDRole).IsAssignableFrom(t)
                                                                     select (attribute.Type, t)).ToDictionary(p => p.Type, p => p.t);
        private void Start()
        {
            abortStartGame = false;

            // Checked in order, so the HARD_MODE block wins when both development flags are set.
            // The hard loop zeroes setting indices 5 to 9; the intermediate branch sets 5 and 6 to
            // 1 and zeroes 7 to 9.
            if (Settings.HasKeyInDevelopment("HARD_MODE") && Settings.GetBoolValue("HARD_MODE"))
            {
                // Disable micmodes for onboarding, regardless of setting
                SettingsHandler.Instance.SetToggle("NoMicMode", false);
                SettingsHandler.Instance.SetState("Teams", 3);

                // Disable teams, random roles, zones, force hard mode
                for (int i = 5; i < 10; i++)
                {
                    SettingsHandler.Instance.SetState(i, 0);
                }
            }
            else if (Settings.HasKeyInDevelopment("INTERMEDIATE_MODE") && Settings.GetBoolValue("INTERMEDIATE_MODE"))
            {
                // Enable micmodes for onboarding, regardless of setting
                SettingsHandler.Instance.SetToggle("NoMicMode", true);

                // Enable teams
                SettingsHandler.Instance.SetState(5, 1);
                // Enable random roles, guaranted for intermediate
                SettingsHandler.Instance.SetState(6, 1);
                // Disable zones, disable hard mode
                for (int i = 7; i < 10; i++)
                {
                    SettingsHandler.Instance.SetState(i, 0);
                }
            }
        }

        /// <summary>
        /// A RoleType with no registered class gets an EmptyRole for the player; any registered
        /// type is handed to RoleAssigner.ChangePlayerRole.
        /// </summary>
        public static GGDRole CreateRoleInstance(RoleType type, PlayableEntity player)
        {
            if (!RoleMap.TryGetValue(type, out var enumType))
            {
                return new EmptyRole(player);
            }

            // The roles are components: the player's object takes the role's.
            return RoleAssigner.ChangePlayerRole(player, type);
        }

        /// <summary>
        /// Percent chance for a MaybeState. For example, PLS40 gives 40 and LOW gives 20; ON is not
        /// listed, so it lands in the 100 arm.
        /// </summary>
        public static int getProbability(MaybeToggleSettingValueHandler.MaybeState state)
        {
            return state switch
            {
                MaybeToggleSettingValueHandler.MaybeState.OFF => 0,
                MaybeToggleSettingValueHandler.MaybeState.PLS20 => 20,
                MaybeToggleSettingValueHandler.MaybeState.PLS40 => 40,
                MaybeToggleSettingValueHandler.MaybeState.PLS60 => 60,
                MaybeToggleSettingValueHandler.MaybeState.PLS80 => 80,
                MaybeToggleSettingValueHandler.MaybeState.NORMAL => 50,
                MaybeToggleSettingValueHandler.MaybeState.LOW => 20,
                MaybeToggleSettingValueHandler.MaybeState.HIGH => 80,
                // Anything else means guaranteed, so return 100
                _ => 100
            };
        }

        private static bool IsGuaranteed(MaybeToggleSettingValueHandler.MaybeState state)
        {
            return state == MaybeToggleSettingValueHandler.MaybeState.ON;
        }

        /// <summary>
        /// rand falls in 0–99, and a check passes when rand &lt; probability. Five or fewer players
        /// pass before the probability is used at all, so even OFF returns true there. With 13–15
        /// players the chance drops by 10: PLS60 with 14 players becomes 50, so a roll of 47 passes
        /// and a roll of 50 fails. OFF becomes -10 and can never pass.
        /// </summary>
        private static bool PossibilityCheck(MaybeToggleSettingValueHandler.MaybeState state)
        {
            int playerCount = GarraDor.RoomManager.Instance.Players().Count;
            int rand = Random.Range(0, 100);
            int probability = getProbability(state);
            

            if (playerCount <= 5)
            {
                Debug.Log($"<color=blue>Special Roles Guranteed</color>");
                return true;
            }

            if (playerCount is >= 13 and <= 15)
            {
                probability -= 10;
            }

            if (playerCount <= 12 && rand < probability)
            {
                Debug.Log($"<color=blue>Spawn Special {rand} of {probability} for {playerCount} players</color>");

                return true;
            }

            if (playerCount is >= 13 and <= 15 && rand < probability)
            {
                Debug.Log($"<color=yellow>Spawn Special {rand} of {probability} for {playerCount} players</color>");

                return true;
            }

            // The body returns on its first pass, so this acts as a single check for more than 15
            // players.
            while (playerCount > 15 && rand < probability)
            {
                Debug.Log($"<color=green>Spawn Special {rand} of {probability} for {playerCount} players</color>");

                return true;
            }
            return false;
        }

        /// <summary>
        /// ON always passes; otherwise the roll uses the same percentages, so OFF (0) never passes
        /// and PLS80 passes for rolls 0–79.
        /// </summary>
        private static bool GenDouble(MaybeToggleSettingValueHandler.MaybeState state)
        {
            if (IsGuaranteed(state))
            {
                return true;
            }
            int rand = Random.Range(0, 100);
            int probability = getProbability(state);

            if (rand < probability)
            {
                Debug.Log($"<color=blue>Generate Double {rand} of {probability}</color>");

                return true;
            }
            return false;
        }

        /// <summary>
        /// Only ON, NORMAL, LOW and HIGH count as able to appear; OFF and the PLS states do not.
        /// </summary>
        private static bool CanAppear(MaybeToggleSettingValueHandler.MaybeState state)
        {
            return state switch
            {
                MaybeToggleSettingValueHandler.MaybeState.ON or MaybeToggleSettingValueHandler.MaybeState.NORMAL or MaybeToggleSettingValueHandler.MaybeState.LOW or MaybeToggleSettingValueHandler.MaybeState.HIGH => true,
                _ => false,
            };
        }

        /// <summary>
        /// At most ceil(players / 5) of each identity: 12 players allow 3, 5 allow 1, and an empty
        /// array allows 0. The mafia prototype caps each identity at 1. Roles draw from one shared
        /// pool in the order assassin, sniper, mime, saboteur, spy, granny, so earlier roles can
        /// use up the players. Results are appended to the existing fowlIdentities lists without
        /// clearing them.
        /// </summary>
        public static void PickFowlIdentities(string[] players)
        {
            int maxIdentitiesAvailable = (int)Math.Ceiling(players.Length / 5f);

            if (PropertyManager.IsMafiaPrototype)
            {
                maxIdentitiesAvailable = 1;
            }

            var pickFromAssassin = true;
            var pickFromSniper = true;
            var pickFromMime = true;
            var pickFromSaboteur = true;
            var pickFromSpy = true;
            var pickFromGranny = true;

            // Get identities list
            string identitiesString = PropertyManager.driveData["identities"];
            // Array.Contains matches whole comma-separated tokens, so "Sa" does not switch on "S".
            // For example, "A,Sp" enables only assassin and spy.
            string[] identities = identitiesString.Split(",");

            pickFromAssassin = identities.Contains("A");
            pickFromSniper = identities.Contains("S");
            pickFromMime = identities.Contains("Mi");
            pickFromSaboteur = identities.Contains("Sa");
            pickFromSpy = identities.Contains("Sp");
            pickFromGranny = identities.Contains("G");

            // Pick random players
            var playerPool = players.ToList();
            var pickedPlayerIds = new List<string>();

            // Assassin
            if (pickFromAssassin)
            {
                // PossibilityCheck is rolled again before every pick. After a pick, the loop only
                // continues if the role's _DOUBLE roll passes, so a second holder of the same role
                // needs both rolls.
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("ASSASSIN")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;

                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    // Assassins and snipers are also listed in spiesPlayerIds; the other four
                    // identities go into crewPlayerIds.
                    FowlIdentitiesPickers.fowlIdentities.spiesPlayerIds.Add(playerId);
                    FowlIdentitiesPickers.fowlIdentities.assassins.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is assasain</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("ASSASSIN_DOUBLE")))
                    {
                        break;
                    }
                }
            }

            // Sniper
            if (pickFromSniper)
            {
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SNIPER")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;

                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    FowlIdentitiesPickers.fowlIdentities.spiesPlayerIds.Add(playerId);
                    FowlIdentitiesPickers.fowlIdentities.snipers.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is sniper</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SNIPER_DOUBLE")))
                    {
                        break;
                    }
                }
            }

            // Mime
            if (pickFromMime)
            {
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("MIME")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;

                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    FowlIdentitiesPickers.fowlIdentities.crewPlayerIds.Add(playerId);
                    FowlIdentitiesPickers.fowlIdentities.Mimes.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is mimic</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("MIME_DOUBLE")))
                    {
                        break;
                    }
                }
            }

            // Saboteur
            if (pickFromSaboteur)
            {
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SABOTEUR")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;

                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    FowlIdentitiesPickers.fowlIdentities.crewPlayerIds.Add(playerId);
                    FowlIdentitiesPickers.fowlIdentities.saboteurs.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is saboteur</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SABOTEUR_DOUBLE")))
                    {
                        break;
                    }
                }
            }

            // Spy
            if (pickFromSpy)
            {
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SPY")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;


                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    FowlIdentitiesPickers.fowlIdentities.crewPlayerIds.Add(playerId);
                    FowlIdentitiesPickers.fowlIdentities.spies.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is spy</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("SPY_DOUBLE")))
                    {
                        break;
                    }
                }
            }

            // Granny
            if (pickFromGranny)
            {
                for (int i = 0; i < maxIdentitiesAvailable && PossibilityCheck(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("GRANNY")); ++i)
                {
                    if (playerPool.Count == 0) break;

                    int randomIndex = UnityEngine.Random.Range(0, playerPool.Count);
                    string playerId = playerPool[randomIndex];

                    if (playerId == null) break;


                    // Remove from playerpool so that not same individual gets 2 special role
                    playerPool.Remove(playerId);
                    pickedPlayerIds.Add(playerId);

                    FowlIdentitiesPickers.fowlIdentities.crewPlayerIds.Add(playerId);
                    // Players picked under the granny setting are stored in the rabbits list.
                    FowlIdentitiesPickers.fowlIdentities.rabbits.Add(playerId);

                    Debug.Log($"<color=red>{playerId} is Rabbit</color>");

                    //Keep if you want to spawn 2nd role to same player
                    if (!GenDouble(GarraDor.Settings.GetMaybeRawValue<MaybeToggleSettingValueHandler.MaybeState>("GRANNY_DOUBLE")))
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// fowlIdentities is read null-safely; when it is null the lifted comparison null &gt; 0 is
        /// false, so the method returns false.
        /// </summary>
        public static bool HasMimic()
        {
            Debug.Log($"<color=yellow> HasMimic {FowlIdentitiesPickers.fowlIdentities?.Mimes.Count > 0} - {FowlIdentitiesPickers.fowlIdentities?.Mimes.Print()} </color>");
            return FowlIdentitiesPickers.fowlIdentities?.Mimes.Count > 0;
        }

        /// <summary>
        /// Calls GetType() on role before the log, so a null role throws there. The result is true
        /// when type is the role's runtime type or derives from it.
        /// </summary>
        public static bool IsRole(GGDRole role, Type type)
        {
            var isRole = role.GetType().IsAssignableFrom(type);

            Debug.Log($"<color=cyan>IsRole : {role?.GetType().Name} is {type.Name} : {isRole}</color>");

            return isRole;
        }

        /// <summary>
        /// Checks the role's type against the fixed list of four classes through IsRole, which logs
        /// each comparison.
        /// </summary>
        public static bool IsNeutral(GGDRole role)
        {
            var neutralIdentities = new List<Type>
            {
                typeof(KDAInfector),
                typeof(JKiller),
                typeof(KEKW),
                typeof(DCBravo)
            };

            var isNeutral = neutralIdentities.Any(type => IsRole(role, type));

            Debug.Log($"<color=cyan>Is Neutral Returning : {isNeutral}</color>");

            return isNeutral;
        }

        /// <summary>
        /// Enum version of the neutral check; it lists five role types, including CHAOS and
        /// SERIAL_KILLER, which have no class counterpart in the type-based overload.
        /// </summary>
        public static bool IsNeutral(RoleType role)
        {
            var neutralIdentities = new List<RoleType>
            {
                RoleType.VIRUS,
                RoleType.MURDERER,
                RoleType.SERIAL_KILLER,
                RoleType.SCANDAL,
                RoleType.CHAOS
            };

            var isNeutral = neutralIdentities.Any(type => type == role);

            Debug.Log($"<color=cyan>Is Neutral Returning : {isNeutral}</color>");

            return isNeutral;
        }
    }
}
