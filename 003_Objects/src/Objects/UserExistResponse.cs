/*
 * Holds one boolean, Exists, from a user-existence check.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UserExistResponse
    {
        public bool Exists;
    }
}
