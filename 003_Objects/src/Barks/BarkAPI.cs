using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace Barks
{
    /// <summary>Sends a player's network events to the room.</summary>
    public static class BarkAPI
    {
        /// <summary>Target that stands for every player of the room, the sender included.</summary>
        public const int ALL_TARGETS = 255;

        /// <summary>
        /// Sends the event code with its data from the player: to every player for ALL_TARGETS,
        /// else to the player of that number; reliably when asked. Nothing is sent outside a room.
        /// </summary>
        public static void PhotonNetwork_RaiseStaticEvent(PhotonPlayer_TPS sender, byte eventCode, byte[] data, int target, bool reliable)
        {
            if (!PhotonNetwork.InRoom) return;

            var options = target == ALL_TARGETS
                ? new RaiseEventOptions { Receivers = ReceiverGroup.All }
                : new RaiseEventOptions { TargetActors = new[] { target } };

            PhotonNetwork.RaiseEvent(eventCode, data, options, reliable ? SendOptions.SendReliable : SendOptions.SendUnreliable);
        }
    }
}
