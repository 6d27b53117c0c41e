/*
 * Reads and writes JSON at database paths over HTTP, with every path placed under one
 * environment's Auth or Game subtree. InitializeDatabase must run first, because it builds the two
 * root references that GeneratePathFromLocation prefixes to each caller path. Each request method
 * gets the final URL from FirebaseAPIsHandler.GetAuthenticatedEndpoint and sends it through
 * MakeRequestAsync. On a 401 response it refreshes the id token once and repeats itself. The typed
 * helpers wrap these methods, adding Json.NET serialization or an existence check.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using BestHTTP;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace APIs.Firebase
{
    /// <summary>
    /// Holds its state in static fields set by InitializeDatabase, which FirebaseAPIsHandler.Awake
    /// calls only on non-WebGL builds and only once per run.
    /// </summary>
    public static class DatabaseAPI
    {
        /// <summary>
        /// Root path for auth data; gameReference is its sibling root for game data, and both
        /// differ only in the last segment.
        /// </summary>
        private static string authReference;

        private static string gameReference;

        /// <summary>
        /// Loads the EnvironmentConfig asset from Resources and builds both roots from its friendly
        /// name, so one build can target separate environment trees.
        /// </summary>
        public static void InitializeDatabase()
        {
            // Get the environment config
            var environmentConfig = Resources.Load<EnvironmentConfig>(EnvironmentConfig.FileDirectory);

            // Set the references
            authReference  = $"/environments/{environmentConfig.GetEnvironmentFriendlyName()}/Auth";
            gameReference = $"/environments/{environmentConfig.GetEnvironmentFriendlyName()}/Game";
        }

        /// <summary>
        /// Joins a caller path onto the chosen root; for example, "players/7" with useAuthDB false
        /// becomes gameReference + "/players/7", and a blank location addresses the root itself.
        /// </summary>
        private static string GeneratePathFromLocation(string location, bool useAuthDB)
        {
            if (string.IsNullOrWhiteSpace(location))
            {
                return useAuthDB ? authReference : gameReference;
            }

            // Adds the separator only when it is missing, so "/players" and "players" resolve to
            // the same path.
            if (!location.StartsWith("/"))
            {
                location = "/" + location;
            }

            return useAuthDB ? authReference + location : gameReference + location;
        }
        
        /// <summary>
        /// Sends the JSON as a POST body and reports only a state, discarding any response body.
        /// </summary>
        public static async Task<RequestState> PostJSON(string path, string json, bool useAuthDB = false, bool refreshIdTokenOnFallback = true)
        {
            var url = FirebaseAPIsHandler.Instance.GetAuthenticatedEndpoint(GeneratePathFromLocation(path, useAuthDB));
            var request = new HTTPRequest(new System.Uri(url))
            {
                MethodType = HTTPMethods.Post, 
                RawData = Encoding.UTF8.GetBytes(json)
            };
            request.SetHeader("Content-Type", "application/json");

            var response = await FirebaseAPIsHandler.Instance.MakeRequestAsync(request);
            // A null response or an invalid one falls through to the token retry check or to
            // Failed.
            if (response != null && response.IsValid)
            {
                return RequestState.Success;
            }
            
            // If this is a result of the token expiring, refresh the id token and try the request again
            if (refreshIdTokenOnFallback && response is {StatusCode: (int) System.Net.HttpStatusCode.Unauthorized} && FirebaseAPIsHandler.Instance.IdTokenCanBeRefreshed())
            {
                // Refresh the token
                var tokenRefreshResponse = await FirebaseAPIsHandler.Instance.RefreshIdToken();
                if (tokenRefreshResponse.state != RequestState.Success)
                {
                    return tokenRefreshResponse.state;
                }
                
                // Passing false stops a second refresh, so one call makes at most two requests; a
                // failed refresh returns the refresh's own state instead of Failed.
                return await PostJSON(path, json, useAuthDB, false);
            }
            
            return RequestState.Failed;
        }
        
        /// <summary>
        /// Same flow as PostJSON, but sends an HTTP PUT.
        /// </summary>
        public static async Task<RequestState> PushJSON(string path, string json, bool useAuthDB = false, bool refreshIdTokenOnFallback = true)
        {
            var url = FirebaseAPIsHandler.Instance.GetAuthenticatedEndpoint(GeneratePathFromLocation(path, useAuthDB));
            var request = new HTTPRequest(new System.Uri(url))
            {
                MethodType = HTTPMethods.Put, 
                RawData = Encoding.UTF8.GetBytes(json)
            };
            request.SetHeader("Content-Type", "application/json");

            var response = await FirebaseAPIsHandler.Instance.MakeRequestAsync(request);
            if (response != null && response.IsValid)
            {
                return RequestState.Success;
            }
            
            // If this is a result of the token expiring, refresh the id token and try the request again
            if (refreshIdTokenOnFallback && response is {StatusCode: (int) System.Net.HttpStatusCode.Unauthorized} && FirebaseAPIsHandler.Instance.IdTokenCanBeRefreshed())
            {
                // Refresh the token
                var tokenRefreshResponse = await FirebaseAPIsHandler.Instance.RefreshIdToken();
                if (tokenRefreshResponse.state != RequestState.Success)
                {
                    return tokenRefreshResponse.state;
                }
                
                return await PushJSON(path, json, useAuthDB, false);
            }

            return RequestState.Failed;
        }
        
        /// <summary>
        /// Returns the body text on success; on failure the response carries only a state.
        /// </summary>
        public static async Task<RequestResponse<string>> GetJSON(string path, bool useAuthDB = false, bool refreshIdTokenOnFallback = true)
        {
            var url = FirebaseAPIsHandler.Instance.GetAuthenticatedEndpoint(GeneratePathFromLocation(path, useAuthDB));
            var request = new HTTPRequest(new System.Uri(url))
            {
                MethodType = HTTPMethods.Get
            };
            request.SetHeader("Content-Type", "application/json");

            var response = await FirebaseAPIsHandler.Instance.MakeRequestAsync(request);
            if (response != null && response.IsValid)
            {
                // DataAsText is returned unparsed, so callers receive the raw JSON.
                return new RequestResponse<string>(RequestState.Success, response.DataAsText);
            }

            // If this is a result of the token expiring, refresh the id token and try the request again
            if (refreshIdTokenOnFallback && response is {StatusCode: (int) System.Net.HttpStatusCode.Unauthorized} && FirebaseAPIsHandler.Instance.IdTokenCanBeRefreshed())
            {
                // Refresh the token
                var tokenRefreshResponse = await FirebaseAPIsHandler.Instance.RefreshIdToken();
                if (tokenRefreshResponse.state != RequestState.Success)
                {
                    return new RequestResponse<string>(tokenRefreshResponse.state);
                }
                
                return await GetJSON(path, useAuthDB, false);
            }

            return new RequestResponse<string>(RequestState.Failed);
        }
        
        /// <summary>
        /// Any non-success from GetJSON, including a failed token refresh, is reported as Failed.
        /// </summary>
        public static async Task<RequestResponse<bool>> CheckIfNodeExists(string path, bool useAuthDB = false)
        {
            var response = await GetJSON(path, useAuthDB);
            // A successful read whose body is the literal text "null" counts as a missing node;
            // any other body counts as present.
            return response.IsSuccess ? new RequestResponse<bool>(RequestState.Success, response.Data != "null") : new RequestResponse<bool>(RequestState.Failed);
        }

        public static async Task<RequestState> PostObject<T>(string path, T obj, bool useAuthDB = false)
        {
            return await PostJSON(path, JsonConvert.SerializeObject(obj), useAuthDB);
        }

        public static async Task<RequestState> PushObject<T>(string path, T obj, bool useAuthDB = false)
        {
            return await PushJSON(path, JsonConvert.SerializeObject(obj), useAuthDB);
        }

        /// <summary>
        /// The class constraint allows string, which is handled without deserializing.
        /// </summary>
        public static async Task<RequestResponse<T>> GetObject<T>(string path, bool useAuthDB = false) where T : class
        {
            var response = await GetJSON(path, useAuthDB);

            if (response.IsSuccess)
            {
                // GetJSON already returns RequestResponse<string>, so the cast succeeds and the
                // raw JSON is passed through.
                if (typeof(T) == typeof(string))
                {
                    return response as RequestResponse<T>;
                }

                // Json.NET deserialization can throw on malformed text; a "null" body yields a
                // Success response whose Data is null.
                return new RequestResponse<T>(response.state, JsonConvert.DeserializeObject<T>(response.Data));
            }

            return new RequestResponse<T>(response.state);
        }
    }
}
