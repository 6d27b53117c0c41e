using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Firebase.Functions;
using Newtonsoft.Json.Linq;
using Objects;

namespace Handlers
{
    /// <summary>The backend's account requests, made through the cloud functions.</summary>
    public static class BackendRequestHandler
    {
        /// <summary>Asks the backend to delete the signed-in player's account; a failed call comes back faulted with its error.</summary>
        public static async Task<RequestResponse<BackendResponse>> DeleteAccount()
        {
            try
            {
                HttpsCallableResult result = await FirebaseFunctions.DefaultInstance.GetHttpsCallable("DeleteAccount")
                    .CallAsync(new Dictionary<string, object> { { "uid", FirebaseManager.currentUserID } });
                return new RequestResponse<BackendResponse>(result.Data == null ? null : JToken.FromObject(result.Data).ToObject<BackendResponse>());
            }
            catch (Exception exception)
            {
                return new RequestResponse<BackendResponse>
                {
                    isFaulted = true,
                    error = new RequestError { rawException = exception, errorType = RequestError.ErrorType.Exception }
                };
            }
        }
    }
}
