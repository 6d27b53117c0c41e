/*
 * Drives the fish-feeder panel with direct ShakeShakeShake calls and reads the animator's current
 * state after each one. The animator and difficulty are wired while the object is inactive, and
 * the completion callback fires only once the test itself calls CompleteTaskAfterAnimation.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class UnjamFishFeederTests
    {
        [Fact]
        public void ADownShakeRestartsTheCountAndTheLastUpShakePlaysTheFinalThenCompletes()
        {
            var go = new GameObject("feeder");
            go.SetActive(false);
            var animator = go.AddComponent<Animator>();
            var panel = go.AddComponent<UnjamFishFeeder>();
            Set(panel, "animator", animator);
            Set(panel, "difficulty", 1f);
            bool? done = null;
            panel.OnComplete += ok => done = ok;
            go.SetActive(true);

            // Difficulty 1 asks for three up-shakes in a row.
            panel.ShakeShakeShake(true);
            // A down-shake restarts the count, so the next two up-shakes only reach Shake-Up and
            // the third reaches Shake-Final.
            panel.ShakeShakeShake(false);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Shake-Down"));
            panel.ShakeShakeShake(true);
            panel.ShakeShakeShake(true);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Shake-Up"));
            panel.ShakeShakeShake(true);
            Assert.True(animator.GetCurrentAnimatorStateInfo(0).IsName("Shake-Final"));

            panel.CompleteTaskAfterAnimation();
            Assert.True(done);
        }
    }
}
