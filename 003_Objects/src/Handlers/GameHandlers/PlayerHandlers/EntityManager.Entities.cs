using System.Collections.Generic;
using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityManager
    {
        /// <summary>Every playable entity in play.</summary>
        public IEnumerable<PlayableEntity> PlayableEntitys => PlayableEntity.PlayableEntities.Values.Where(p => p != null);
    }
}
