/*
 * A backend response whose body is a single FriendStatus record.
 */
using System;

namespace Objects
{
    [Serializable]
    public class FriendStatusResponse : BackendResponse
    {
        public FriendStatus body;
    }
}
