/*
 * Serializable acknowledgement record with an id, a user id and a long timestamp.
 */
using System;

namespace Objects
{
    [Serializable]
    public class PhotonAck
    {
        public string id;
        public string userId;
        public long timestamp;
    }
}
