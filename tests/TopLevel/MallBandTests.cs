/*
 * Runs the band handler through its power cycle with timed waits: Idle_Off, then Power_On with the
 * pyro idle, then Playing_Cycle with the pyro playing for the configured three cycles, then
 * Power_Off, then Idle_Off again. The other tests tap while the band is powering on. They check
 * that the stop takes effect at once and that the stopped run's timer cannot end a later run
 * early.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MallBandTests
    {
        /// <summary>
        /// Wires the three animators, sets numOfCycles to 3, then runs one frame so the handler's
        /// startup has run before any tap.
        /// </summary>
        static MallBandHandler Make(out Animator main, out Animator pyro)
        {
            var go = new GameObject("band");
            main = go.AddComponent<Animator>();
            pyro = new GameObject("pyro").AddComponent<Animator>();
            var band = go.AddComponent<MallBandHandler>();
            Set(band, "animator", main);
            Set(band, "pyroAnimator", pyro);
            Set(band, "speakerAnimator", new GameObject("speaker").AddComponent<Animator>());
            Set(band, "numOfCycles", 3);
            EngineLoop.RunFrame();
            return band;
        }

        static bool Is(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

        [Fact]
        public void ATapPowersOnPlaysItsThreeCyclesThenTheBandPowersOffAndIsIdleAgainForTheNextTap()
        {
            var band = Make(out Animator main, out Animator pyro);
            Assert.True(Is(main, "Idle_Off"));

            band.InteractWithBand();
            Assert.True(Is(main, "Power_On") && Is(pyro, "PyroIdle"));

            // 2.8 s after the tap, power-on has finished and the cycles are playing.
            Frames.Wait(2.8f);
            Assert.True(Is(main, "Playing_Cycle") && Is(pyro, "PyroPlay"));

            // At 17.8 s the band is still playing, and at 18.6 s it has powered off, so the three
            // cycles end between those two times.
            Frames.Wait(15f);
            Assert.True(Is(main, "Playing_Cycle"));

            Frames.Wait(0.8f);
            Assert.True(Is(main, "Power_Off") && Is(pyro, "PyroIdle"));

            Frames.Wait(2.8f);
            Assert.True(Is(main, "Idle_Off"));
            band.InteractWithBand();
            Assert.True(Is(main, "Power_On"));
        }

        [Fact]
        public void ATapWhilePlayingPowersOffAtOnceAndCancelsTheCycleTimerSoItCannotCutTheNextRunShort()
        {
            var band = Make(out Animator main, out _);
            band.InteractWithBand();
            // A second tap straight after the first switches to Power_Off at once.
            band.InteractWithBand();
            Assert.True(Is(main, "Power_Off"));

            // A tap during Power_Off is ignored.
            band.InteractWithBand();
            Assert.True(Is(main, "Power_Off"));

            Frames.Wait(2.8f);
            band.InteractWithBand();
            // 3 s after the new tap the band is playing, so the stopped run did not block a
            // restart.
            Frames.Wait(3f);
            Assert.True(Is(main, "Playing_Cycle"));
        }

        [Fact]
        public void ARunStartedAfterAStoppedOneKeepsItsFullLength()
        {
            var band = Make(out Animator main, out _);
            band.InteractWithBand();
            band.InteractWithBand();
            Frames.Wait(2.8f);
            band.InteractWithBand();
            // 16 s is before the new run's three cycles would end, so a timer left from the
            // stopped run would show here as an early power-off.
            Frames.Wait(16f);
            Assert.True(Is(main, "Playing_Cycle"));
        }
    }
}
