using System;
using System.Text;
using System.Threading.Tasks;
using BestHTTP;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace APIs.Firebase
{
    /// <summary>
    /// The REST side of the handler: the database's address with the signed-in player's id token, the
    /// requests themselves, and the refresh of an expired id token through the token service.
    /// </summary>
    public partial class FirebaseAPIsHandler
    {
        /// <summary>
        /// The database's address and the token service's (each a setting; this machine unless set).
        /// </summary>
        public string databaseUrl = "http://localhost:9000";
        public string tokenUrl = "http://localhost:9099/token";
        public string idToken;
        public string refreshToken;

        public string GetAuthenticatedEndpoint(string path) =>
            $"{databaseUrl}{path}.json" + (string.IsNullOrEmpty(idToken) ? "" : "?auth=" + Uri.EscapeDataString(idToken));

        /// <summary>
        /// Sends the request; one that can't reach the server comes back null.
        /// </summary>
        public async Task<HTTPResponse> MakeRequestAsync(HTTPRequest request)
        {
            try
            {
                return await request.GetHTTPResponseAsync();
            }
            catch (Exception e)
            {
                Debug.LogWarning($"[Firebase] {request.MethodType} {request.Uri.AbsolutePath} failed: {e.Message}");
                return null;
            }
        }

        public bool IdTokenCanBeRefreshed() => !string.IsNullOrEmpty(refreshToken);

        /// <summary>
        /// Trades the refresh token for a new id token (and refresh token), which later requests use.
        /// </summary>
        public async Task<RequestResponse<string>> RefreshIdToken()
        {
            var request = new HTTPRequest(new Uri(tokenUrl))
            {
                MethodType = HTTPMethods.Post,
                RawData = Encoding.UTF8.GetBytes("grant_type=refresh_token&refresh_token=" + Uri.EscapeDataString(refreshToken))
            };
            request.SetHeader("Content-Type", "application/x-www-form-urlencoded");

            var response = await MakeRequestAsync(request);
            if (response == null || !response.IsValid)
                return new RequestResponse<string>(RequestState.Failed);

            JObject answer = JObject.Parse(response.DataAsText);
            idToken = (string)answer["id_token"];
            refreshToken = (string)answer["refresh_token"] ?? refreshToken;
            return string.IsNullOrEmpty(idToken) ? new RequestResponse<string>(RequestState.Failed) : new RequestResponse<string>(RequestState.Success, idToken);
        }
    }
}
