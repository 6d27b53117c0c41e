using System.Linq;
using Objects.UI;

namespace Handlers.MenuSceneHandlers
{
    public partial class RoomsListHandler
    {
        /// <summary>The region the player prefers, lower case; empty for every region.</summary>
        public string preferredRegion = "";

        /// <summary>What the rows last made show, a line a room (null before the first list), and how many rows were made.</summary>
        private string[] shownRooms;
        private int rowsMade;

        /// <summary>
        /// Shows the rooms again: those of the preferred region (every room's when none is). The rows are made again
        /// only when the rooms differ from those they show, or when they are gone (a row pressed stays until it is released).
        /// </summary>
        public void UpdateRoomsList(RoomInfo[] rooms)
        {
            RoomInfo[] listed = rooms.Where(room => room != null && (string.IsNullOrEmpty(preferredRegion) ||
                string.Equals(room.CustomProperties[RoomProperties.Region] as string, preferredRegion, System.StringComparison.OrdinalIgnoreCase))).ToArray();
            string[] shown = listed.Select(room => $"{room.Name} {room.PlayerCount}/{room.MaxPlayers} " +
                string.Join(",", room.CustomProperties.Select(property => $"{property.Key}={property.Value}").OrderBy(property => property))).ToArray();
            if (shownRooms != null && shown.SequenceEqual(shownRooms) && roomHandlers.Count == rowsMade)
                return;
            shownRooms = shown;
            DestroyRooms();
            InstantiateRooms(listed);
            rowsMade = roomHandlers.Count;
        }

        public void SortRoomsList() => SortRooms();
    }
}
