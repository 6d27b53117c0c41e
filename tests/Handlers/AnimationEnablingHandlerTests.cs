/*
 * Checks AnimationEnablingHandler, which sets an animator bool and clears it after a timed delay.
 * It also checks that a second EnableAnimation call restarts the delay. Time is advanced with
 * EngineLoop.Run in frames, and the bool and isRunningAnimation are read between runs.
 */
using Handlers.GameHandlers;
using UnityEngine;
using Xunit;

namespace Tests.Handlers
{
    public class AnimationEnablingHandlerTests
    {
        [Fact]
        public void TheAnimationBoolIsClearedAfterItsTimeAndASecondCallRestartsTheTimer()
        {
            var go = new GameObject("animated");
            var handler = go.AddComponent<AnimationEnablingHandler>();
            handler.animator = go.AddComponent<Animator>();
            handler.boolString = "Flash";
            try
            {
                // After 40 frames, and again after 40 more following a second call, the bool is
                // still set. Eighty frames have passed since the first call.
                handler.EnableAnimation(1);
                EngineLoop.Run(40);
                Assert.True(handler.animator.GetBool("Flash"));
                handler.EnableAnimation(1);
                EngineLoop.Run(40);
                Assert.True(handler.animator.GetBool("Flash"));
                Assert.True(handler.isRunningAnimation);

                // 70 frames after the second call the bool is cleared and the handler reports no
                // animation running. So the timer counts from the latest call.
                EngineLoop.Run(30);
                Assert.False(handler.animator.GetBool("Flash"));
                Assert.False(handler.isRunningAnimation);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
