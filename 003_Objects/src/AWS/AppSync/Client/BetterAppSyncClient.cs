/*
 * Talks to an AppSync GraphQL endpoint in two ways: one-off queries go out as HTTP POSTs to the
 * query URL, and subscriptions run over a ClientWebSocket to the SNI-adjusted WebSocket URL. A
 * connection is opened and a receive loop is started. Connection-init messages then repeat until
 * that loop sees an acknowledgement. Subscriptions are registered in subscriptionList by query id
 * before their start message is sent, and the receive loop routes data, error and complete
 * messages to the matching handlers by that id. Close unsubscribes every entry, empties the
 * dictionary and waits for the socket to report a close status.
 */
using System.Net.WebSockets;
using AWS.AppSync.Objects;
using Newtonsoft.Json;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using UniRx;

namespace AWS.AppSync.Client {
    public partial class BetterAppSyncClient {
		
        /// <summary>
        /// Set only after ConnectAsync succeeds; sending, receiving and Close all read it, so they
        /// need a connection made first.
        /// </summary>
        ClientWebSocket _client;

        /// <summary>
        /// Keyed by query id; CreateSubscriptionAsync fills it, the receive loop reads and prunes
        /// it, and Close empties it.
        /// </summary>
        private Dictionary<string, Subscription> subscriptionList;
		private string url;
		private string queryUrl;
		private string host;
		private AuthType type;

		/*
		 * Public API Key. Only Available in API_KEY Authentication!
		 */
		private string api_key;

		/*
		 * Subscription vairables
		 */
		private Subscribe subscriptionQuery;
		private string subscriptionId;
		private Message subscriptionRegister; 
		private bool isAcknowledged = false;
		
		private string authorizationToken;

		private bool isCloseInitiated = false;

        public BetterAppSyncClient (string URL)
        {
	        authorizationToken = null;
            // Replaces the process-wide certificate callback, so other ServicePointManager-based
            // HTTPS code in the app is affected too, not just this client.
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
            AppSyncURL appSyncURL = AppSyncUtils.ExtractAppSyncURL(URL);
            
            //set SNI Endpoint
            this.url = new SniEndpoint(appSyncURL.WebSocketURL, appSyncURL.Host).Url;
            this.queryUrl = appSyncURL.QueryURL;
            this.host = appSyncURL.Host;
            
            // Without options the client assumes user-pool auth with no token, so start messages
            // carry a null Authorization.
            this.type = AuthType.UserPool;
            this.authorizationToken = default(string);

            subscriptionList = new Dictionary<string, Subscription>();
        }

        public BetterAppSyncClient (string URL, Header Options)
        {
	        authorizationToken = null;
            ServicePointManager.ServerCertificateValidationCallback = RemoteCertificateValidationCallback;
            AppSyncURL appSyncURL = AppSyncUtils.ExtractAppSyncURL(URL);
            
            //set SNI Endpoint
            this.url = new SniEndpoint(appSyncURL.WebSocketURL, appSyncURL.Host).Url;
            this.queryUrl = appSyncURL.QueryURL;
            this.host = appSyncURL.Host;

            // The assignment inside the condition stores the auth type; for any type other than
            // UserPool or APIKey, neither credential is set.
            if ((type = Options.type) == AuthType.UserPool) {
                authorizationToken = Options.Authorization;

            } else if (type == AuthType.APIKey) {
                this.api_key = Options.apiKey;

            }

            subscriptionList = new Dictionary<string, Subscription>();
        }

        private async Task ConnectWebsocket (AuthType type = AuthType.UserPool)
        {
	        ClientWebSocket websocket = new ClientWebSocket();
	        CancellationToken cancellationToken = new CancellationToken();
	        
	        try
	        {
		        await websocket.ConnectAsync(new Uri(url), cancellationToken);
		        
		        _client = websocket;

		        // With API-key auth but no key, no receive loop is started; otherwise a fixed 5 s
		        // pause comes before it.
		        if (type == AuthType.APIKey && api_key == null) {
			        
		        } else {
			        await Task.Delay(5000);
			        // The task is not awaited, so the loop keeps running in the background while
			        // SendInitMessage polls the isAcknowledged flag it sets.
			        ReceiveMessage();

		        }

		        await SendInitMessage();
		        

	        } catch (WebSocketException e) {
		        Debug.LogException(e);
		        Debug.Log(JsonConvert.SerializeObject(e));
		        Debug.LogError($"Couldn't Connect: {e.Message}");
		        // On a failed connect it waits 10 s, closes, then calls itself again with the same
		        // auth type, with no retry limit.
		        await Task.Delay(10000);
		        await Close();
		        await ConnectWebsocket(type);

	        }
        }
        
        bool RemoteCertificateValidationCallback(
	        object sender,
	        X509Certificate certificate,
	        X509Chain chain,
	        SslPolicyErrors sslPolicyErrors)
        {
	        // Accepts the certificate only when the chain and name checks report no errors.
	        return sslPolicyErrors == SslPolicyErrors.None;
        }

        private async Task SendInitMessage ()
        {
	        int tryCount = 100;

            // Resends the init message every 100 ms, up to 100 times (about 10 s), and stops as
            // soon as the receive loop sets isAcknowledged.
            while (isAcknowledged == false && (tryCount--) > 0)
	        {
		        string jMessage = JsonConvert.SerializeObject(new Message() {
			        type = Request.GQL_CONNECTION_INIT
		        });
		        await SendMessage(jMessage);

		        await Task.Delay(100);
	        }

	        // An early ack exits before the decrement and leaves tryCount positive; it ends at 0
	        // or -1 only after all 100 sends.
	        if (tryCount <= 0)
	        {
                Debug.Log($"isAcknolaged tryCount: {isAcknowledged}");
            }
        }

        public async Task<bool> Close ()
        {
	        int counter = 0;
	        isCloseInitiated = true;

	        foreach (KeyValuePair<string, Subscription> sub in subscriptionList)
	        {
                /*
				 * Unsubscribe from Websocket API
				 */
                Debug.Log("unsubscribing!");
		        // Each entry is unsubscribed by its id before its handlers are dropped.
		        await UnSubscribe(sub.Value.id);

		        /*
				 * Cleanup Callbacks
				 */
		        if (sub.Value.SubscriptionAction != null)
			        sub.Value.SubscriptionAction = null;

		        if (sub.Value.SubscriptionExceptionAction != null)
			        sub.Value.SubscriptionExceptionAction = null;

	        }

	        subscriptionList.Clear();

	        /*
			 * Check for Close Protocol and Abort Gracefully when timeout
			 */
	        while (_client.CloseStatus == null && (counter++) < 200)
		        await Task.Delay(20);

	        // The wait polls CloseStatus every 20 ms, and the && skips the increment once a status
	        // appears. Counter therefore ends above 200 only after all 200 polls (about 4 s) time
	        // out, and then the socket is aborted and disposed.
	        if (counter > 200) {
		        _client.Abort();
		        _client.Dispose();

		        return true;
	        }

	        if (_client.CloseStatus != WebSocketCloseStatus.NormalClosure) {
		        Debug.LogError("something went wrong closing websocket!");
		        return true;
	        }

	        // Every path returns true, so the result does not show whether the close was normal.
	        return true;
        }

        /**
         * Overloaded Unsubscribe
         */
        public async Task<bool> UnSubscribe (Guid SubscriptionId)
        {
	        // Guid.ToString() gives the hyphenated 36-character form (8-4-4-4-12 hex digits) used
	        // as the string id.
	        await UnSubscribe(SubscriptionId.ToString());
	        
	        return true;
        }

        public async Task<Objects.RequestResponse<T>> SendQueryAsync<T> (QueryOptions Query) {

	        long epochMilliseconds = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	        // Headers are built from the host, the query's own API key and the client's user-pool
	        // token.
	        var res1 = await QueryAppSync.Query.post(new QueryAppSyncAPI().GetHeaders(this.host, Query.ApiKey, this.authorizationToken), queryUrl, Query.getAsRequestBody());
	        long epochMilliseconds2 = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

	        long miliseconds = epochMilliseconds2 - epochMilliseconds;
	        
			// Create a TimeSpan from the milliseconds
            TimeSpan duration = TimeSpan.FromMilliseconds(miliseconds);
			
            UnityEngine.Debug.Log("Duration: " + duration.TotalMilliseconds + "ms");

            // The body is read once as a string and reused for both the log and deserialization
            // into RequestResponseData<T>.
            var s3 = await res1.Content.ReadAsStringAsync();
            Debug.Log(s3);
	        return new Objects.RequestResponse<T>() {
		        
		        id = Query.id,
		        time = new DateTime(),
		        httpResponse = res1,
		        data = JsonConvert.DeserializeObject<RequestResponseData<T>>(s3)
	        };
        }

        public async Task<Objects.RequestState> CreateSubscriptionAsync<TResponse>(
	        QueryOptions Query,
	        Action<object> Subscription,
	        Action<Exception> ExceptionHandler = default (Action<Exception>)) {

	        if (Subscription == null)
		        throw new Exception("No subscription handler specified!");

	        var id = Query.id;
	        // A duplicate id is refused with a 302 Found response and nothing is sent, so the
	        // existing handlers stay in place.
	        var search = subscriptionList.ContainsKey(id);

	        if (search) {
		        Debug.LogError("Subscription Already Exists!");

		        return new Objects.RequestState() {
                    id = Query.id,
                    httpResponse = new HttpResponseMessage(HttpStatusCode.Found)
                };
	        }
	        
	        // These fields are overwritten by every call and hold only the most recent
	        // subscription.
	        subscriptionQuery = Query.getAsSubscription();
	        subscriptionId = Query.id;
	        
	        // Registered before the start message goes out, so a data message that arrives right
	        // after the send can already be routed.
	        subscriptionList.Add(Query.id, new Subscription {
		        SubscriptionAction = Subscription,
		        SubscriptionExceptionAction = ExceptionHandler,
		        id = Query.id
	        });
	        
	        // The GraphQL subscription goes in payload.data as a JSON string, with host and
	        // credentials under extensions.authorization.
	        var tempMessage = new Message() {
		        type = Request.GQL_START,
		        id = Query.id,
		        payload = new Payload {
			        data = JsonConvert.SerializeObject(subscriptionQuery),
			        extensions = new Extensions {
				        authorization = new BetterAuthorization() {
					        host = host,
					        Authorization = authorizationToken, 
					        apiKey = api_key
				        }
			        }
		        }
	        };
	       
	        string jMessage = JsonConvert.SerializeObject(tempMessage);
	        await SendMessage(jMessage);

	        setSubscriptionRegisteration(Query.id);
	        Debug.Log($"Subscribing: ID -${id}");
	        // A 100 ms pause comes before 202 Accepted is returned; acceptance here only means the
	        // start message was passed to SendMessage.
	        await Task.Delay(100);

	        return new Objects.RequestState() {
		        id = Query.id,
		        httpResponse = new HttpResponseMessage(HttpStatusCode.Accepted)
	        };
        }
        
        private void setSubscriptionRegisteration (string id)
        {
        }

        private async Task SendMessage (string message)
        {
	        UnityEngine.Debug.Log($"Send MSG : {message}");

	        // When the socket is not Open, the message is dropped and only the earlier log line
	        // marks it.
	        if (_client.State == WebSocketState.Open) {
		        await _client.SendAsync(
			        new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)),
			        WebSocketMessageType.Text, true,
			        default);

		        Debug.Log($"Sent Message: {_client.State}");
	        }
        }

        private async Task ReceiveMessage ()
        {
	        // Runs until the socket enters any closing or closed state.
	        while (_client.State != WebSocketState.Closed && _client.State != WebSocketState.CloseReceived && _client.State != WebSocketState.CloseSent) {
		        var buffer = new byte[4096];
		        // Each read is decoded and parsed on its own, with at most 4096 bytes per read.
		        var result = await _client.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
				        
		        var messageRecv = Encoding.UTF8.GetString(buffer, 0, result.Count);
		        var m = JsonConvert.DeserializeObject<Message>(messageRecv);

		        /*
				 * Keep Live Check
				 */
		        if (m.type == Response.GQL_CONNECTION_KEEP_ALIVE)
			        continue;

		        /*
				 * Acknowledged
				 */
		        if (m.type == AWS.AppSync.Response.GQL_CONNECTION_ACK)
			        isAcknowledged = true;

		        /*
				 * Data Subscribe
				 */
		        if (m.type == Response.GQL_DATA) {
			        // Data messages are routed by id, and the whole raw message is deserialized as
			        // RequestResponse<object> for the handler.
			        var id = m.id;
			        subscriptionList.TryGetValue(id, out var subscription);

			        if (subscription != null)
				        subscription.SubscriptionAction
					        .Invoke(JsonConvert.DeserializeObject<RequestResponse<object>>(messageRecv));
			        else
				        Debug.LogError($"Subscription ID:{id} - Couldn't Find");
		        }

		        /*
				 * Error
				 */
		        if (m.type == Response.GQL_ERROR) {
			        var id = m.id;
			        subscriptionList.TryGetValue(id, out var subscription);

			        if (subscription != null) {
				        // The error text is wrapped in an Exception; the handler is optional, so a
				        // subscription without one drops the error.
				        var temp = JsonConvert.DeserializeObject<Objects.RequestState>(messageRecv);
				        subscription.SubscriptionExceptionAction?.Invoke(new Exception(temp.error));
			        } else {
				        Debug.LogError($"Subscription ID:{id} - Couldn't Find");
			        }
		        }

		        /*
				 * Unsubscribe
				 */
		        if (m.type == Response.GQL_COMPLETE) {
			        subscriptionList.TryGetValue(m.id, out var subscription);

			        if (subscription != null) {
				        // A complete message for a known id removes it, so later data for that id
				        // is logged as not found.
				        subscriptionList.Remove(m.id);
				        
			        } else
				        Debug.Log($"COMPLETE Couldn't Find - {m.id}");
		        }
	        }
        }
    }
}
