using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The room's chat: the messages the game adds to it.
    /// </summary>
    public class RoomChatController
    {
        public static RoomChatController Instance { get; } = new RoomChatController();

        public readonly List<string> Messages = new List<string>();

        public void AddMessage(string message) => Messages.Add(message);
    }
}
