using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class RoomManager
    {
        /// <summary>The room's players (people and AIs), by user id.</summary>
        public Dictionary<string, PlayableEntity> Players() => new Dictionary<string, PlayableEntity>(PlayableEntity.PlayableEntities);
    }
}
