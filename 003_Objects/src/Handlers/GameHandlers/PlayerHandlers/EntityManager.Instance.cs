namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityManager
    {
        public static EntityManager Instance { get; } = new EntityManager();

        /// <summary>The local player's entity; null when there is none.</summary>
        public PlayableEntity GetLocalPlayer() => PlayableEntity.Instance;

        public bool HasLocal() => PlayableEntity.Instance != null;
    }
}
