/*
 * The result of an unlock-all request. It holds the unlockables that exist afterwards in a
 * two-level string-keyed map, and the rejected unlockables, each with its recipe index and reason.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class UserUnlockAllResponse
    {
        public Dictionary<string, Dictionary<string, UserUnlockable>> after; // Map of unlockables after unlocking.
        public RejectedUnlockable[] unableToUnlock; // List of rejected unlockables.
    }

    [Serializable]
    public class RejectedUnlockable
    {
        public string unlockableId;
        public int recipeIndex;
        public string reason;
    }
}
