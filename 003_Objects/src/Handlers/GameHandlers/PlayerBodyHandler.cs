namespace Handlers.GameHandlers
{
    /// <summary>
    /// The body a player leaves (as opposed to the bodies of AI and props).
    /// </summary>
    public class PlayerBodyHandler : BodyHandler
    {
    }
}
