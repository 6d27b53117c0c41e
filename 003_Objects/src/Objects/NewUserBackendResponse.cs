/*
 * A backend response whose body carries a new-user result as a NewUserResponse.
 */
using System;

namespace Objects
{
    [Serializable]
    public partial class NewUserBackendResponse : BackendResponse
    {
        public NewUserResponse body;
    }
}
