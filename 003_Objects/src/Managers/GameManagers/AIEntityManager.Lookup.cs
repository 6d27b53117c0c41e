using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Managers.GameManagers
{
    public partial class AIEntityManager
    {
        /// <summary>The entity's component of the kind (its avatar, ...); false when it has none.</summary>
        public bool TryGet<T>(PlayableEntity entity, out T component) where T : Component
        {
            component = null;
            return entity != null && entity.TryGetComponent(out component);
        }
    }
}
