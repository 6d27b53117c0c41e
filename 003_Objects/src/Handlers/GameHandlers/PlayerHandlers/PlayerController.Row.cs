using Objects.UI;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player as the player list's rows show it: its hashed id, whether it hosts, its voice
    /// chat and what the network shares of it, whom it answers to, and the spot it stands on.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>The player's hashed user id (its Photon user id).</summary>
        public string userHashedId => photonView != null && photonView.Owner != null ? photonView.Owner.UserId : UserID;

        /// <summary>Whether the player hosts the room.</summary>
        public bool isHost => photonView != null && photonView.Owner != null && photonView.Owner.IsMasterClient;

        /// <summary>Whether the local player hosts the room, and so may hand it on.</summary>
        public bool canTransferHost => PhotonNetwork.IsMasterClient;

        /// <summary>Whether the player is busy (its voice can't be managed from the list).</summary>
        public bool busy;

        /// <summary>The player's voice chat state.</summary>
        public VoiceChatStatus media = VoiceChatStatus.On;

        /// <summary>The player-master level the player answers to.</summary>
        public int master;

        /// <summary>What the network shares of the player's voice.</summary>
        public readonly NetworkedPlayer networkedPlayer = new NetworkedPlayer();

        /// <summary>The index of the spot the player stands on.</summary>
        public int myPlace;
    }
}
