using System.Linq;
using Handlers.GameHandlers.TaskHandlers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The entity's task bar: how many of its tasks are done, and how many it has.</summary>
        public (int soFar, int total) GetTaskBarData()
        {
            EntityTaskComponent component = GetComponent<EntityTaskComponent>();
            if (component == null)
                return (0, 0);
            return (component.tasks.Count(t => t != null && t.IsCompleted), component.tasks.Count(t => t != null));
        }

        /// <summary>The entity's role.</summary>
        public Objects.PlayerRoles.GGDRole GetRole() => PlayerRole;

        /// <summary>The entity's partner: for an impostor, another impostor of the match; null when it has none.</summary>
        public PlayableEntity LinkedPlayer =>
            IsImpostor ? PlayableEntities.Values.FirstOrDefault(p => p != null && p != this && p.IsImpostor) : null;
    }
}
