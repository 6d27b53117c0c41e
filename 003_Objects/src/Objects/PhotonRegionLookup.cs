using System;

namespace Objects
{
    /// <summary>
    /// One region entry: a letter and its ping.
    /// </summary>
    [Serializable]
    public class PhotonRegionLookup
    {
        public char letter;
        public int ping;
        /// <summary>
        /// Set once the cloud lists the region: whether it is, and the code its ping is listed under.
        /// </summary>
        public bool available;
        public string pingLookUpkey;
    }
}
