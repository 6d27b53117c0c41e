using Handlers.GameHandlers.TaskHandlers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>Where a player is: its room, and the room under sabotage.</summary>
    public class PlayerRoomInfo
    {
        public string CurrentRoom;
        public string CurrentSabotage;
    }

    public abstract partial class PlayableEntity
    {
        /// <summary>Where the player owning the entity is.</summary>
        public PlayerRoomInfo OwnerPlayer => new PlayerRoomInfo { CurrentRoom = currentRoom, CurrentSabotage = MapHandler.CurrentSabotage };

        /// <summary>The entity's tasks.</summary>
        public EntityTaskComponent myTasks => taskComponent;
    }
}
