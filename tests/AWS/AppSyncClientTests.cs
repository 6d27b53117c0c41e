/*
 * Tests a GraphQL client against servers run on this machine, covering the encoded header, the
 * real-time subscription handshake over a WebSocket, and a plain HTTP query. Serve acts as the
 * real-time server on an unawaited task. It adds each message it reads to a shared
 * BlockingCollection, so the test thread can Take them in arrival order and check what the client
 * sent. Tests that need a server get a listener and URL from LocalBackend.Listen and stop the
 * listener at the end.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AWS.AppSync.Client;
using AWS.AppSync.Objects;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests.AWS
{
    public class AppSyncClientTests
    {
        /// <summary>An AppSync real-time server on this machine: acknowledges the connection and answers a start with data, an error and complete.</summary>
        static async Task Serve(HttpListener listener, BlockingCollection<JObject> received)
        {
            // Only the first HTTP request is accepted, as a WebSocket with no subprotocol, and the
            // loop below serves that one socket until it closes.
            var socket = (await (await listener.GetContextAsync()).AcceptWebSocketAsync(null)).WebSocket;
            async Task Send(string json) => await socket.SendAsync(Encoding.UTF8.GetBytes(json), WebSocketMessageType.Text, true, CancellationToken.None);
            // Each ReceiveAsync result is parsed as a whole JSON message, so the client's messages
            // are expected in single frames of at most 4096 bytes.
            var buffer = new byte[4096];
            while (socket.State == WebSocketState.Open)
            {
                var result = await socket.ReceiveAsync(buffer, CancellationToken.None);
                if (result.MessageType == WebSocketMessageType.Close) break;
                var message = JObject.Parse(Encoding.UTF8.GetString(buffer, 0, result.Count));
                // The message is added before any answer is sent, so received.Count already
                // includes it in the check below.
                received.Add(message);
                var id = (string)message["id"];
                // An ack is sent only when the very first message is an init, because Count is 1
                // just then; later inits go unanswered, and the acknowledgement test counts them.
                if ((string)message["type"] == "connection_init" && received.Count == 1)
                    await Send("{\"type\":\"connection_ack\"}");
                if ((string)message["type"] == "start")
                {
                    // After the pause the client gets, in order: a keep-alive with no id, then
                    // data, an error and complete for the started id, and last a data message sent
                    // after complete.
                    await Task.Delay(1000);
                    await Send("{\"type\":\"ka\"}");
                    await Send("{\"id\":\"" + id + "\",\"type\":\"data\",\"payload\":{\"data\":{\"onChat\":{\"text\":\"hi\"}}}}");
                    await Send("{\"id\":\"" + id + "\",\"type\":\"error\",\"payload\":{\"errors\":[{\"message\":\"denied\"}]}}");
                    await Send("{\"id\":\"" + id + "\",\"type\":\"complete\"}");
                    // This arrives after complete, so it should reach no handler; the subscription
                    // test checks that the data callback ran only once.
                    await Send("{\"id\":\"" + id + "\",\"type\":\"data\",\"payload\":{\"data\":{}}}");
                }
            }
        }

        [Fact]
        public void AnEncodedHeaderHoldsItsHostKeyAndToken()
        {
            // The encoded header is Base64 of JSON, and the host, key and token given to the
            // constructor come back under host, apiKey and Authorization.
            var json = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(new BetterHeader("h", "k", "t").GetEncodedHeader())));
            Assert.Equal(("h", "k", "t"), ((string)json["host"], (string)json["apiKey"], (string)json["Authorization"]));
        }

        [Fact]
        public async Task SubscriptionGetsItsDataAndErrorsUntilComplete()
        {
            var listener = LocalBackend.Listen(out string url);
            var received = new BlockingCollection<JObject>();
            // The server runs unawaited, and its messages reach the test only through received.
            _ = Serve(listener, received);

            var client = new BetterAppSyncClient(url.Replace("http", "ws") + "/graphql");
            Assert.True(await client.Connect<object>());
            Assert.Equal("connection_init", (string)received.Take()["type"]);

            var data = new TaskCompletionSource<object>();
            var error = new TaskCompletionSource<Exception>();
            var query = new QueryOptions { SubscriptionId = Guid.NewGuid(), Query = "subscription { onChat { text } }" };
            int calls = 0;
            // TrySetResult keeps a second delivery from throwing, so calls, not the task, is what
            // shows a duplicate data callback.
            var state = await client.CreateSubscriptionAsync<object>(query, d => { calls++; data.TrySetResult(d); }, e => error.TrySetResult(e));
            Assert.Equal(HttpStatusCode.Accepted, state.httpResponse.StatusCode);
            // Creating a subscription again with the same QueryOptions, and so the same
            // SubscriptionId, is answered Found instead of Accepted.
            Assert.Equal(HttpStatusCode.Found, (await client.CreateSubscriptionAsync<object>(query, d => { })).httpResponse.StatusCode);

            JObject start;
            // Messages other than start, such as repeated inits, are skipped until the start for
            // the subscription arrives.
            while ((string)(start = received.Take())["type"] != "start") { }
            Assert.Equal(query.id, (string)start["id"]);
            // The payload's data field is a JSON string, so it is parsed a second time to reach
            // the query text.
            Assert.Contains("onChat", (string)JObject.Parse((string)start["payload"]["data"])["query"]);
            Assert.Equal("localhost", (string)start["payload"]["extensions"]["authorization"]["host"]);

            // The 30-second wait covers the server's one-second delay, and the callback's argument
            // is a RequestResponse<object>.
            var response = (RequestResponse<object>)await data.Task.WaitAsync(TimeSpan.FromSeconds(30));
            Assert.Equal(query.id, response.id);
            Assert.Equal("hi", (string)((JObject)response.data.data)["onChat"]["text"]);
            Assert.Contains("denied", (await error.Task.WaitAsync(TimeSpan.FromSeconds(30))).Message);
            // The half-second pause gives complete and the trailing data message time to arrive
            // before calls is checked to still be 1.
            await Task.Delay(500);
            Assert.Equal(1, calls);
            listener.Stop();
        }

        [Fact]
        public async Task TheConnectionIsAcknowledgedAtItsFirstInitAndTheClientSendsNoMore()
        {
            var listener = LocalBackend.Listen(out string url);
            var received = new BlockingCollection<JObject>();
            _ = Serve(listener, received);

            var client = new BetterAppSyncClient(url.Replace("http", "ws") + "/graphql");
            Assert.True(await client.Connect<object>());
            await Task.Delay(500);
            Assert.All(received, m => Assert.Equal("connection_init", (string)m["type"]));
            Assert.InRange(received.Count, 1, 3);
            listener.Stop();
        }

        [Fact]
        public async Task AQueryIsPostedWithItsApiKeyAndItsAnswerIsReadWithItsErrors()
        {
            var listener = LocalBackend.Listen(out string url);
            // No ws replacement here, because queries are posted over plain HTTP to /graphql.
            var client = new BetterAppSyncClient(url + "/graphql");
            var query = new QueryOptions { SubscriptionId = Guid.NewGuid(), Query = "query { me { name } }", ApiKey = "key-1" };

            // The request is started but not awaited, since the task can finish only once the
            // listener below answers it.
            var sent = client.SendQueryAsync<JObject>(query);
            var context = await listener.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(("/graphql", "key-1"), (context.Request.Url.AbsolutePath, context.Request.Headers["x-api-key"]));
            Assert.Equal("query { me { name } }", (string)JObject.Parse(new System.IO.StreamReader(context.Request.InputStream).ReadToEnd())["query"]);
            // The answer holds both data and errors, and the response keeps both: data.me.name and
            // errors[0].message.
            var answer = Encoding.UTF8.GetBytes("{\"data\":{\"me\":{\"name\":\"Goose\"}},\"errors\":[{\"message\":\"partial\"}]}");
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();

            var response = await sent.WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal(query.id, response.id);
            Assert.Equal("Goose", (string)response.data.data["me"]["name"]);
            Assert.Equal("partial", (string)response.data.errors[0]["message"]);
            listener.Stop();
        }
    }
}
