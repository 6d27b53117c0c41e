using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Handlers;
using Newtonsoft.Json;
using Objects;

namespace Managers
{
    /// <summary>
    /// The game backend's REST client, one API client a service (the wallet's). Requests go to the
    /// backend the verification handler signs in to, with its session; an answer keeps its HTTP status (0 when the
    /// backend could not be reached).
    /// </summary>
    public class GarraDorRestClient
    {
        private static GarraDorRestClient instance;

        internal static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(5) };

        public readonly WalletApiClient WalletApiClient = new WalletApiClient();

        public static GarraDorRestClient Instance() => instance ??= new GarraDorRestClient();

        /// <summary>Sends one request (a body makes it a POST of that body as JSON) and reads the answer's body as T.</summary>
        internal static async Task<RestResponse<T>> Send<T>(string path, object body = null)
        {
            try
            {
                HttpRequestMessage request = VerificationHandler.I.Request(body == null ? HttpMethod.Get : HttpMethod.Post, path);
                if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
                HttpResponseMessage response = await Http.SendAsync(request);
                string text = await response.Content.ReadAsStringAsync();
                return new RestResponse<T>
                {
                    Status = (int)response.StatusCode,
                    Text = text,
                    Body = response.IsSuccessStatusCode && !string.IsNullOrEmpty(text) ? JsonConvert.DeserializeObject<T>(text) : default
                };
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException)
            {
                return new RestResponse<T> { Status = 0, Text = e.Message };
            }
        }
    }

    /// <summary>The wallet service's calls.</summary>
    public class WalletApiClient
    {
        /// <summary>Adds value to the geese the player lost today.</summary>
        public Task<RestResponse<GeeseLostResponseBody>> PostGeeseLostAdd(int value) =>
            GarraDorRestClient.Send<GeeseLostResponseBody>("wallet/geese-lost", new { value });

        /// <summary>The geese the player lost today.</summary>
        public Task<RestResponse<GeeseLostResponseBody>> GetGeeseLost() =>
            GarraDorRestClient.Send<GeeseLostResponseBody>("wallet/geese-lost");
    }

    /// <summary>A REST answer: its HTTP status, its body read as T, and its text.</summary>
    public class RestResponse<T>
    {
        public int Status;
        public T Body;
        public string Text;

        public bool Success => Status >= 200 && Status < 300;
    }
}
