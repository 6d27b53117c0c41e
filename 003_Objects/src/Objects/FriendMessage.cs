/*
 * A single chat message with a timestamp and its text. It also has an isMe flag, which the
 * constructor sets to false unless told otherwise.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class FriendMessage
    {
        public bool isMe;
        public long timestamp;
        public string message;

        // Constructor
        public FriendMessage(long ts, string messageText, bool me = false)
        {
            timestamp = ts;
            message = messageText;
            isMe = me;
        }
    }
}
