using System.IO;
using System.Net;
using System.Net.Sockets;
using Handlers;
using Managers.InfoManagers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class ReportPlayerManagerTests
    {
        [Fact]
        public void AReportReachesTheBackendWithItsTypeByName()
        {
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string url = $"http://localhost:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using var backend = new HttpListener();
            backend.Prefixes.Add(url);
            backend.Start();
            var reports = new GameObject("reports").AddComponent<ReportPlayerManager>();
            string backendUrl = VerificationHandler.I.backendUrl;
            VerificationHandler.I.backendUrl = url;
            try
            {
                var received = backend.GetContextAsync();
                reports.ReportPlayerBehaviorCoroutine("reporter", "reported", ReportPlayerManager.ReportType.Afk, "idle all round").MoveNext();

                Assert.True(received.Wait(5000));
                HttpListenerContext context = received.Result;
                JObject body = JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd());
                context.Response.Close();
                Assert.Equal("/report/player", context.Request.Url.AbsolutePath);
                Assert.Equal("Afk", (string)body["reportType"]);
                Assert.Equal("reported", (string)body["reportedUserId"]);
            }
            finally
            {
                VerificationHandler.I.backendUrl = backendUrl;
                Object.DestroyImmediate(reports.gameObject);
            }
        }
    }
}
