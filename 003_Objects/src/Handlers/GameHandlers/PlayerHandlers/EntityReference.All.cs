using System.Linq;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>A reference to every playable entity in the match.</summary>
        public static EntityReference[] AllPlayerRef =>
            PlayableEntity.PlayableEntities.Values.Where(entity => entity != null).Select(entity => new EntityReference(entity)).ToArray();
    }
}
