using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    /// <summary>The player's experience of the map: whether their own player is in it yet.</summary>
    public class ExperienceHandler
    {
        public static ExperienceHandler Instance { get; } = new ExperienceHandler();

        /// <summary>Whether the local player's entity has loaded into the map.</summary>
        public bool LocalPlayerHasLoaded => PlayableEntity.Instance != null;
    }
}
