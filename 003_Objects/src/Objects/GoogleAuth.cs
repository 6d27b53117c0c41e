/*
 * Serializable holder for an id token and an access token, with snake_case field names.
 */
using System;

namespace Objects
{
    [Serializable]
    public class GoogleAuth
    {
        public string id_token;
        public string access_token;
    }
}
