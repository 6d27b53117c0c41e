/*
 * A backend response whose body holds the user's unlockables, keyed by string.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UserUnlockablesBackendResponse : BackendResponse
    {
        public UserUnlockablesResponse body;
    }
}
