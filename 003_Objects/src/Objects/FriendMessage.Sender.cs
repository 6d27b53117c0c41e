namespace Objects
{
    /// <summary>
    /// Who sent the message to whom, and whether it is kept in the chat history.
    /// </summary>
    public partial class FriendMessage
    {
        public string senderId;
        public string receiverId;
        public bool stored = true;

        /// <summary>The message's text.</summary>
        public string content => message;
    }
}
