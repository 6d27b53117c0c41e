using System.Linq;
using Objects.UI;

namespace Handlers.MenuSceneHandlers
{
    public partial class RoomsListHandler
    {
        /// <summary>The region the player prefers, lower case; empty for every region.</summary>
        public string preferredRegion = "";

        /// <summary>Shows the rooms again: those of the preferred region (every room's when none is).</summary>
        public void UpdateRoomsList(RoomInfo[] rooms)
        {
            DestroyRooms();
            InstantiateRooms(rooms.Where(room => room != null && (string.IsNullOrEmpty(preferredRegion) ||
                string.Equals(room.CustomProperties[RoomProperties.Region] as string, preferredRegion, System.StringComparison.OrdinalIgnoreCase))));
        }

        public void SortRoomsList() => SortRooms();
    }
}
