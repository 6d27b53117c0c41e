/*
 * A Unity component that holds room-tracking state: two static blocking flags, the previous room
 * name, its sound rules and a LocalRoomChange callback.
 */
namespace Handlers.GameHandlers {
    public class RoomUpdater : UnityEngine.MonoBehaviour {
        /// <summary>
        /// Static, so each flag is shared by every RoomUpdater instance.
        /// </summary>
        private static bool blockRoomUpdate;
        private static bool blockRoomSoundUpdate;
        private string prevRoom;
        private Objects.RoomSoundRules prevRoomRulesObj;
        private RoomUpdater.LocalRoomChange onLocalRoomChange;

        public Objects.RoomSoundRules PrevRoomRulesObj { get { return prevRoomRulesObj; } }

        /// <summary>
        /// Callback signature that takes a room name.
        /// </summary>
        public delegate void LocalRoomChange(string roomName);
    }
}
