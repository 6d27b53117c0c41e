namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>Whether the entity's imposter icon may be revealed (the fowl play notes allow it for one chameleon).</summary>
        public bool AttemptRevealImposterIcon;
    }
}
