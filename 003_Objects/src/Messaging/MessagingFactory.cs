using System;
using System.Collections.Generic;

namespace Messaging
{
    /// <summary>Makes the game's messages by id (each id is one kind of message).</summary>
    public static class MessagingFactory
    {
        private static readonly Dictionary<int, Func<Message>> kinds = new Dictionary<int, Func<Message>>
        {
            { 0, () => new PuzzleStatusQuery() },
            { 2, () => new GetValue() },
            { 7, () => new ActionFlag() },
            { 200, () => new UIMessage() },
            { 201, () => new UITransitionMessage() },
            { 215, () => new ControlInputMessage() },
            { 300, () => new SetValue() },
            { 301, () => new PuzzleStatusUpdateRename() },
        };

        /// <summary>A new message of the id's kind (a plain message for an id with no kind of its own, e.g. 100 finish, 104 hide the mask).</summary>
        public static Message GetMessage(int id)
        {
            Message message = kinds.TryGetValue(id, out Func<Message> make) ? make() : new Message();
            message.id = id;
            return message;
        }
    }
}
