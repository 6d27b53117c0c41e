using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Handlers;
using Newtonsoft.Json;
using Objects;

namespace Managers
{
    /// <summary>
    /// Reads from the game's backend (the one the verification handler signs in to) and says how the
    /// request ended: no connection, an expired session, a refused request or success.
    /// </summary>
    public class BackendManager
    {
        private static readonly HttpClient http = new() { Timeout = TimeSpan.FromSeconds(5) };

        public static readonly BackendManager Instance = new BackendManager();

        public string APIGateWayUrl => VerificationHandler.I.backendUrl.TrimEnd('/');

        public async Task<Result<T>> Get<T>(string url)
        {
            HttpResponseMessage response;
            try { response = await http.GetAsync(url); }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException)
            {
                return new Result<T> { Status = EApiResponse.FAILURE_NO_INTERNET, Message = e.Message };
            }

            string text = await response.Content.ReadAsStringAsync();
            if (response.IsSuccessStatusCode)
                return new Result<T> { Status = EApiResponse.SUCCESS, Object = JsonConvert.DeserializeObject<T>(text) };
            return new Result<T>
            {
                Status = response.StatusCode == HttpStatusCode.Unauthorized ? EApiResponse.FAILURE_TOKEN_EXPIRED : EApiResponse.FAILURE_BAD_REQUEST,
                Message = text
            };
        }

        /// <summary>A backend answer: how it ended, its object, and the backend's message on failure.</summary>
        public class Result<T>
        {
            public EApiResponse Status;
            public T Object;
            public string Message;
        }
    }
}
