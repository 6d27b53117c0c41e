using System;
using Newtonsoft.Json;

namespace Handlers.CommonHandlers
{
    /// <summary>
    /// Reads and writes the game's database (under "db/" on the game's backend). The "Safe" calls
    /// never throw: a failure reaches the error callback.
    /// </summary>
    public class NetworkRequester
    {
        public static NetworkRequester Instance { get; } = new NetworkRequester();

        /// <summary>Reads the value at the path (as JSON text; "null" when there is none).</summary>
        public async void CallSafe_DBGet(string path, Action<object> onSuccess, Action<string> onError)
        {
            try
            {
                string answer = await VerificationHandler.I.Get("db/" + path);
                onSuccess?.Invoke(answer ?? "null");
            }
            catch (Exception e)
            {
                onError?.Invoke(e.Message);
            }
        }

        /// <summary>Adds the value (as JSON) under the path.</summary>
        public async void CallSafe_DBPost(string path, object value, Action<object> onSuccess = null, Action<string> onError = null)
        {
            try
            {
                string answer = await VerificationHandler.I.Post("db/" + path, JsonConvert.SerializeObject(value));
                onSuccess?.Invoke(answer);
            }
            catch (Exception e)
            {
                onError?.Invoke(e.Message);
            }
        }
    }
}
