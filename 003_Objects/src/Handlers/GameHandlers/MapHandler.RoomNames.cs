using System;

namespace Handlers.GameHandlers
{
    public partial class MapHandler
    {
        /// <summary>The room of the map being played with the name; null when there is none.</summary>
        public Schemas.Room GetRoomByName(string roomName) =>
            Array.Find(Managers.GameManagers.GameManager.Instance.currentGameMap.roomsInMap, room => room.name == roomName);
    }
}
