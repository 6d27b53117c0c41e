/*
 * A backend response carrying one user's status: a uid, a byte status code and room metadata.
 */
using System;

namespace Objects
{
    [Serializable]
    public class FriendUserStatusResponse : BackendResponse
    {
        public FriendUserStatus body;
    }

    [Serializable]
    public class FriendUserStatus
    {
        public string uid;
        public byte status;
        public FriendMetaData metadata;

        /// <summary>
        /// Stores all three arguments as given, and metadata is kept by reference, not copied.
        /// </summary>
        public FriendUserStatus(string uid, byte status, FriendMetaData metadata)
        {
            this.uid = uid;
            this.status = status;
            this.metadata = metadata;
        }
    }
}
