using Managers.GameManagers;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.SceneManagement;

namespace Managers
{
    /// <summary>
    /// Keeps the room the player is in, and the last one after leaving it. The room's game is played in its map's
    /// scene: once the room is joined, the host loads it for the room, and once it is loaded its map joins the match.
    /// </summary>
    public partial class RoomManager : MonoBehaviourPunCallbacks
    {
        public Room cachedRoom;

        public override void OnJoinedRoom()
        {
            cachedRoom = PhotonNetwork.CurrentRoom;
            SceneManager.sceneLoaded += OnGameSceneLoaded;
            NetworkSceneLoader.NetworkLoadScene(Extensions.MapToScene(MainManager.I.GetCurrentMap()));
        }

        /// <summary>A room manager that is gone no longer waits for the room's scene (one that was never built).</summary>
        private void OnDestroy() => SceneManager.sceneLoaded -= OnGameSceneLoaded;

        private void OnGameSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name != Extensions.MapToScene(MainManager.I.GetCurrentMap())) return;
            SceneManager.sceneLoaded -= OnGameSceneLoaded;
            MapManager.CurrentMap = MainManager.I.GetCurrentMap();
            GameManager.Instance.ChangeGameMode(GetCurrentGameMode());
            Handlers.GameModeHandler.currentGameMode?.JoinMatch();
            MapManager.Instance.JoinMatch();
        }
    }
}
