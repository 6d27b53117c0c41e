namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>The entity referred to.</summary>
        public PlayableEntity player => playableEntity;

        /// <summary>Gives the entity; false when it is gone.</summary>
        public bool Get(out PlayableEntity entity)
        {
            entity = playableEntity;
            return HasEntity();
        }
    }
}
