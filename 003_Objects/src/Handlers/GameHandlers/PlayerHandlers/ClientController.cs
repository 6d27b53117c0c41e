namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>The player a client controls (a player, as opposed to the bots and dummies).</summary>
    public class ClientController : PlayerController
    {
    }

    /// <summary>A reference to a client's player; an empty one (made with no player) clears a target.</summary>
    public class ClientControllerReference : EntityReference
    {
        public ClientControllerReference() : base((PlayableEntity)null)
        {
        }
    }
}
