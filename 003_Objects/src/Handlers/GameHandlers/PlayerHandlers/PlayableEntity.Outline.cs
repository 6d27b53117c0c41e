using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The glows (outlines) put on the entity, by priority; the highest shows.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        private readonly HashSet<EGlowPriority> outlinePriorities = new HashSet<EGlowPriority>();

        public IReadOnlyCollection<EGlowPriority> OutlinePriorities => outlinePriorities;

        public bool HasPriorityOutline(EGlowPriority priority) => outlinePriorities.Contains(priority);

        public void AddPriorityOutline(EGlowPriority priority) => outlinePriorities.Add(priority);

        public void RemovePriorityOutline(EGlowPriority priority) => outlinePriorities.Remove(priority);

        /// <summary>Puts the glow on when it is off, and off when it is on.</summary>
        public void ToggleGlow(EGlowPriority priority)
        {
            if (!outlinePriorities.Remove(priority)) outlinePriorities.Add(priority);
        }

        /// <summary>The entity as it stands in the world (the entity itself).</summary>
        public PlayableEntity GetEntityInWorld() => this;
    }

    /// <summary>
    /// Glows on the entity of an object.
    /// </summary>
    public static class OutlineExtensions
    {
        public static void RemoveOutlinePriority(this GameObject gameObject, EGlowPriority priority)
        {
            var entity = gameObject != null ? gameObject.GetComponent<PlayableEntity>() : null;
            if (entity != null) entity.RemovePriorityOutline(priority);
        }
    }
}
