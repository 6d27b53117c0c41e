using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>Sends the event (unreliably, as the game's frequent events go) to the master client, which answers for the room.</summary>
        public void SEND_EventUnreliable(int eventCode, object[] data) =>
            PhotonNetwork.RaiseEvent((byte)eventCode, data, new RaiseEventOptions { Receivers = ReceiverGroup.MasterClient }, SendOptions.SendUnreliable);
    }
}
