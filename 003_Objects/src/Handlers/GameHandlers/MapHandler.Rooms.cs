namespace Handlers.GameHandlers
{
    public partial class MapHandler
    {
        /// <summary>The room at the place of the map being played; null when there is none.</summary>
        public Schemas.Room GetRoomByPosition(int position)
        {
            var rooms = Managers.GameManagers.GameManager.Instance.currentGameMap.roomsInMap;
            return position >= 0 && position < rooms.Length ? rooms[position] : null;
        }
    }
}
