using Photon.Pun;

namespace Managers
{
    /// <summary>Loads a scene for the whole room: the host loads it and the others follow.</summary>
    public static class NetworkSceneLoader
    {
        public static void NetworkLoadScene(string sceneName)
        {
            // The room's clients follow the host's scene (a client that joins loads the one the host has).
            PhotonNetwork.AutomaticallySyncScene = true;
            if (!PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient)
                PhotonNetwork.LoadLevel(sceneName);
        }
    }
}
