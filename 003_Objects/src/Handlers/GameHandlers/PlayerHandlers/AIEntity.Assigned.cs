using System.Collections.Generic;
using GooseGoosePlugin.Engine.AI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity's look: the ids of the cosmetics it wears.</summary>
    public class EntityAppearance
    {
        public readonly List<string> IdNumber = new List<string>();
    }

    /// <summary>
    /// The AI entity as the AI's director lists it: the id it is assigned to (a number and its
    /// user id), its look, the controller that drives it, and its despawn.
    /// </summary>
    public partial class AIEntity
    {
        /// <summary>The number of the player the entity stands for, and that player's user id; 0 while unassigned.</summary>
        public (int, string) GetAssignedID;

        /// <summary>The controller that drives the entity (the entity's own).</summary>
        public AIController Controller => this;

        /// <summary>The ids of the cosmetics the entity wears.</summary>
        public EntityAppearance GetAppearance()
        {
            EntityAppearance appearance = new EntityAppearance();
            if (Cosmetics != null)
                foreach (string id in new[] { Cosmetics.hat, Cosmetics.clothes, Cosmetics.eyes, Cosmetics.fart, Cosmetics.pet })
                    if (!string.IsNullOrEmpty(id)) appearance.IdNumber.Add(id);
            return appearance;
        }

        /// <summary>The entity leaves the match (stopped by hand, with its effect).</summary>
        public void DespawnNPC() => Despawn(EAIStopReason.MANUALLY_STOP, true);
    }
}
