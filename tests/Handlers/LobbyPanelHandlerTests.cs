using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class LobbyPanelHandlerTests
    {
        [Fact]
        public void HoldingStartFillsTheForceStartBarInThreeStagesAndLettingGoResetsIt()
        {
            var panel = UIParts.Prefab<LobbyPanelHandler>("lobby panel");
            panel.gameObject.SetActive(true);
            var slider = (Slider)Get(panel, "holdToForceStartSlider");
            var text = (TextMeshProUGUI)Get(panel, "startButtonText");

            panel.SetHoldToStartGameActive(true);
            Assert.True(((RectTransform)Get(panel, "startButtonBlocker")).gameObject.activeSelf);
            Assert.Equal("gui.lobby.start", text.text);

            panel.StartHoldingStartGame();
            Frames.Wait(1.5f);
            Assert.True(slider.gameObject.activeSelf);
            Assert.Equal("gui.lobby.holdToStart.1", text.text);
            Assert.InRange(slider.value, 0.45f, 0.6f);
            Frames.Wait(3f);
            Assert.Equal("gui.lobby.holdToStart.4", text.text);
            Assert.Equal(26f, text.fontSize);
            Assert.InRange(slider.value, 0.45f, 0.6f);
            Frames.Wait(6f);
            Assert.Equal("gui.lobby.holdToStart.forceStart", text.text);
            Assert.Equal(1f, slider.value, 2);

            panel.StopHoldingStartGame();
            Assert.False(slider.gameObject.activeSelf);
            Assert.Equal("gui.lobby.start", text.text);
            Assert.Equal(24f, text.fontSize);
        }
    }
}
