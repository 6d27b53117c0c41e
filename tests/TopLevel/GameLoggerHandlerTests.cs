using System.Collections.Generic;
using System.IO;
using System.Linq;
using Handlers.CommonHandlers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class GameLoggerHandlerTests
    {
        /// <summary>A bug report category as the support menu passes it.</summary>
        class Category : IReportCategory
        {
            public override string ToString() => "Gameplay";
        }

        [Fact]
        public void TheSessionLogKeepsWarningsAndErrorsAndABugReportSendsItToTheServices()
        {
            var logger = GameLoggerHandler.Instance;
            using var backend = new ServicesBackend(new Dictionary<string, string> { ["generateLog"] = "{\"body\":{\"reportId\":\"R-12\"}}" });
            try
            {
                EngineLoop.RunFrame();
                Assert.True(Directory.Exists(Application.persistentDataPath + "/Logs"));
                Assert.True(logger.HasValidData());
                Debug.Log("just chatter");
                Debug.LogWarning("the goose is loose");
                Assert.Equal(2, logger.currentGameLogs.Segments.Count);
                Assert.Contains("the goose is loose", logger.currentGameLogs.Segments[1].message);

                var sent = logger.GenerateLogRequestLocal(new Category(), null, "stuck in a wall");
                Assert.True(ServicesBackend.RunUntil(() => sent.IsCompleted));
                Assert.Equal("R-12", sent.Result.body.id);
                var (operation, body) = backend.Calls.Single();
                Assert.Equal("generateLog", operation);
                Assert.Contains("stuck in a wall", body);
                Assert.Contains("Gameplay", body);
                Assert.Contains("the goose is loose", body);

                logger.RefreshLogs(1000);
                Assert.Single(logger.currentGameLogs.Segments);
                Assert.Equal("1000", PlayerPrefs.GetString("LastAccessTimestamp"));
            }
            finally { Object.DestroyImmediate(logger.gameObject); }
        }
    }
}
