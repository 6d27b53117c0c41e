using Hashtable = ExitGames.Client.Photon.Hashtable;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// A spawned player's entity with the data it was spawned with ("Player": the entity,
    /// "SelectedColorIndex": its colour).
    /// </summary>
    public class PlayableEntityHandle
    {
        public PlayableEntity playableComponent;
        public Hashtable customData = new();
    }
}
