using System;
namespace APIs.Firebase
{
    /// <summary>
    ///  Type use for sign in & google sign in to firebase so it will authenticate on firebase auth
    /// </summary>
    [Serializable]
    public class SignInInfo
    {
        public string email;
        public string password;

        /// <summary>
        /// Sent as part of the sign-in request body, so field names must stay as they are for
        /// serialization.
        /// </summary>
        public bool returnSecureToken;
    }

    [Serializable]
    public class GoogleSignInInfo
    {
        public string postBody;
        public string requestUri;

        /// <summary>
        /// Field names are serialized as they stand, so renaming any of them changes the request
        /// body.
        /// </summary>
        public bool returnIdpCredential;
        public bool returnSecureToken;
    }
}
