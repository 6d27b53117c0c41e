using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers {
    /// <summary>The phase of a match as this client sees it.</summary>
    /// <summary>
    /// The states of a match. After Ended come the meeting's own steps (lobby, intermission,
    /// waiting, menu, map vote), and last the vote's result, so every state from TestingResult on
    /// shows the result.
    /// </summary>
    public enum EGameState { Lobby, Tutorial, WarmUp, Playing, Meeting, Ended, StartLobby, Intermission, Waiting, MainMenu, StartMapVoting, TestingResult }

    /// <summary>
    /// The networked side of a match: the map in play, the game host, the negative tasks handed out,
    /// the red herring, broadcasting players and the meetings called.
    /// </summary>
    public class NetGameManager : MonoBehaviour {
        public static NetGameManager Instance { get; private set; }
        private static EGameState gameStateLocal;

        public MapManager CurrentMapManager;
        public bool isSetupComplete;
        public PlaySchema currentPlaySchema = new PlaySchema();
        public PlayableEntity gameHost;
        public string redHerringSelection;
        public readonly List<string> negativeTaskIds = new List<string>();
        public readonly HashSet<string> broadcastingPlayerIds = new HashSet<string>();
        public event Action<string, string, bool> OnMeetingCalled;
        public event Action<string> OnPlayerInfo;

        private void Awake() => Instance = this;
        private void OnDestroy() { if (Instance == this) Instance = null; }

        public static EGameState GetGameStateLocal() => gameStateLocal;
        public static void SetGameStateLocal(EGameState state) => gameStateLocal = state;

        public PlayableEntity GetGameHost() => gameHost;
        public string GetRedHerringSelection() => redHerringSelection;
        public void AssignNegativeTask(string taskId) => negativeTaskIds.Add(taskId);
        public void StopBroadCastPlayerIdRPC(string id) => broadcastingPlayerIds.Remove(id);

        /// <summary>An emergency meeting has no body: the body id is null.</summary>
        public void CallEmergencyMeeting(string reporterUserId, bool sacrifice) => OnMeetingCalled?.Invoke(reporterUserId, null, sacrifice);
        public void CallReportMeeting(string reporterUserId, string bodyUserId) => OnMeetingCalled?.Invoke(reporterUserId, bodyUserId, false);
        public void GeneratePlayerInfo(string json) => OnPlayerInfo?.Invoke(json);

        [Serializable]
        public class PlaySchema { public string schemaName; }
    }

    /// <summary>Loads the map scenes and keeps the map manager of the one loaded.</summary>
    public class NetworkMapLoader : MonoBehaviour {
        public static NetworkMapLoader Instance { get; private set; }
        public MapManager currentMapManager;

        private void Awake() => Instance = this;
    }
}
