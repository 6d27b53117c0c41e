namespace Handlers.GameHandlers
{
    /// <summary>
    /// The magnets of the map's pattern: which room's magnet is active, among the rooms around the map.
    /// </summary>
    public static class PatternManagerHandler
    {
        /// <summary>The rooms around the map, and the one whose magnet is active (-1 for none).</summary>
        public static int RoomCount = 4;

        public static int ActiveMagnetRoom = -1;

        /// <summary>Whether the room at the position is across the map from the active magnet's room.</summary>
        public static bool IsCurrentRoomOppositeRoomToActiveMagnet(int positionIndex)
        {
            return ActiveMagnetRoom >= 0 && RoomCount > 0 && positionIndex == (ActiveMagnetRoom + RoomCount / 2) % RoomCount;
        }
    }
}
