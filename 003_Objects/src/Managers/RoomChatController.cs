using System.Collections.Generic;

namespace Managers
{
    /// <summary>
    /// The room's chat: the messages the game adds to it.
    /// </summary>
    public class RoomChatController
    {
        public static RoomChatController Instance { get; } = new RoomChatController();

        public readonly List<(string message, bool fromPlayer)> Messages = new List<(string, bool)>();

        /// <summary>Adds the message (a player's, or the game's when fromPlayer is false).</summary>
        public void AddMessage(string message, bool fromPlayer = true) => Messages.Add((message, fromPlayer));
    }
}
