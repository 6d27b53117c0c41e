using System;
using System.Collections;
using System.Net.Http;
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

        public async Task<string> Get(string path)
        {
            HttpResponseMessage response = await http.GetAsync(backendUrl + path);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        public async Task<string> Post(string path, string body)
        {
            HttpResponseMessage response = await http.PostAsync(backendUrl + path, new StringContent(body, Encoding.UTF8, "application/json"));
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStringAsync();
        }

        private async Task<bool> Ask(string path) => bool.Parse((await Get(path)).Trim());

        public void SignOut() => isSignedIn = false;

        /// <summary>
        /// Signs in with the given method; interactive sign-ins may show the platform's own prompt.
        /// </summary>
        public async Task<bool> SignIn(ELoginMethodOptions method, bool interactive = true)
        {
            LoginMethodLastUsed = method;
            isSignedIn = await Ask($"signin?method={method}&interactive={interactive}");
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
