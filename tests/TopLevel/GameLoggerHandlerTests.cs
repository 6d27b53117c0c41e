/*
 * Checks the game logger singleton. After a frame, the Logs folder under persistentDataPath exists
 * and the logger reports valid data. A plain log and a warning leave two segments, with the
 * warning second. RefreshLogs(1000) cuts them to one and writes the timestamp to PlayerPrefs as
 * text.
 */
using System.IO;
using Handlers.CommonHandlers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class GameLoggerHandlerTests
    {
        [Fact]
        public void TheSessionLogKeepsWarningsAndErrors()
        {
            var logger = GameLoggerHandler.Instance;
            try
            {
                EngineLoop.RunFrame();
                Assert.True(Directory.Exists(Application.persistentDataPath + "/Logs"));
                Assert.True(logger.HasValidData());
                Debug.Log("just chatter");
                Debug.LogWarning("the goose is loose");
                Assert.Equal(2, logger.currentGameLogs.Segments.Count);
                // The warning text is expected in the second segment.
                Assert.Contains("the goose is loose", logger.currentGameLogs.Segments[1].message);

                logger.RefreshLogs(1000);
                Assert.Single(logger.currentGameLogs.Segments);
                // The number passed to RefreshLogs is stored under LastAccessTimestamp as its
                // decimal string.
                Assert.Equal("1000", PlayerPrefs.GetString("LastAccessTimestamp"));
            }
            finally { Object.DestroyImmediate(logger.gameObject); }
        }
    }
}
