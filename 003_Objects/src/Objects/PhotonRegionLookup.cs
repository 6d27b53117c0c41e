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
    }
}
