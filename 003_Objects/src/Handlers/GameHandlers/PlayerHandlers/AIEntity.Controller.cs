using GooseGoosePlugin.Engine.AI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class AIEntity
    {
        /// <summary>The kind of AI that drives the entity (NONE for an entity no AI drives).</summary>
        public EAIEntityType GetControllerType => GetAIEntityType();
    }
}
