using Photon.Pun;

namespace Managers
{
    /// <summary>Loads a scene for the whole room: the host loads it and the others follow.</summary>
    public static class NetworkSceneLoader
    {
        public static void NetworkLoadScene(string sceneName)
        {
            if (!PhotonNetwork.InRoom || PhotonNetwork.IsMasterClient)
                PhotonNetwork.LoadLevel(sceneName);
        }
    }
}
