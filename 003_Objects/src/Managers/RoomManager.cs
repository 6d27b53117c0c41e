using Photon.Pun;
using Photon.Realtime;

namespace Managers
{
    /// <summary>
    /// Keeps the room the player is in, and the last one after leaving it.
    /// </summary>
    public partial class RoomManager : MonoBehaviourPunCallbacks
    {
        public Room cachedRoom;

        public override void OnJoinedRoom() => cachedRoom = PhotonNetwork.CurrentRoom;
    }
}
