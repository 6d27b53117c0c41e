using Coffee.UIExtensions;
using Prefabs.UI.Task_Panels.Arcade;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class PunchAndDuckTests
    {
        static PunchAndDuck_IO Make(int target, float hurtDelay, out Animator red, out Animator blue, out Image blueHead, out UIParticle blueEffect)
        {
            var go = new GameObject("punch and duck");
            go.SetActive(false);
            var panel = go.AddComponent<PunchAndDuck_IO>();
            red = new GameObject("red").AddComponent<Animator>();
            blue = new GameObject("blue").AddComponent<Animator>();
            Set(panel, "redDuckAnimator", red);
            Set(panel, "blueDuckAnimator", blue);
            foreach (string duck in new[] { "redDuck", "blueDuck" })
            {
                var pivot = new GameObject(duck + " head", typeof(RectTransform)).AddComponent<Image>();
                pivot.transform.SetParent(go.transform);
                Set(panel, duck + "KnockHeadOffPivot", pivot);
                Set(panel, duck + "KnockHeadOffEndPoint", new GameObject(duck + " end").transform);
                Set(panel, duck + "KnockHeadOffEffect", new GameObject(duck + " effect").AddComponent<UIParticle>());
                Set(panel, duck + "Audio", go.AddComponent<AudioSource>());
                foreach (string fx in new[] { "Punch", "Steam", "Impact" }) Set(panel, duck + fx, new UIParticle[0]);
            }
            Set(panel, "photographs", new ParticleSystem[0]);
            Set(panel, "knockHeadOffAnimationCurve", AnimationCurve.Linear(0, 0, 1, 1));
            Set(panel, "knockHeadOffDelay", 0.1f);
            Set(panel, "knockHeadOffDuration", 0.1f);
            Set(panel, "targetHitCount", new MinMaxRangeInt(target, target));
            Set(panel, "minDelayBetweenPunches", 0.1f);
            Set(panel, "delayBetweenHurt", hurtDelay);
            go.SetActive(true);
            blueHead = (Image)Get(panel, "blueDuckKnockHeadOffPivot");
            blueEffect = (UIParticle)Get(panel, "blueDuckKnockHeadOffEffect");
            return panel;
        }

        [Fact]
        public void PunchesSpacedByTheDelayReachTheTargetAndKnockTheBlueDucksHeadOff()
        {
            var panel = Make(3, 100f, out var red, out var blue, out var blueHead, out var blueEffect);

            EngineLoop.Run(10);
            panel.Punch();
            panel.Punch(); // too soon after the first: ignored
            EngineLoop.Run(10);
            panel.Punch();
            EngineLoop.Run(1);
            Assert.False(blue.GetBool("IsDead"));

            EngineLoop.Run(10);
            panel.Punch();
            EngineLoop.Run(1);
            Assert.True(blue.GetBool("IsDead"));
            Assert.False(red.GetBool("IsDead"));

            EngineLoop.Run(20);
            Assert.False(blueHead.enabled);
            Assert.True(blueEffect.gameObject.activeSelf);
            Assert.True(blueEffect.isPlaying);
        }

        [Fact]
        public void AnIdlePlayerIsPunchedByTheBlueDuckUntilTheRedDuckFalls()
        {
            var panel = Make(2, 0.1f, out var red, out var blue, out var blueHead, out _);
            var redEffect = (UIParticle)Get(panel, "redDuckKnockHeadOffEffect");

            // One enemy punch every 0.3 s (0.1 s delay plus 0.2 s latency): the second ends the round.
            EngineLoop.Run(25);
            Assert.False(red.GetBool("IsDead"));
            EngineLoop.Run(15);
            Assert.True(red.GetBool("IsDead"));
            Assert.False(blue.GetBool("IsDead"));

            EngineLoop.Run(20);
            Assert.True(redEffect.gameObject.activeSelf);
            Assert.True(blueHead.enabled);
        }
    }
}
