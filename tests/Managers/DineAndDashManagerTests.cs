/*
 * Checks the dine and dash game-mode countdown on the player loop. It runs only if
 * startGameModeTimer is set when OnGameModeStart is called, falls by each frame's time, stops at
 * exactly zero, and freezes once OnGameModeStop is called.
 */
using Managers.GameManagers;
using UnityEngine;
using Xunit;

namespace Tests.Managers
{
    public class DineAndDashManagerTests
    {
        [Fact]
        public void TheModesTimerCountsDownOnTheLoopToZeroAndStopsThere()
        {
            var manager = new GameObject("dine and dash").AddComponent<DineAndDashManager>();
            manager.startGameModeTimer = true;
            manager.GameModeTimer = 0.5f;
            try
            {
                manager.OnGameModeStart();
                EngineLoop.Run(15);
                // After 15 frames from 0.5, the timer is within one frame step of 0.5 minus 15
                // steps, which allows for the start frame counting or not.
                Assert.InRange(manager.GameModeTimer, 0.5f - 16 * EngineLoop.FrameStep, 0.5f - 14 * EngineLoop.FrameStep);

                // Thirty more frames run it out, and it rests at exactly 0 rather than going
                // below.
                EngineLoop.Run(30);
                Assert.Equal(0f, manager.GameModeTimer);
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
            }
        }

        [Fact]
        public void WithoutTheTimerFlagNothingCountsAndStoppingTheModeHaltsARunningCountdown()
        {
            var manager = new GameObject("dine and dash").AddComponent<DineAndDashManager>();
            manager.GameModeTimer = 0.5f;
            try
            {
                manager.OnGameModeStart();
                EngineLoop.Run(5);
                // Without the flag, starting the mode leaves the timer untouched.
                Assert.Equal(0.5f, manager.GameModeTimer);

                manager.startGameModeTimer = true;
                manager.OnGameModeStart();
                EngineLoop.Run(5);
                // The value at the stop must stay the same through five more frames, and be below
                // 0.5 to prove the countdown had started.
                manager.OnGameModeStop();
                float stoppedAt = manager.GameModeTimer;
                EngineLoop.Run(5);
                Assert.Equal(stoppedAt, manager.GameModeTimer);
                Assert.True(stoppedAt < 0.5f);
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
