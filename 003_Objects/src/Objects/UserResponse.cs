/*
 * Holds the User object carried inside a user backend response body.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UserResponse
    {
        public User User;
    }
}
