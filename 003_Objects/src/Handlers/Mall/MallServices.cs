using Photon.Pun;
using UnityEngine;

namespace Handlers.Mall
{
    /// <summary>The kinds of map the mall game can be on: its lobby, or one of the mall's levels.</summary>
    public enum MapType
    {
        Lobby,
        MallLevel
    }

    /// <summary>The local player in the mall: the scene it stands in.</summary>
    public class Player : Singleton<Player>
    {
        /// <summary>The name of the scene the player's object is in.</summary>
        public string CurrentSceneName => gameObject.scene.name;
    }

    /// <summary>The loading screen: the scene it says is being loaded.</summary>
    public class LoadingManager : Singleton<LoadingManager>
    {
        public string SceneName { get; private set; }

        public void SetSceneName(string sceneName) => SceneName = sceneName;
    }

    /// <summary>The analytics of the mall: the map the player is on, sent with every event.</summary>
    public class AnalyticsManager : Singleton<AnalyticsManager>
    {
        public string MapName { get; private set; }

        public void SetMapName(string mapName) => MapName = mapName;
    }

    /// <summary>The mall's maps: the scene a player is expected in (the room's mall level, else the lobby).</summary>
    public class MapsManager : Singleton<MapsManager>
    {
        public const string LOBBY_SCENE = "Monke_Lobby";

        /// <summary>The mall level the room plays; 0 while it plays none.</summary>
        public int currentLevel;

        public string GetExpectedSceneName() => currentLevel > 0 ? "Mall_" + currentLevel : LOBBY_SCENE;
    }

    /// <summary>The Photon room as the mall sees it.</summary>
    public static class PhotonRoomManager
    {
        /// <summary>Whether the player is connected, ready, and in a room.</summary>
        public static bool IsPlayerConnectedAndReadyInRoom => PhotonNetwork.IsConnectedAndReady && PhotonNetwork.InRoom;
    }
}
