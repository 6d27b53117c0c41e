using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.UI;
using Photon.Pun;

namespace Handlers.GameHandlers
{
    /// <summary>The players in the room: every playable entity, by user id or by slot letter (A is slot 0).</summary>
    public partial class RoomHandler
    {
        public static RoomHandler Instance { get; } = new RoomHandler();

        public List<PlayableEntity> players => PlayableEntity.PlayableEntities.Values.Where(p => p != null).ToList();

        /// <summary>The player with the user id, else the player in the slot a single letter names.</summary>
        public PlayableEntity GetPlayerWithID(string id)
        {
            if (id != null && PlayableEntity.PlayableEntities.TryGetValue(id, out PlayableEntity player))
                return player;
            if (id != null && id.Length == 1 && id[0] >= 'A' && id[0] <= 'Z')
                return players.FirstOrDefault(p => p.GetSlotNumber() == id[0] - 'A');
            return null;
        }

        public PlayableEntity GetLocalPlayer() => PlayableEntity.Instance;

        /// <summary>The room's own data: whether the local player owns (hosts) it, and whether it has voice chat.</summary>
        public class RoomData
        {
            public bool isOwner => PhotonNetwork.IsMasterClient;

            public bool voiceChat => PhotonNetwork.CurrentRoom != null
                && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(PhotonNetController.voiceChatByte, out object value)
                && value is int on && on == 1;
        }

        public readonly RoomData roomData = new RoomData();
    }
}
