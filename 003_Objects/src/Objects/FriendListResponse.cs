/*
 * A backend response that carries a friends snapshot. It holds chats and gifts keyed by string,
 * join requests, friend entries, invitations and friend requests. It also holds integer poll and
 * limit settings. FriendData is the only type here with a constructor. That constructor sets every
 * field except lastUpdated, friendedAt and note, which keep their defaults of 0, 0 and null.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class FriendListResponse : BackendResponse
    {
        public FriendsList body;
    }

    [Serializable]
    public class FriendsList
    {
        public string id;
        public string notificationType;
        public Dictionary<string, List<FriendMessage>> chats;
        public List<FriendJoinRequest> joinRequests;
        public List<FriendData> friends;
        public Dictionary<string, Gift> gifts;
        public List<FriendInvite> invitations;
        public FriendRequests friendRequests;
        /// <summary>
        /// This allowState is an int, while FriendData.allowState is a byte, so copying between
        /// them needs a conversion.
        /// </summary>
        public int allowState;
        public int nextPoll;
        public int nextUpdatePoll;
        public int chatPoll;
        public int chatIdleLimit;
    }

    [Serializable]
    public partial class FriendData
    {
        public string friendId;
        public string friendName;
        public byte status;
        public byte allowState;
        public long lastUpdated;
        public long friendedAt;
        public string note;
        public FriendMetaData metadata;

        // Constructor
        public FriendData(string friendId, string friendName, byte status, byte allowState,
            FriendMetaData metaData)
        {
            this.friendId = friendId;
            this.friendName = friendName;
            this.status = status;
            this.allowState = allowState;
            // The metadata reference is stored as given, so a null argument leaves metadata null.
            metadata = metaData;
        }
    }

    [Serializable]
    public class FriendJoinRequest
    {
        public string sender;
        public string timestamp;
    }
}
