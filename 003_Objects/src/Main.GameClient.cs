/*
 * Works out the client state on each read: in game if the game manager says so, otherwise in lobby
 * while in a Photon room, otherwise offline.
 */
using Managers.GameManagers;
using Photon.Pun;

public static partial class Main
{
    /// <summary>The game client's state.</summary>
    public class Client
    {
        public EClientGameState State =>
            GameManager.Instance != null && GameManager.Instance.IsInGame() ? EClientGameState.InGame :
            PhotonNetwork.InRoom ? EClientGameState.InLobby : EClientGameState.Offline;
    }

    public static readonly Client GameClient = new Client();
}
