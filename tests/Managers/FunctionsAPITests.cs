/*
 * Calls a backend function against a local listener that first refuses the old bearer token, then
 * answers a token refresh, then accepts the retry. It checks that the call completes after exactly
 * those three requests, running loop frames while it waits. The finally block resets the shared
 * retry count and tokens for later tests.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using APIs.Firebase;
using Objects;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class FunctionsAPITests
    {
        [Fact]
        public void ACallRefusedForItsTokenIsRetriedOnceWithTheRenewedToken()
        {
            var listener = LocalBackend.Listen(out string url);
            var seen = new List<string>();
            var answers = new[] { (401, "expired"), (200, "{\"id_token\":\"fresh\"}"), (200, "{}") };
            Task run = Task.Run(async () =>
            {
                foreach (var (status, body) in answers)
                {
                    var context = await listener.GetContextAsync();
                    // Each request is recorded as its path and Authorization header. The token
                    // request carries no such header, hence "/token " with an empty tail.
                    seen.Add(context.Request.Url.AbsolutePath + " " + context.Request.Headers["Authorization"]);
                    context.Response.StatusCode = status;
                    using (var writer = new StreamWriter(context.Response.OutputStream)) writer.Write(body);
                }
                listener.Stop();
            });
            var handler = FirebaseAPIsHandler.Instance ?? new GameObject("firebase").AddComponent<FirebaseAPIsHandler>();
            handler.tokenUrl = url + "/token";
            handler.idToken = "old";
            handler.refreshToken = "refresh";
            try
            {
                // The call's continuations come back on the player loop, as the game's do.
                var call = FunctionsAPI.CallFunction<BackendResponse>(url + "/", "GetUser", new Dictionary<string, string> { { "id", "1" } });
                // Up to 600 frames, each followed by a 5 ms sleep, run before Result is read.
                // Blocking on Result earlier would stop the frames the call is waiting on.
                for (int frame = 0; frame < 600 && !call.IsCompleted; frame++) { EngineLoop.RunFrame(); System.Threading.Thread.Sleep(5); }
                var response = call.Result;
                run.Wait(10000);
                Assert.True(response.completedRequest);
                Assert.Equal(new[] { "/GetUser Bearer old", "/token ", "/GetUser Bearer fresh" }, seen);
            }
            finally
            {
                // retryCount is static, so it is reset to keep it from carrying into the next
                // test.
                FirebaseAPI.retryCount = 0;
                handler.idToken = handler.refreshToken = null;
            }
        }
    }
}
