/*
 * A backend response whose body carries the room id for joining a friend, as a string.
 */
using System;

namespace Objects
{
    [Serializable]
    public class FriendJoinResponse : BackendResponse
    {
        public FriendJoinRoomId body;
    }

    [Serializable]
    public class FriendJoinRoomId
    {
        public string roomId;
    }
}
