/*
 * A friend status update made of a type string, a velnodexID, an integer status and room metadata.
 */
using System;

namespace Objects
{
    [Serializable]
    public class FriendStatus
    {
        public string type;
        public string velnodexID;
        public int status;
        public FriendMetaData metadata;
    }
}
