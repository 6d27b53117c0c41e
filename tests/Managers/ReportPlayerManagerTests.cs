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
            using var backend = new LocalBackend();
            var reports = new GameObject("reports").AddComponent<ReportPlayerManager>();
            try
            {
                reports.ReportPlayerBehaviorCoroutine("reporter", "reported", ReportPlayerManager.ReportType.Afk, "idle all round").MoveNext();

                var (path, body) = backend.Answer("{}");
                Assert.Equal("/report/player", path);
                Assert.Equal("Afk", (string)JObject.Parse(body)["reportType"]);
                Assert.Equal("reported", (string)JObject.Parse(body)["reportedUserId"]);
            }
            finally
            {
                Object.DestroyImmediate(reports.gameObject);
            }
        }
    }
}
