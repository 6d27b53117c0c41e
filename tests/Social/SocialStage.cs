/*
 * Signs a second account in against the backend by device id, then sends requests as that account.
 * Posts carry JSON to the services root from GGD_SERVICES_URL or to the backend, and gets go to
 * the backend. Every call blocks on .Result and carries the sign-in token as a bearer header.
 */
using System;
using System.Net.Http;
using System.Text;
using Handlers;
using Newtonsoft.Json.Linq;

namespace Tests.Social
{
    /// <summary>Another player's account on this machine's backend and services, driven by their HTTP calls.</summary>
    sealed class OtherAccount
    {
        /// <summary>
        /// One static client serves the calls of every instance.
        /// </summary>
        static readonly HttpClient http = new HttpClient();
        public readonly string Id, Token;

        public OtherAccount(string deviceId)
        {
            // The sign-in answer must hold id and token. A missing key leaves that field null.
            var answer = JObject.Parse(http.GetStringAsync(VerificationHandler.I.backendUrl + "signin?id=" + deviceId).Result);
            (Id, Token) = ((string)answer["id"], (string)answer["token"]);
        }

        /// <summary>Posts to the services' operation (or, with backend set, to the backend's path); the answer's status and text.</summary>
        public (int status, string text) Post(string operation, object args, bool backend = false)
        {
            string root = backend ? VerificationHandler.I.backendUrl : Environment.GetEnvironmentVariable("GGD_SERVICES_URL");
            var request = new HttpRequestMessage(HttpMethod.Post, root + operation) { Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(args), Encoding.UTF8, "application/json") };
            request.Headers.Add("Authorization", "Bearer " + Token);
            HttpResponseMessage response = http.SendAsync(request).Result;
            // The status is returned with the body instead of being thrown, so tests can assert on
            // refused calls as well as accepted ones.
            return ((int)response.StatusCode, response.Content.ReadAsStringAsync().Result);
        }

        public string Get(string path)
        {
            var request = new HttpRequestMessage(HttpMethod.Get, VerificationHandler.I.backendUrl + path);
            request.Headers.Add("Authorization", "Bearer " + Token);
            return http.SendAsync(request).Result.Content.ReadAsStringAsync().Result;
        }
    }
}
