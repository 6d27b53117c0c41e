using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.PlayerManagers
{
    public partial class LocalClient
    {
        /// <summary>The local player's entity; null while there is none.</summary>
        public static PlayableEntity Client => PlayableEntity.Instance;
    }
}
