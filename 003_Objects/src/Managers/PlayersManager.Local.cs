using Photon.Pun;

namespace Managers
{
    public partial class PlayersManager
    {
        /// <summary>The local player as the network knows it: its id (the actor number).</summary>
        public readonly struct NetworkPlayer
        {
            public readonly int ID;

            public NetworkPlayer(int id) => ID = id;
        }

        public static NetworkPlayer LocalPlayer =>
            new NetworkPlayer(PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.ActorNumber : Const_NetworkID.INVALID);

        /// <summary>The local player's id as the mall's events carry it.</summary>
        public static ushort LocalPlayerID => (ushort)LocalPlayer.ID;
    }
}
