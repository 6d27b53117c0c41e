/*
 * Sends named backend function calls through RequestHelpers.CallFunction, passing a base URL, the
 * payload dictionary, optional queries and the current FirebaseAuthHelpers.AccessToken. When a
 * request did not complete and CheckAccessToken returns false, each overload sends it once more,
 * and further attempts recurse into the same method. Recursion increments the static
 * FirebaseAPI.retryCount, which all overloads and calls share, so concurrent calls draw on one
 * count. Only the private overload resets it.
 */
using Photon.Pun;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using UnityEngine.Networking;
using static UnityEngine.Networking.UnityWebRequest;
using Objects;

namespace APIs.Firebase
{
    public static class FunctionsAPI
    {
        /// <summary>
        /// Default base URL. The resend after a failed token check always uses it, even when the
        /// call began on the backup or an override endpoint.
        /// </summary>
        private const string CST_CF_URL = "https://functions.example/";
        private const string CST_CF_BACKUP_URL = "https://backup.example/GCF/";

        public const string CST_API_URL = "https://translations.example/api/";
        public const string CST_SECRET = "<SECRET>";

        #region CallFunction
        #region CallFunctions with Typed Json

        /// <summary>
        /// The backup URL takes precedence over overrideEndpoint, and only the backup request
        /// passes true as the helper's final flag.
        /// </summary>
        static async Task<RequestResponse<T>> CallFunction<T, J>(string functionName, Dictionary<string, J> jsonData, Dictionary<string, string> queries = null, bool refreshIdTokenOnFallback = true, bool tryBackup = false, string overrideEndpoint = "")
            where T : BackendResponse
        {
            RequestResponse<T> response;
            if(tryBackup)
            {
                response = await RequestHelpers.CallFunction<T, J>(CST_CF_BACKUP_URL, functionName, jsonData,
                FirebaseAuthHelpers.AccessToken, queries, true);
            }
            else if (overrideEndpoint != "")
            {
                response = await RequestHelpers.CallFunction<T, J>(overrideEndpoint, functionName, jsonData,
                FirebaseAuthHelpers.AccessToken, queries, false);
            }
            else
            {
                response = await RequestHelpers.CallFunction<T, J>(CST_CF_URL, functionName, jsonData,
                FirebaseAuthHelpers.AccessToken, queries, false);
            }


            // A resend happens only when the request did not complete and CheckAccessToken returns
            // false. AccessToken is read again at that point, so a token changed by the check is
            // the one sent.
            if (!response.completedRequest && !await FirebaseAuthHelpers.CheckAccessToken(response.httpResponse, refreshIdTokenOnFallback))
            {
                response = await RequestHelpers.CallFunction<T, J>(CST_CF_URL, functionName, jsonData,
                    FirebaseAuthHelpers.AccessToken, queries, false);
                // If the resend also fails, one recursive call goes to the backup URL. Inside it
                // tryBackup is true, so it cannot recurse to the backup again, and a result that
                // still failed is marked FirebaseAuthError.
                if (!response.completedRequest && !tryBackup)
                {
                    response = await CallFunction<T,J>(functionName, jsonData, queries, refreshIdTokenOnFallback, true);
                    if(!response.completedRequest)
                    {
                        response.requestResult = Networks.RequestResult.FirebaseAuthError;
                    }
                    FirebaseAPI.retryCount++;
                }
            }
            else if(response.requestResult == Networks.RequestResult.FirebaseAuthError && FirebaseAPI.retryCount <= FirebaseAPI.MAX_NUMBER_OF_RETRIES)
            {
                string jsondd = JsonConvert.SerializeObject(jsonData);
                CustomDebug.Log(jsondd);
                FirebaseAPI.retryCount++;
                response = await CallFunction<T,J>(functionName, jsonData, queries, refreshIdTokenOnFallback);
            }
            else if (FirebaseAPI.retryCount >= FirebaseAPI.MAX_NUMBER_OF_RETRIES) 
            {
                if(response.completedRequest == false)
                {
                    FirebaseAPI.retryCount = 0;
                    FirebaseAuthHelpers.CheckAccessToken(response.httpResponse, refreshIdTokenOnFallback);
                }
                else
                {
                    response.completedRequest = true;
                    FirebaseAPI.retryCount = 0;
                }
            }
            return response;
        }

        /// <summary>
        /// Takes a string-valued payload and uses the default URL only, with no backup step. After
        /// a failed resend the count is raised and the result is marked FirebaseAuthError. That
        /// path recurses only while the count is below MAX, but the auth-error branch recurses
        /// while the count is at most MAX.
        /// </summary>
        public static async Task<RequestResponse<T>> CallFunction<T>(string functionName, Dictionary<string, string> jsonData, Dictionary<string, string> queries = null,
         bool refreshIdTokenOnFallback = true)
         where T : BackendResponse
        {
            RequestResponse<T> response;
            response = await RequestHelpers.CallFunction<T, string>(CST_CF_URL, functionName, jsonData,
            FirebaseAuthHelpers.AccessToken, queries, false);

            if (!response.completedRequest && !await FirebaseAuthHelpers.CheckAccessToken(response.httpResponse, refreshIdTokenOnFallback))
            {
                response = await RequestHelpers.CallFunction<T, string>(CST_CF_URL, functionName, jsonData,
                    FirebaseAuthHelpers.AccessToken, queries, false);
                if (!response.completedRequest)
                {
                    FirebaseAPI.retryCount++;
                    response.requestResult = Networks.RequestResult.FirebaseAuthError;
                    if(FirebaseAPI.retryCount < FirebaseAPI.MAX_NUMBER_OF_RETRIES)
                    {
                        response = await CallFunction<T>(functionName, jsonData, queries, refreshIdTokenOnFallback);
                    }
                }
            }
            else if (response.requestResult == Networks.RequestResult.FirebaseAuthError && FirebaseAPI.retryCount <= FirebaseAPI.MAX_NUMBER_OF_RETRIES )
            {
                FirebaseAPI.retryCount++;
                response = await CallFunction<T>(functionName, jsonData, queries, refreshIdTokenOnFallback);

            }
            return response;

        }


        #endregion
        #region CallFunctions with Typed Json by Endpoint


        /// <summary>
        /// Runs the same resend-and-recurse steps as the overload above against the caller's
        /// endpoint, which the recursion keeps. There is no auth-error branch, so a completed
        /// response flagged FirebaseAuthError is returned as is.
        /// </summary>
        public static async Task<RequestResponse<T>> CallFunction<T>(string endpoint, string functionName, Dictionary<string, string> jsonData, Dictionary<string, string> queries = null,
            bool refreshIdTokenOnFallback = true)
            where T : BackendResponse
        {
            RequestResponse<T> response;
            response = await RequestHelpers.CallFunction<T, string>(endpoint, functionName, jsonData,
                FirebaseAuthHelpers.AccessToken, queries, false);
            
            if (!response.completedRequest && !await FirebaseAuthHelpers.CheckAccessToken(response.httpResponse, refreshIdTokenOnFallback))
            {
                response = await RequestHelpers.CallFunction<T, string>(endpoint, functionName, jsonData,
                    FirebaseAuthHelpers.AccessToken, queries, false);

                if (!response.completedRequest)
                {
                    FirebaseAPI.retryCount++;
                    response.requestResult = Networks.RequestResult.FirebaseAuthError;
                    if(FirebaseAPI.retryCount < FirebaseAPI.MAX_NUMBER_OF_RETRIES)
                    {
                        response = await CallFunction<T>(endpoint, functionName, jsonData, queries, refreshIdTokenOnFallback);
                    }
                }
            }
            return response;

        }


        #endregion
        #region CallFunctions with Untyped Json

        /// <summary>
        /// Works like the string-valued overload but takes payload values of any object type. Its
        /// auth-error branch compares the count with a fixed 5 instead of MAX_NUMBER_OF_RETRIES.
        /// </summary>
        public static async Task<RequestResponse<T>> CallFunction<T>(string functionName, Dictionary<string, object> jsonData, Dictionary<string, string> queries = null,
            bool refreshIdTokenOnFallback = true)
            where T : BackendResponse
        {

            RequestResponse<T> response;
            response = await RequestHelpers.CallFunction<T, object>(CST_CF_URL, functionName, jsonData,
                FirebaseAuthHelpers.AccessToken, queries, false);

            if (!response.completedRequest && !await FirebaseAuthHelpers.CheckAccessToken(response.httpResponse, refreshIdTokenOnFallback))
            {
                response = await RequestHelpers.CallFunction<T, object>(CST_CF_URL, functionName, jsonData,
                    FirebaseAuthHelpers.AccessToken, queries, false);
                if (!response.completedRequest)
                {
                        FirebaseAPI.retryCount++;
                        response.requestResult = Networks.RequestResult.FirebaseAuthError;
                    if(FirebaseAPI.retryCount < FirebaseAPI.MAX_NUMBER_OF_RETRIES)
                    {
                        response = await CallFunction<T>(functionName, jsonData, queries, refreshIdTokenOnFallback);
                    }
                }
            }
            else if (response.requestResult == Networks.RequestResult.FirebaseAuthError && FirebaseAPI.retryCount <= 5 )
            {
                FirebaseAPI.retryCount++;
                response = await CallFunction<T>(functionName, jsonData, queries, refreshIdTokenOnFallback);

            }
            return response;
        }

        #endregion
        #endregion
    }
}
