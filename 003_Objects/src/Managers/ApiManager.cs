using System;
using System.Threading.Tasks;
using Handlers;
using Newtonsoft.Json;
using Objects;

namespace Managers
{
    /// <summary>The HTTP methods the game's API is called with.</summary>
    public enum Method
    {
        GET,
        POST
    }

    /// <summary>
    /// Calls the game's API on the backend the verification handler signs in to; a call that fails
    /// comes back faulted with its error.
    /// </summary>
    public partial class ApiManager
    {
        public static readonly ApiManager Singleton = new ApiManager();

        public async Task<RequestResponse<T>> SendApiRequest<T>(string path, string method, object body = null)
        {
            try
            {
                string answer = method == nameof(Method.GET)
                    ? await VerificationHandler.I.Get(path)
                    : await VerificationHandler.I.Post(path, body == null ? "{}" : JsonConvert.SerializeObject(body));
                return new RequestResponse<T>(JsonConvert.DeserializeObject<T>(answer)) { dataAsText = answer };
            }
            catch (Exception e)
            {
                return new RequestResponse<T> { isFaulted = true, error = new RequestError { rawException = e, readableMessage = e.Message, errorType = RequestError.ErrorType.Exception } };
            }
        }
    }
}
