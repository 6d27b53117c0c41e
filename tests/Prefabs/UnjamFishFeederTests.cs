using System.Reflection;
using UnityEngine;
using Xunit;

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
            typeof(UnjamFishFeeder).GetField("animator", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, animator);
            typeof(UnjamFishFeeder).GetField("difficulty", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, 1f);
            bool? done = null;
            panel.OnComplete += ok => done = ok;
            go.SetActive(true);

            // Difficulty 1 asks for three up-shakes in a row.
            panel.ShakeShakeShake(true);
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
