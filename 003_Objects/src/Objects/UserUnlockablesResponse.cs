/*
 * Maps string keys to UserUnlockable entries for a user's unlockables.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class UserUnlockablesResponse
    {
        public Dictionary<string, UserUnlockable> UserUnlockables;
    }
}
