namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>The entity held.</summary>
        public PlayableEntity Entity => playableEntity;
    }
}
