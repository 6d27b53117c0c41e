namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The entity as the decontamination room reads it.</summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>Whether the decontamination room can sanitise the player; one who can't may be quarantined.</summary>
        public bool sanitisable = true;
    }
}
