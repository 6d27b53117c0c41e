using System;
using System.Net.WebSockets;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace AWS.AppSync.Client
{
    public partial class BetterAppSyncClient
    {
        /// <summary>
        /// Opens the real-time socket with the client's auth type; false when it isn't open afterwards.
        /// </summary>
        public async Task<bool> Connect<T>(Action<Exception> onError = null)
        {
            try
            {
                await ConnectWebsocket(type);
                return _client != null && _client.State == WebSocketState.Open;
            }
            catch (Exception e)
            {
                onError?.Invoke(e);
                return false;
            }
        }

        /// <summary>
        /// Asks the server to stop the subscription; it answers with a complete message.
        /// </summary>
        public async Task<bool> UnSubscribe(string id)
        {
            await SendMessage(JsonConvert.SerializeObject(new Request { id = id, type = Request.GQL_STOP }));
            return true;
        }
    }
}
