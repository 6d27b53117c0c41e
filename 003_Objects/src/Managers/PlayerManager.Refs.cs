using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>A reference to every playable entity, by its user id.</summary>
        public Dictionary<string, EntityReference> GetAllPlayerRefs() =>
            PlayableEntity.PlayableEntities.ToDictionary(pair => pair.Key, pair => new EntityReference(pair.Value));
    }
}
