using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Objects.PlayerRoles;
using Photon.Pun;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The hub: the local player's settings, its canvases, the crows' allies to add, and the game's
    /// data (its records and messages) for the statistics screens.
    /// </summary>
    public class HubManager : MonoBehaviour
    {
        /// <summary>The camera of the hub's scene.</summary>
        public CameraController cameraController;

        /// <summary>The local player's name and id.</summary>
        public class PlayerSettings
        {
            public string UserId => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.UserId : null;

            public string Username => PhotonNetwork.NickName;
        }

        /// <summary>The players the local player is asked to add as allies after a game.</summary>
        [Serializable]
        public class PlayerSettingsContainer
        {
            public List<string> addCrowsUserInfo = new List<string>();
        }

        /// <summary>A block of a game's records (each an object array).</summary>
        [Serializable]
        public class GameDataBlock
        {
            public List<object[]> Array = new List<object[]>();
        }

        /// <summary>A game's data as the replay keeps it.</summary>
        [Serializable]
        public class GameDataTTV
        {
            public List<GameDataBlock> Data = new List<GameDataBlock> { new GameDataBlock() };
        }

        public static HubManager Instance { get; private set; }

        public static readonly PlayerSettings LocalPlayerSettings = new PlayerSettings();

        public PlayerSettingsContainer playerSettingsContainer = new PlayerSettingsContainer();

        /// <summary>Where windows (the ally requests) are opened.</summary>
        public Transform canvases;

        /// <summary>Whether the local player faces right.</summary>
        public bool facingRight = true;

        /// <summary>Whether a game has been played this session.</summary>
        public bool hasPlayed;

        /// <summary>The records of the games played, the latest first.</summary>
        public List<GameDataTTV> fullGameDataTTV = new List<GameDataTTV> { new GameDataTTV() };

        /// <summary>The game's messages as received ('|'-separated fields).</summary>
        public List<string> fullMessageQueue = new List<string>();

        private void Awake()
        {
            Instance = this;
            if (canvases == null)
                canvases = transform;
        }
    }

    /// <summary>Whether the game is played online (in a room of the server).</summary>
    public class NetworkedManager
    {
        public static NetworkedManager Instance { get; } = new NetworkedManager();

        public bool IsOnline => PhotonNetwork.InRoom && !PhotonNetwork.OfflineMode;
    }

    /// <summary>The replay of a game: whether its recap is shown, and its players.</summary>
    public class ReplayGameManager : MonoBehaviour
    {
        public static ReplayGameManager Instance { get; private set; }

        public bool inRecap;

        private void Awake() => Instance = this;

        /// <summary>The replayed player of the id (null when there is none).</summary>
        public ReplayPlayerHandler GetReplayPlayerHandler(string uid)
        {
            foreach (ReplayPlayerHandler handler in FindObjectsOfType<ReplayPlayerHandler>())
            {
                if (handler.playerData != null && handler.playerData.uid == uid)
                    return handler;
            }
            return null;
        }
    }

    /// <summary>The hub's modules: moving the players between its sections.</summary>
    public class ModuleManager : MonoBehaviour
    {
        public static ModuleManager instance;

        /// <summary>Raised when the players are sent to a section (with the message for the clients).</summary>
        public event Action<GCamera.HubSectionType, MessageToClientAfterTransition> OnPlayersMovedToSection;

        /// <summary>Raised when the players are moved on the grid.</summary>
        public event Action<MessageToClientAfterTransition> OnPlayersMovedToPosition;

        private void Awake() => instance = this;

        public void MovePlayersToSectionServer(GCamera.HubSectionType section, MessageToClientAfterTransition message) =>
            OnPlayersMovedToSection?.Invoke(section, message);

        public void RpcMovePlayersToPosition(int gridObjectIndex, float baseSpeed, float speedMultiple, string uid) =>
            OnPlayersMovedToPosition?.Invoke(new MessageToClientAfterTransition
            {
                gridObjectIndex = gridObjectIndex,
                baseSpeed = baseSpeed,
                speedMultiple = speedMultiple,
                UID = uid
            });
    }

    /// <summary>The daily quests the local player completed.</summary>
    public class DailyQuestManager
    {
        [Serializable]
        public class CompletedQuest
        {
            public string questID;
        }

        public static DailyQuestManager Instance { get; } = new DailyQuestManager();

        public readonly List<CompletedQuest> _localPlayerCompletedQuests = new List<CompletedQuest>();
    }

    /// <summary>The social menu: the local player's id.</summary>
    public class SocialMenuManager
    {
        public static SocialMenuManager Instance { get; } = new SocialMenuManager();

        public string GetLocalPlayerUID() => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.UserId : null;
    }
}

namespace RPCs
{
    /// <summary>The calls the host fires to everyone: a lost manager's information and the servers' lists reset.</summary>
    public class RPCHandler
    {
        public static RPCHandler Instance { get; } = new RPCHandler();

        public event Action<string> OnManagerLossInformation;

        public event Action OnResetServerLists;

        public void FireOnManagerLossInformationEvent(string information) => OnManagerLossInformation?.Invoke(information);

        public void FireResetServerLists() => OnResetServerLists?.Invoke();
    }
}
