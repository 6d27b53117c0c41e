/*
 * A backend response whose body is the result of an unlock-all request.
 */
using System;

namespace Objects
{
    [Serializable]
    public class UserUnlockAllBackendResponse : BackendResponse
    {
        public UserUnlockAllResponse body;
    }
}
