/*
 * A backend response whose body is a list of FriendMessage entries.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class FriendChatMessages : BackendResponse
    {
        public List<FriendMessage> body;
    }
}
