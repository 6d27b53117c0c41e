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

        /// <summary>The entity held, when there is one.</summary>
        public bool TryGetToPlayer(out PlayableEntity entity)
        {
            entity = playableEntity;
            return entity != null;
        }

        /// <summary>Where the entity held stands.</summary>
        public UnityEngine.Vector3 Position => playableEntity != null ? playableEntity.transform.position : UnityEngine.Vector3.zero;

        /// <summary>The user id of the entity held's owner.</summary>
        public string ownerID => playableEntity != null ? playableEntity.UserID : null;

        public static implicit operator EntityReference(PlayableEntity entity) => new EntityReference(entity);

        public static implicit operator EntityReference(string userId) => new EntityReference(userId);
    }
}
