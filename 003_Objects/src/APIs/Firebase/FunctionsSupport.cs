using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BestHTTP;
using Newtonsoft.Json;
using UnityEngine;

namespace APIs.Firebase
{
    /// <summary>How network calls end.</summary>
    public static class Networks
    {
        public enum RequestResult
        {
            Success,
            Failed,
            NoConnection,
            FirebaseAuthError
        }
    }

    /// <summary>The cloud functions' retries after auth errors, counted over the session.</summary>
    public static class FirebaseAPI
    {
        public const int MAX_NUMBER_OF_RETRIES = 5;

        public static int retryCount;
    }

    /// <summary>The signed-in player's access token for the cloud functions, and its renewal when an answer says it expired.</summary>
    public static class FirebaseAuthHelpers
    {
        public static string AccessToken => FirebaseAPIsHandler.Instance != null ? FirebaseAPIsHandler.Instance.idToken : null;

        /// <summary>
        /// Whether the failed call's token was good: an unauthorized answer means it was not; the
        /// token is then renewed when allowed (and possible), so the call can be tried again.
        /// </summary>
        public static async Task<bool> CheckAccessToken(HTTPResponse response, bool refreshIdTokenOnFallback)
        {
            bool unauthorized = response != null && (response.StatusCode == 401 || response.StatusCode == 403);
            if (!unauthorized)
                return true;
            FirebaseAPIsHandler handler = FirebaseAPIsHandler.Instance;
            if (refreshIdTokenOnFallback && handler != null && handler.IdTokenCanBeRefreshed())
                await handler.RefreshIdToken();
            return false;
        }
    }

    /// <summary>Calls a cloud function: a JSON POST to the base address and the function's name, with the player's token.</summary>
    public static class RequestHelpers
    {
        public static async Task<RequestResponse<T>> CallFunction<T, J>(string baseUrl, string functionName, Dictionary<string, J> jsonData,
            string accessToken, Dictionary<string, string> queries, bool isBackup) where T : class
        {
            string query = queries == null || queries.Count == 0
                ? ""
                : "?" + string.Join("&", queries.Select(q => Uri.EscapeDataString(q.Key) + "=" + Uri.EscapeDataString(q.Value ?? "")));
            var request = new HTTPRequest(new Uri(baseUrl + functionName + query))
            {
                MethodType = HTTPMethods.Post,
                RawData = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(jsonData))
            };
            request.SetHeader("Content-Type", "application/json");
            if (!string.IsNullOrEmpty(accessToken))
                request.SetHeader("Authorization", "Bearer " + accessToken);

            HTTPResponse response = FirebaseAPIsHandler.Instance != null
                ? await FirebaseAPIsHandler.Instance.MakeRequestAsync(request)
                : null;
            bool completed = response != null && response.IsSuccess;
            var result = completed
                ? new RequestResponse<T>(RequestState.Success, JsonConvert.DeserializeObject<T>(response.DataAsText))
                : new RequestResponse<T>(RequestState.Failed);
            result.completedRequest = completed;
            result.httpResponse = response;
            result.requestResult = completed ? Networks.RequestResult.Success
                : response == null ? Networks.RequestResult.NoConnection
                : response.StatusCode == 401 || response.StatusCode == 403 ? Networks.RequestResult.FirebaseAuthError
                : Networks.RequestResult.Failed;
            if (!completed)
                Debug.LogWarning($"[Functions] {functionName} failed on the {(isBackup ? "backup" : "main")} address: {result.requestResult}");
            return result;
        }
    }

    /// <summary>The game's own log.</summary>
    public static class CustomDebug
    {
        public static void Log(string message) => Debug.Log(message);
    }
}
