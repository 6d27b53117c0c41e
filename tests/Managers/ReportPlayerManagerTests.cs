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
            ServicesBackend.SignIn();
            int filed = GameBackend.Reports.Count;
            var reports = new GameObject("reports").AddComponent<ReportPlayerManager>();
            try
            {
                reports.ReportPlayerBehaviorCoroutine("reporter", "reported", ReportPlayerManager.ReportType.Afk, "idle all round").MoveNext();

                Assert.True(ServicesBackend.RunUntil(() => GameBackend.Reports.Count == filed + 1));
                GameBackend.Report report = GameBackend.Reports[filed];
                Assert.Equal("player", report.Kind);
                Assert.Equal("Afk", (string)JObject.Parse(report.Body)["reportType"]);
                Assert.Equal("reported", (string)JObject.Parse(report.Body)["reportedUserId"]);
            }
            finally
            {
                Object.DestroyImmediate(reports.gameObject);
            }
        }
    }
}
