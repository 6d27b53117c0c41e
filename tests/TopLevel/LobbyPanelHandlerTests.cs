/*
 * Tests LobbyPanelHandler's hold-to-force-start flow on its prefab. Enabling hold-to-start shows
 * the start button blocker, hides the ready button and labels the start button. While the button
 * is held, the force-start bar is about half full after 1.5 seconds with font size 24. By 4.5
 * seconds the font is 26 and the fourth hold text is shown. By 10.5 seconds the font is 30 and
 * force start has triggered. Letting go hides the bar, zeroes the timer and restores the start
 * text, and ForceStartGame then hides the blocker.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LobbyPanelHandlerTests
    {
        [Fact]
        public void HoldingTheLobbysStartButtonFillsTheForceStartBarStepByStepAndLettingGoResetsIt()
        {
            var panel = UIParts.Prefab<LobbyPanelHandler>("lobby panel");
            var slider = (Slider)Get(panel, "holdToForceStartSlider");
            var text = (TextMeshProUGUI)Get(panel, "startButtonText");
            var blocker = ((RectTransform)Get(panel, "startButtonBlocker")).gameObject;
            panel.gameObject.SetActive(true);
            try
            {
                panel.SetHoldToStartGameActive(true);
                Assert.True(blocker.activeSelf);
                Assert.False(((RectTransform)Get(panel, "readyButtonRect")).gameObject.activeSelf);
                Assert.Equal(Localizer.GetText("gui.lobby.start"), text.text);

                panel.StartHoldingStartGame();
                Frames.Wait(1.5f);
                Assert.Equal(24, text.fontSize);
                Assert.InRange(slider.value, 0.4f, 0.6f);
                // The waits add up, so each check is made later in the same hold, and the font
                // size grows as the hold passes each stage.
                Frames.Wait(3f);
                Assert.Equal(26, text.fontSize);
                Assert.Equal(Localizer.GetText("gui.lobby.holdToStart.4"), text.text);
                Frames.Wait(6f);
                Assert.Equal(30, text.fontSize);
                Assert.True((bool)Get(panel, "triggeredForceStart"));

                panel.StopHoldingStartGame();
                Assert.False(slider.gameObject.activeSelf);
                Assert.Equal(0f, (float)Get(panel, "forceStartTimer"));
                Assert.Equal(Localizer.GetText("gui.lobby.start"), text.text);
                panel.ForceStartGame();
                Assert.False(blocker.activeSelf);
            }
            finally { Object.DestroyImmediate(panel.gameObject); }
        }
    }
}
