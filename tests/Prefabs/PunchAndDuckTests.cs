/*
 * Tests the punch-and-duck panel in three ways: the player's punches on the blue duck, the blue
 * duck's own punches on the red duck when the player waits, and which photograph set plays as the
 * leading duck progresses. Make wires every private field the panel reads, setting both ducks'
 * fields by name pattern. It fixes the hit target and sets the delay between the blue duck's own
 * punches. It returns the blue duck's head image and knock-off effect for later checks.
 */
using System.Linq;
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
            // The object stays inactive while its fields are set, so the panel starts only once
            // they are all present.
            go.SetActive(false);
            var panel = go.AddComponent<PunchAndDuck_IO>();
            go.AddComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            red = new GameObject("red").AddComponent<Animator>();
            blue = new GameObject("blue").AddComponent<Animator>();
            Set(panel, "redDuckAnimator", red);
            Set(panel, "blueDuckAnimator", blue);
            // Each duck's fields share its prefix, so one loop sets the redDuck and blueDuck
            // fields alike; the punch, steam and impact effect lists are left empty.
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
            // Equal minimum and maximum fix the number of hits needed at exactly the target.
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
            // A 100 s delay keeps the blue duck from punching back during this test.
            var panel = Make(3, 100f, out var red, out var blue, out var blueHead, out var blueEffect);

            EngineLoop.Run(10);
            panel.Punch();
            panel.Punch(); // too soon after the first: ignored
            EngineLoop.Run(10);
            // This is the second counted punch; the blue duck is still alive one frame later.
            panel.Punch();
            EngineLoop.Run(1);
            Assert.False(blue.GetBool("IsDead"));

            EngineLoop.Run(10);
            // The third counted punch reaches the target of 3, and two frames on the blue duck is
            // dead.
            panel.Punch();
            EngineLoop.Run(2);
            Assert.True(blue.GetBool("IsDead"));
            Assert.False(red.GetBool("IsDead"));

            // Twenty frames give the knock-off time to finish: the head is hidden, its effect
            // plays and the task is complete.
            EngineLoop.Run(20);
            Assert.False(blueHead.enabled);
            Assert.True(blueEffect.gameObject.activeSelf);
            Assert.True(blueEffect.isPlaying);
            Assert.True(panel.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
        }

        [Fact]
        public void AnIdlePlayerIsPunchedByTheBlueDuckUntilTheRedDuckFalls()
        {
            var panel = Make(2, 0.1f, out var red, out var blue, out var blueHead, out _);
            var redEffect = (UIParticle)Get(panel, "redDuckKnockHeadOffEffect");

            // The blue duck punches on its own every 0.3 s (0.1 s delay plus 0.2 s latency); the second punch ends the round.
            for (int punch = 1; punch <= 2; punch++)
            {
                // The trigger is cleared before each wait, so only the next punch sets it again.
                red.ResetTrigger("Damaged");
                int frames = 0;
                // Waits up to 120 frames for the red duck to be damaged; the second punch arrives
                // within 18 to 25 frames of the first.
                while (frames < 120 && !red.GetBool("Damaged")) { EngineLoop.RunFrame(); frames++; }
                Assert.True(red.GetBool("Damaged"));
                if (punch == 2) Assert.InRange(frames, 18, 25);
                Assert.Equal(punch == 2, red.GetBool("IsDead"));
            }
            Assert.False(blue.GetBool("IsDead"));

            // The red duck's head effect plays, the blue duck keeps its head and the task stays
            // incomplete.
            EngineLoop.Run(20);
            Assert.True(redEffect.gameObject.activeSelf);
            Assert.True(blueHead.enabled);
            Assert.False(panel.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
        }

        [Fact]
        public void TheLeadingDucksProgressPicksThePhotographSetAndABandWithoutASetKeepsThePreviousOne()
        {
            var panel = Make(4, 100f, out _, out _, out _, out _);
            var photos = new[] { 0, 1, 2 }.Select(i => new GameObject("photos" + i).AddComponent<ParticleSystem>()).ToArray();
            Set(panel, "photographs", photos);

            // 1 of 4 hits is 25 %, still the first band; 50 % and 75 % start sets 1 and 2; 100 % has no set 3.
            foreach (int? playing in new int?[] { null, 1, 2, 2 })
            {
                // Ten frames pass between punches, so each one counts.
                EngineLoop.Run(10);
                panel.Punch();
                // Finds the one photograph set that is playing, or null when none is, and compares
                // it with the expected band.
                Assert.Equal(playing, photos.Select((p, i) => (p, i)).Where(x => x.p.isPlaying).Select(x => (int?)x.i).SingleOrDefault());
            }
        }
    }
}
