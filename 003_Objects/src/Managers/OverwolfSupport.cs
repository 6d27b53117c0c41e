using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>The kinds of cosmetic the player's randomized outfit is made of, in the order CurrentCosmetics keeps them.</summary>
    public enum RandomizerType
    {
        HAT,
        CLOTHES,
        EYES,
        FART,
        PET,
        STINGER,
        BANNER,
        CARD
    }

    /// <summary>A cosmetic picked for the player's outfit: its id.</summary>
    public class Randomizer
    {
        public string Name;

        public Randomizer(string name) => Name = name;
    }

    /// <summary>The players of a game as the overlay reports them: one by id, and the others near a player.</summary>
    public class GamePlayers
    {
        public PlayableEntity Get(string playerId) =>
            playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) ? entity : null;

        /// <summary>The other players, nearest to the player first; the dead and the local player left out when asked.</summary>
        public IEnumerable<PlayableEntity> GetNeighbours(string playerId, bool exDead = false, bool exLocal = false)
        {
            PlayableEntity player = Get(playerId);
            Vector3 from = player != null ? player.transform.position : Vector3.zero;
            return PlayableEntity.PlayableEntities.Values
                .Where(e => e != null && e != player && (!exDead || e.IsAlive) && (!exLocal || !e.IsLocal))
                .OrderBy(e => (e.transform.position - from).sqrMagnitude)
                .ToList();
        }
    }

    /// <summary>A game the player is in: its place among the games, and its players.</summary>
    public class CurrentGame
    {
        public int index;
        public GamePlayers playerHandler = new GamePlayers();

        public void Deconstruct(out int idx, out GamePlayers data)
        {
            idx = index;
            data = playerHandler;
        }
    }

    /// <summary>What the overlay reads of the player and its game: the games, the local player and role, its outfit, tasks and lobby.</summary>
    public static class PlayerVariables
    {
        private static readonly List<CurrentGame> currentGames = new List<CurrentGame> { new CurrentGame() };

        /// <summary>The games the player is in (the one being played first).</summary>
        public static List<CurrentGame> CurrentGames => currentGames;

        public static PlayableEntity LocalPlayerInGame => PlayableEntity.Instance;

        public static object CurrentPlayer => PlayableEntity.Instance;

        public static object CurrentRole => PlayableEntity.Instance != null ? PlayableEntity.Instance.PlayerRole : null;

        /// <summary>The tasks assigned to each player, by player id.</summary>
        public static Dictionary<string, List<string>> AssignedTasksPerPlayer =>
            PlayableEntity.PlayableEntities
                .Where(p => p.Value != null && p.Value.GetComponent<EntityTaskComponent>() != null)
                .ToDictionary(p => p.Key, p => p.Value.GetComponent<EntityTaskComponent>().tasks.Where(t => t != null).Select(t => t.Name).ToList());

        /// <summary>The local player's outfit, one cosmetic a RandomizerType.</summary>
        public static object[] CurrentCosmetics
        {
            get
            {
                CosmeticsData c = PlayableEntity.Instance != null ? PlayableEntity.Instance.Cosmetics : null;
                return new object[]
                {
                    new Randomizer(c?.hat), new Randomizer(c?.clothes), new Randomizer(c?.eyes), new Randomizer(c?.fart),
                    new Randomizer(c?.pet), new Randomizer(c?.stinger), new Randomizer(c?.banner), new Randomizer(c?.card)
                };
            }
        }

        /// <summary>The player's mastery level and the progress (0-1) toward the next one.</summary>
        public static int MasteryLevel;
        public static float MasteryProgress;

        public static string LobbyGameName => PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.Name : "";

        public static string LobbyPlayerName => PhotonNetwork.NickName ?? "";

        public static string GameId => PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.Name : "";

        public static string Id => PlayableEntity.Instance != null ? PlayableEntity.Instance.UserID : "";
    }

    /// <summary>The roles' names, by role (the role's name with its words apart).</summary>
    public static class GGD
    {
        public static readonly Dictionary<RoleType, string> RoleNames =
            Enum.GetValues(typeof(RoleType)).Cast<RoleType>().Distinct()
                .ToDictionary(r => r, r => Regex.Replace(r.ToString(), "(?<=[a-z])(?=[A-Z])", " "));
    }

    /// <summary>The materials given to the player this match, by kind.</summary>
    public static class MaterialsManager
    {
        public static readonly Dictionary<string, int> GIVEN_MATERIALS = new Dictionary<string, int>();
    }

    /// <summary>Reports of the game's own faults to the analytics.</summary>
    public static class GALogger
    {
        public static void BadOnTaskDoneReelData(string message)
        {
            Debug.LogWarning(message);
            GameAnalyticsSDK.GameAnalytics.NewDesignEvent("Error:TaskDoneReelData");
        }
    }

    /// <summary>The tasks that can be assigned: every task of the scene, by name.</summary>
    public static class AssignTasksManager
    {
        public static string[] TASK_NAMES => UnityEngine.Object.FindObjectsOfType<GameTask>().Select(t => t.Name).Distinct().ToArray();
    }

    /// <summary>The players loaded in the game, by id.</summary>
    public static class ManagerReference
    {
        public static Dictionary<string, PlayableEntity> PlayersLoaded => PlayableEntity.PlayableEntities;
    }
}
