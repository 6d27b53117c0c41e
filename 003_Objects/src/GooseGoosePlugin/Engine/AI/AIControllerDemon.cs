/*
 * Resolves a demon's target on each read by looking up its target id in
 * PlayableEntity.PlayableEntities; an unset or unregistered id yields null.
 */
using Handlers.GameHandlers.PlayerHandlers;

namespace GooseGoosePlugin.Engine.AI
{
    /// <summary>A demon's data: the entity it holds (its AI target).</summary>
    public class AIControllerDemon : AIEntityData
    {
        public AIControllerDemon(int _entityNumber, string _uniqueId, EAIEntityType _type) : base(_entityNumber, _uniqueId, _type)
        {
        }

        /// <summary>
        /// Recomputed on every read, so a despawned target reads as null at once; callers must
        /// check for null.
        /// </summary>
        public PlayableEntity Target =>
            AI.targetId != null && PlayableEntity.PlayableEntities.TryGetValue(AI.targetId, out PlayableEntity target) ? target : null;
    }
}
