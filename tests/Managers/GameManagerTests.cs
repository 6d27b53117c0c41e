/*
 * Checks the game manager's life cycle and the kick for idle players. The first test follows
 * Initialize into the lobby and StartGame into play, then one loop frame that raises load, start,
 * update and late update in that order. The second speeds up time so that each loop frame stands
 * for ten seconds. It then reads the notification panel for a warning and then a kick, and counts
 * the disconnects.
 */
using System.Collections.Generic;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class GameManagerTests
    {
        [Fact]
        public void AMatchLoadsIntoTheLobbyStartsInGameAndRelaysEveryFrameOfThePlayerLoop()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var raised = new List<string>();
            game.OnGameLoad += () => raised.Add("load");
            game.OnGameStart += () => raised.Add("start");
            game.OnGameUpdate += () => raised.Add("update");
            game.OnGameLateUpdate += () => raised.Add("late");
            try
            {
                // The manager has set itself as the instance as soon as it is created.
                Assert.Same(game, GameManager.Instance);
                game.Initialize();
                Assert.True(game.IsInLobby());
                Assert.Empty(game.DeadBodies);
                game.StartGame();
                Assert.True(game.IsInGame());
                Assert.False(game.IsInMeeting());
                EngineLoop.RunFrame();
                Assert.Equal(new[] { "load", "start", "update", "late" }, raised);

                // The Voting state also counts as being in a meeting.
                game.gameState = GameManager.GameState.Voting;
                Assert.True(game.IsInMeeting());
            }
            finally
            {
                Object.DestroyImmediate(game.gameObject);
            }
        }

        [Fact]
        public void AnIdlePlayerIsWarnedOnceAfterNineteenMinutesAndKickedAtTwenty()
        {
            var game = new GameObject("game").AddComponent<GameManager>();
            var kick = new GameObject("auto kick").AddComponent<AutoKickManager>();
            int disconnects = 0;
            game.OnDisconnectGame += () => disconnects++;
            float fixedStep = Time.fixedDeltaTime, scale = Time.timeScale;
            // Ten simulated seconds a fixed step, one fixed step a frame: the step is the frame's scaled time exactly, so no
            // remainder builds up to be run as hundreds of short steps once restored (the fixed clock seconds ahead after).
            Time.timeScale = 10f / EngineLoop.FrameStep;
            Time.fixedDeltaTime = EngineLoop.FrameStep * Time.timeScale;
            try
            {
                // 111 frames of 10 seconds make 1110 s, 18.5 minutes, short of the 19-minute
                // warning.
                EngineLoop.Run(111);
                Assert.DoesNotContain("inactive", NotificationPanel.Instance.OutputText ?? "");

                // Six more frames reach 1170 s, 19.5 minutes: the warning shows, and closing it
                // causes no disconnect.
                EngineLoop.Run(6);
                Assert.StartsWith("You've been inactive", NotificationPanel.Instance.OutputText);
                NotificationPanel.Instance.Close();
                Assert.Equal(0, disconnects);

                // At 1230 s, 20.5 minutes, past the 20-minute kick, there is one disconnect. Ten
                // frames later there is still only one, so the kick happens once.
                EngineLoop.Run(6);
                Assert.Equal("Kicked for being inactive.", NotificationPanel.Instance.OutputText);
                Assert.Equal(1, disconnects);
                EngineLoop.Run(10);
                Assert.Equal(1, disconnects);
            }
            finally
            {
                // Time settings are global, so they are put back before anything else is torn
                // down.
                Time.fixedDeltaTime = fixedStep;
                Time.timeScale = scale;
                Object.DestroyImmediate(kick.gameObject);
                Object.DestroyImmediate(game.gameObject);
                // Later tests read the last frame's deltaTime.
                EngineLoop.RunFrame();
            }
        }
    }
}
