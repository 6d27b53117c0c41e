/*
 * A backend response whose body tells whether a user exists.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UserExistBackendResponse : BackendResponse
    {
        public UserExistResponse body;
    }
}
