using System;
using System.Collections;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;

namespace Handlers
{
    /// <summary>
    /// Signs the player in and asks the game's backend what the start-up needs (version, broadcast,
    /// bans). The backend is at backendUrl (this machine unless set); a request that can't reach it
    /// throws at once, which the callers' TryCatchRequestAsync turns into a failed answer.
    /// </summary>
    public class VerificationHandler : Singleton<VerificationHandler>
    {
        private static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(5) };

        public string backendUrl = "http://localhost:5080/";
        public ELoginMethodOptions LoginMethodLastUsed = ELoginMethodOptions.PC;
        public bool isSignedIn;
        /// <summary>The signed-in account's id, and its session's token, which every request carries.</summary>
        public string userId, token;

        /// <summary>A request to the backend, with the session's token once signed in.</summary>
        public HttpRequestMessage Request(HttpMethod method, string path)
        {
            var request = new HttpRequestMessage(method, backendUrl + path);
            if (token != null) request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return request;
        }

        public async Task<string> Get(string path)
        {
            HttpResponseMessage response = await http.SendAsync(Request(HttpMethod.Get, path));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<string> Post(string path, string body)
        {
            HttpRequestMessage request = Request(HttpMethod.Post, path);
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            HttpResponseMessage response = await http.SendAsync(request);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private async Task<bool> Ask(string path) => bool.Parse((await Get(path)).Trim());

        public void SignOut() => (isSignedIn, token, ServicesManager.client) = (false, null, null);

        /// <summary>
        /// Signs the local player (this device's id) in with the given method; interactive sign-ins may
        /// show the platform's own prompt. The backend answers the account's id and a session token.
        /// </summary>
        public async Task<bool> SignIn(ELoginMethodOptions method, bool interactive = true)
        {
            LoginMethodLastUsed = method;
            string id = Uri.EscapeDataString(UnityEngine.SystemInfo.deviceUniqueIdentifier);
            var account = JsonConvert.DeserializeAnonymousType(await Get($"signin?method={method}&interactive={interactive}&id={id}"), new { id = "", token = "" });
            (userId, token) = (account?.id, account?.token);
            isSignedIn = token != null;
            // The session also signs the player in to the game's services (friends, bug reports); it lasts until sign-out.
            ServicesManager.client = isSignedIn ? new ServicesClient(new ServicesClient.Session { token = token, expiresAt = DateTime.MaxValue }) : null;
            return isSignedIn;
        }

        public Task<bool> SignInWithPlatform() => SignIn(LoginMethodLastUsed);

        public Task<bool> DidCheckIfPlayerIsAChatBannedPlayer() => Ask("chat-banned");

        public Task<bool> ShouldSoftGagPlayer() => Ask("soft-gag");

        public async Task<GGDVersionBackendResponse> GetGGDVersion() =>
            JsonConvert.DeserializeObject<GGDVersionBackendResponse>(await Get("version"));

        /// <summary>
        /// Loads the broadcast settings into the data handler; true once they are there.
        /// </summary>
        public async Task<bool> GetBroadcastMessage()
        {
            DataHandler.I.broadcastMessageData = JsonConvert.DeserializeObject<Hashtable>(await Get("broadcast"));
            return DataHandler.I.broadcastMessageData != null;
        }
    }
}
