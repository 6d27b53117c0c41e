namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The bot playing this entity, or null when a person does.</summary>
        public PlayerBot localPlayerBot;
    }
}
