using System;

namespace Objects
{
    /// <summary>
    /// A pet the claw machines give, from a machine's theme.
    /// </summary>
    [Serializable]
    public class GachaPet : UnlockableInfo, IThemedObject
    {
        public string theme { get; set; }
    }
}
