using System;

namespace Objects
{
    /// <summary>
    /// An equipped unlockable's value, of the given kind.
    /// </summary>
    [Serializable]
    public class ObscuredData
    {
        public EUnlockables kind;
        public string Value;
    }
}
