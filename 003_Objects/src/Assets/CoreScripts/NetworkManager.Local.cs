using Photon.Pun;
using Photon.Realtime;

namespace Assets.CoreScripts
{
    public partial class NetworkManager
    {
        /// <summary>The local player in the room.</summary>
        public Player LocalPlayer => PhotonNetwork.LocalPlayer;
    }
}
