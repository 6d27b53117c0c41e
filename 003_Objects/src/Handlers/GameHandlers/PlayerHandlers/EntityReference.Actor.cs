namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>The entity, as the lounge's doors name it.</summary>
        public PlayableEntity Actor => playableEntity;

        /// <summary>The entity's user id.</summary>
        public string Id => playableEntity ? playableEntity.UserID : null;
    }
}
