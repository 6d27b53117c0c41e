using Objects.UI;

namespace Managers.GameManagers {
    public abstract partial class GameplayMapManager {
        /// <summary>The map's room with the id.</summary>
        public MapRoom GetRoomWithID(string roomId) => MapRoom.Get(roomId);
    }
}
