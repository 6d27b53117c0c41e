namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>A reference to a client's player; an empty one (made with no player) clears a target.</summary>
    public class ClientControllerReference : EntityReference
    {
        public ClientControllerReference() : base((PlayableEntity)null)
        {
        }
    }
}
