using System;
using System.Collections.Generic;
using System.Linq;
using Managers.GameManagers;
using Objects;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>How the match is played: online with other players, or offline (the sandbox).</summary>
    public class ProgressManager
    {
        private static ProgressManager instance;

        public static ProgressManager Instance => instance ??= new ProgressManager();

        /// <summary>Whether the match is played online (in a room of the server).</summary>
        public bool IsOnlineMode => PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode;

        /// <summary>Whether the meeting under way chooses the next map.</summary>
        public bool IsMapSelectionRound { get; set; }
    }

    /// <summary>
    /// What the match keeps of its players: the round state an observer sees, and the swaps of
    /// the sandbox (which player took which entity).
    /// </summary>
    public class StatsStorage
    {
        private static StatsStorage instance;

        public static StatsStorage Instance => instance ??= new StatsStorage();

        /// <summary>The state of the round the observer watches.</summary>
        public EGameState observeRoundState = EGameState.Lobby;

        /// <summary>The entity each player plays after the swaps, by the player's id.</summary>
        public readonly Dictionary<string, string> swappedPlayers = new Dictionary<string, string>();

        /// <summary>The player of the first info takes the entity of the second, and the other way round.</summary>
        public void AllotSwappedPlayers(PlayableEntityInfo localPlayerInfo, PlayableEntityInfo otherPlayerInfo)
        {
            if (localPlayerInfo == null || otherPlayerInfo == null)
                return;
            swappedPlayers[localPlayerInfo.id] = otherPlayerInfo.id;
            swappedPlayers[otherPlayerInfo.id] = localPlayerInfo.id;
        }
    }

    /// <summary>The local connection's part in the sandbox: the bot it drives, by its place in the match.</summary>
    public class ConnectionManager
    {
        private static ConnectionManager instance;

        public static ConnectionManager Instance => instance ??= new ConnectionManager();

        public int sandboxBotIndex;
    }

    /// <summary>Hands the sandbox's bots to the controllers.</summary>
    public class ControllerRedistributionHelper
    {
        private static ControllerRedistributionHelper instance;

        public static ControllerRedistributionHelper Instance => instance ??= new ControllerRedistributionHelper();

        /// <summary>
        /// The place in the match of the player the controller drives; -1 when it drives none that
        /// is in the match.
        /// </summary>
        public int GetUnassignedBotMatchDataIndex(NMyController controller) =>
            controller == null ? -1 : PlayersManager.Instance.GetAssignedIndex(controller.GetOwnerId());
    }

    /// <summary>A controller of the match, owned by one player (its owner's id as a number).</summary>
    public class NMyController : MonoBehaviour
    {
        public ulong ownerId;

        public string GetOwnerId() => ownerId.ToString();
    }

    /// <summary>The local client's calls to the match's host.</summary>
    public static class NManager
    {
        /// <summary>The local client's id (its actor number).</summary>
        public static ulong OwnerClientId => PhotonNetwork.LocalPlayer != null ? (ulong)Math.Max(0, PhotonNetwork.LocalPlayer.ActorNumber) : 0UL;

        /// <summary>
        /// A vote: the voter's vote is counted for the target (nothing is counted for a skip),
        /// and the game manager tells the vote's listeners.
        /// </summary>
        public static void VoteServerRpc(bool isSkip, string voterId, string targetId)
        {
            if (!isSkip)
                PlayersManager.Instance.allPlayersVotesDic[targetId].Add(voterId);
            if (GameManager.Instance != null)
                GameManager.Instance.OnPlayerVoteEvent(voterId, isSkip ? string.Empty : targetId);
        }
    }

    /// <summary>The game's maps by their short names (which also name the maps' cosmetics).</summary>
    public static class MapDatabase
    {
        public class MapEntry
        {
            public EMap map;

            public string shortName;
        }

        /// <summary>Every map of the game (None, Random and the COUNT marker left out).</summary>
        public static readonly IReadOnlyList<MapEntry> DA_ALL_MAPS = Enum.GetValues(typeof(EMap)).Cast<EMap>()
            .Where(map => map != EMap.None && map != EMap.Random && map != EMap.COUNT)
            .Select(map => new MapEntry { map = map, shortName = map.ToString() })
            .ToList();
    }

    /// <summary>The colours of the teams on the match's charts.</summary>
    public static class DATourneyManager
    {
        public enum TeamColours
        {
            Goose,
            Assassin,
            Detective,
            Unmarked
        }
    }

    /// <summary>The match's statistics as the local client shows them: the colour of each team on the charts.</summary>
    public class LocalStatsManager
    {
        public static LocalStatsManager Singleton { get; } = new LocalStatsManager();

        private readonly Dictionary<DATourneyManager.TeamColours, Color> chartColours = new Dictionary<DATourneyManager.TeamColours, Color>
        {
            [DATourneyManager.TeamColours.Goose] = new Color32(48, 119, 180, 255),
            [DATourneyManager.TeamColours.Assassin] = new Color32(182, 55, 59, 255),
            [DATourneyManager.TeamColours.Detective] = new Color32(98, 175, 80, 255),
            [DATourneyManager.TeamColours.Unmarked] = new Color32(128, 128, 128, 255)
        };

        public Color FindColourForChart(DATourneyManager.TeamColours team) =>
            chartColours.TryGetValue(team, out Color colour) ? colour : Color.white;

        public void SetColourForChart(DATourneyManager.TeamColours team, Color colour) => chartColours[team] = colour;
    }

    /// <summary>The sandbox's part of the gameplay: whether its bot has voted.</summary>
    public class SandboxGameplayManager : GameplayManager
    {
        public bool bot1Voted;
    }

    /// <summary>The cosmetics named after a map, by the map's franchise id.</summary>
    public class MapCosmeticIdToInfoConversion
    {
        public readonly Dictionary<string, UnlockableInfo> mapCosmeticIdToClothesInfo = new Dictionary<string, UnlockableInfo>();

        public readonly Dictionary<string, UnlockableInfo> mapCosmeticIdToHatInfo = new Dictionary<string, UnlockableInfo>();

        public readonly Dictionary<string, UnlockableInfo> mapCosmeticIdToEyesInfo = new Dictionary<string, UnlockableInfo>();

        public readonly Dictionary<string, UnlockableInfo> mapCosmeticIdToBannerInfo = new Dictionary<string, UnlockableInfo>();
    }

    public partial class NetworkingManager
    {
        public readonly MapCosmeticIdToInfoConversion mapCosmeticIdToInfoConversion = new MapCosmeticIdToInfoConversion();

        /// <summary>The controllers of the match's players.</summary>
        public List<NMyController> controllersRepConnections => FindObjectsOfType<NMyController>().ToList();
    }

    public partial class GameplayManager
    {
        /// <summary>Whether the secondary timer (the meeting's) is paused.</summary>
        public bool isSecondaryTimerPaused;

        /// <summary>Raised when the letterbox animation is to play (after a swap of players).</summary>
        public event Action OnLetterboxAnimStarted;

        public void StartLetterboxAnim() => OnLetterboxAnimStarted?.Invoke();
    }
}
