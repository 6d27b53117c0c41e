using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace UI.Lobbies
{
    /// <summary>
    /// The player's lobby client: makes and joins free and ranked rooms through Photon, and closes the lobby's parameters panel.
    /// </summary>
    public class LocalClient : MonoBehaviour
    {
        public static LocalClient instance;

        public const string FreeRoomPrefix = "free_";
        public const string RankedRoomPrefix = "ranked_";

        [SerializeField] private GameObject lobbyParameters;

        private void Awake() => instance = this;

        private void OnDestroy()
        {
            if (instance == this)
                instance = null;
        }

        public void CloseLobbyParameters()
        {
            if (lobbyParameters != null)
                lobbyParameters.SetActive(false);
        }

        /// <summary>Makes a free room for the number of players, under a random name.</summary>
        public bool CreateFreeRoomRandom(int players) =>
            PhotonNetwork.CreateRoom(FreeRoomPrefix + Random.Range(0, int.MaxValue), new RoomOptions { MaxPlayers = players });

        /// <summary>Makes a ranked room for the number of players.</summary>
        public bool CreateRankedGame(int players) =>
            PhotonNetwork.CreateRoom(RankedRoomPrefix + Random.Range(0, int.MaxValue), new RoomOptions { MaxPlayers = players });

        public bool JoinFreeRoom() => PhotonNetwork.JoinRandomRoom();

        public bool JoinRankedRoom() => PhotonNetwork.JoinRandomRoom();
    }
}
