using System;

namespace Objects
{
    /// <summary>
    /// Backend envelope whose body carries the player account.
    /// </summary>
    [Serializable]
    public class UserBackendResponse : BackendResponse
    {
        public UserResponse body;

        /// <summary>The account the body carries.</summary>
        public User ToUser() => body?.User;
    }
}
