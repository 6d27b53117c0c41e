/*
 * Holds the GoogleAuth access token carried inside an auth-token backend response.
 */
using System;

namespace Objects
{
    [Serializable]
    public class AuthTokenResponse
    {
        public GoogleAuth AccessToken;
    }
}
