/*
 * Wraps a GoogleAuth access-token payload as the body of a backend response.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AuthTokenBackendResponse : BackendResponse
    {
        public AuthTokenResponse body;
    }
}
