namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>A reference to the entity of that user id (none when it isn't in the match, or when not looked up).</summary>
        public EntityReference(string userId, bool lookUp = true)
            : this(lookUp && userId != null && PlayableEntity.TryGetEntity(userId, out PlayableEntity entity) ? entity : null)
        {
        }

        /// <summary>The entity held.</summary>
        public PlayableEntity Entity => playableEntity;

        public PlayableEntity GetEntity() => playableEntity;

        public static implicit operator EntityReference(PlayableEntity entity) => new EntityReference(entity);

        public static implicit operator EntityReference(string userId) => new EntityReference(userId);
    }
}
