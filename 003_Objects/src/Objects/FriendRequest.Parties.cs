namespace Objects
{
    public partial class FriendRequest
    {
        /// <summary>The id of the user who sent the request, and of the one it was sent to.</summary>
        public string from;
        public string to;
    }

    public partial class FriendData
    {
        /// <summary>The friend's name as last shown.</summary>
        public string cachedDisplayName => friendName;
    }
}
