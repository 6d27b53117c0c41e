/*
 * Runs the database calls against an HTTP listener on this machine. The listener answers in a
 * fixed order and records each request's method and its path with query. One test checks that a
 * 401 on a read leads to a single token refresh by POST and one retry with the new token. The
 * other checks that writes end as Failed, without looping, when the server errors, no refresh
 * token is set, the refreshed token is refused again, or nothing is listening.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using APIs.Firebase;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class DatabaseAPITests
    {
        /// <summary>
        /// A database on this machine: answers each request with the next of the given answers,
        /// and keeps the requests' addresses.
        /// </summary>
        private static (string url, List<string> seen, Task run) Serve(params (int status, string body)[] answers)
        {
            var listener = LocalBackend.Listen(out string url);
            var seen = new List<string>();
            // Requests are answered one at a time in order. After the last answer the listener
            // stops, so any further request finds nothing listening.
            Task run = Task.Run(async () =>
            {
                foreach (var (status, body) in answers)
                {
                    var context = await listener.GetContextAsync();
                    seen.Add(context.Request.HttpMethod + " " + context.Request.Url.PathAndQuery);
                    context.Response.StatusCode = status;
                    // Disposing the writer closes the response's output stream, which sends the
                    // response.
                    using (var writer = new StreamWriter(context.Response.OutputStream)) writer.Write(body);
                }
                listener.Stop();
            });
            return (url, seen, run);
        }

        private static FirebaseAPIsHandler Handler(string url)
        {
            // An existing handler instance is reused, with only its URLs pointed at the listener;
            // the token URL is the base URL plus /token.
            var handler = FirebaseAPIsHandler.Instance ?? new GameObject("firebase").AddComponent<FirebaseAPIsHandler>();
            handler.databaseUrl = url;
            handler.tokenUrl = url + "/token";
            return handler;
        }

        [Fact]
        public async Task AnExpiredTokenIsRefreshedOnceAndTheReadRetriedWithTheNewOne()
        {
            // The read gets 401 with the old token, then the refresh POST returns id_token
            // "fresh", then the retry carrying it gets the data.
            var (url, seen, run) = Serve((401, "expired"), (200, "{\"id_token\":\"fresh\"}"), (200, "{\"name\":\"goose\"}"));
            var handler = Handler(url);
            handler.idToken = "old";
            handler.refreshToken = "refresh";

            RequestResponse<string> response = await DatabaseAPI.GetJSON("Users/1");
            await run;

            Assert.True(response.IsSuccess);
            Assert.Equal("{\"name\":\"goose\"}", response.Data);
            Assert.EndsWith("/Users/1.json?auth=old", seen[0]);
            Assert.Equal("POST /token", seen[1]);
            Assert.EndsWith("/Users/1.json?auth=fresh", seen[2]);
        }

        [Fact]
        public async Task AWriteFailsWithoutLoopingWhenTheServerRefusesOrTheTokenCannotBeRefreshed()
        {
            // The first write gets 500 and, with no refresh token set, fails at once. The second
            // gets 401, a successful refresh, then 401 again and gives up. That makes four
            // requests, the last a PUT.
            var (url, seen, run) = Serve((500, "down"), (401, "expired"), (200, "{\"id_token\":\"fresh\"}"), (401, "still expired"));
            var handler = Handler(url);
            handler.refreshToken = null;
            Assert.Equal(RequestState.Failed, await DatabaseAPI.PostJSON("Scores", "{}"));

            handler.refreshToken = "refresh";
            Assert.Equal(RequestState.Failed, await DatabaseAPI.PushJSON("Scores", "{}"));
            await run;
            Assert.Equal(4, seen.Count);
            Assert.StartsWith("PUT", seen[3]);

            // Nothing listens on localhost port 1, so the connection failure also comes back as
            // Failed rather than as an exception.
            handler.databaseUrl = "http://localhost:1";
            Assert.Equal(RequestState.Failed, await DatabaseAPI.PostJSON("Scores", "{}"));
        }
    }
}
