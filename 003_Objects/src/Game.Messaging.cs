public static partial class Game
{
    /// <summary>The game's own messages (finish, hide the mask...), sent for the whole game.</summary>
    public static class Messaging
    {
        public class MessagingSystem
        {
            public static MessagingSystem Instance { get; } = new MessagingSystem();

            public void SendGameMessage(global::Messaging.Message message) => message?.SendMessage(this);
        }
    }
}
