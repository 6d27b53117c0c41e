using Handlers.Mall;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The room's mall state: the level the room plays.</summary>
        public class MallRoomInfo
        {
            public int CurrentLevel;
        }

        public MallRoomInfo RoomInfo { get; } = new MallRoomInfo();

        /// <summary>The kind of map the game is on now.</summary>
        public MapType CurrentMap { get; private set; }

        public void SetCurrentMap(MapType map) => CurrentMap = map;
    }
}
