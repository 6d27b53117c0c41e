/*
 * Drives CarnivalComputer_IO through one restart on a PanelKit panel whose fields Parts.Fill
 * supplies, checking which screens show at timed points. Opening, restarting, closing and
 * reopening run in that order, each step relying on the state the previous one left.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class CarnivalComputer_IOTests
    {
        [Fact]
        public void RestartBootsOnceAndEndsOnTheBlankScreenAndReopeningStartsFromTheLoadingScreen()
        {
            using var kit = new PanelKit();
            var panel = Parts.Fill(kit.Panel<CarnivalComputer_IO>(out var go));
            Set(panel, "resetButtonSFX", new AudioClip());
            Set(panel, "pcStartingSFX", new AudioClip());
            var loading = (GameObject)Get(panel, "loadingScreen");
            var blank = (GameObject)Get(panel, "blankScreen");
            var reset = (Button)Get(panel, "resetButton");
            var round = kit.TaskFor(go);
            // Blank is shown first so that opening the task visibly swaps it for the loading
            // screen.
            blank.SetActive(true);
            loading.SetActive(false);
            round.ToggleInteract();
            Assert.True(loading.activeSelf);
            Assert.False(blank.activeSelf);

            // Restart disables the reset button within 0.1 s, shows loading by about 6 s and ends
            // on the glitching blank screen by about 12 s, with the button still disabled.
            panel.OnClickRestart();
            Frames.Wait(0.1f);
            Assert.False(reset.enabled);
            Frames.Wait(6f);
            Assert.True(loading.activeSelf);
            Frames.Wait(6f);
            Assert.True(blank.activeSelf);
            Assert.True(((GameObject)Get(panel, "blankScreenGlitch")).activeSelf);
            Assert.False(((GameObject)Get(panel, "blankScreenNoise")).activeSelf);
            Assert.False(loading.activeSelf);
            Assert.False(reset.enabled);

            // Deactivating the panel re-enables the reset button, and reactivating it starts again
            // from the loading screen.
            go.SetActive(false);
            Assert.True(reset.enabled);
            go.SetActive(true);
            Assert.True(loading.activeSelf);
            Assert.False(blank.activeSelf);
            kit.NoErrors();
        }
    }
}
