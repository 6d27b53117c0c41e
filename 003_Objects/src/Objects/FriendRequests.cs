/*
 * Holds friend requests split into pending and received lists, plus plain request and invite
 * records made of a friend id and a name.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class FriendRequests
    {
        public List<FriendRequest> pendingRequests;
        public List<FriendRequest> receivedRequests;

        /// <summary>
        /// Both lists start empty, not null, so entries can be added to them right away.
        /// </summary>
        public FriendRequests()
        {
            pendingRequests = new List<FriendRequest>();
            receivedRequests = new List<FriendRequest>();
        }
    }

    [Serializable]
    public partial class FriendRequest
    {
        public string friendId;
        public string friendName;
        public int requestStatus;
    }

    [Serializable]
    public class FriendInvite
    {
        public string friendId;
        public string friendName;
    }
}
