using System;

namespace Objects
{
    /// <summary>
    /// A buddy the claw machines give, from a machine's theme; a duplicate turns into orbs.
    /// </summary>
    [Serializable]
    public class GachaBuddy : UnlockableInfo, IThemedObject
    {
        public string theme { get; set; }
    }
}
