using Managers.GameManagers;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class MicButtonManagerTests
    {
        [Fact]
        public void TheLobbysMicButtonShowsDeafenedMutedOrTheOfflineWarningAndFillsWithTheVoicesReactivation()
        {
            var mic = new GameObject("mic input").AddComponent<MicInputManager>();
            var game = new GameObject("game").AddComponent<GameManager>();
            new GameObject("photon").AddComponent<PhotonManager>().voiceReactivationTimeByPtt = 2f;
            new GameObject("palette").AddComponent<ColorPaletteManager>();
            var button = UIParts.Prefab<MicButtonManager>("mic button");
            var fill = Parts.Child((EventTrigger)Get(button, "micTrigger"), "ptt fill").AddComponent<Image>();
            var warning = (GameObject)Get(button, "warningObj");
            warning.AddComponent<Image>();
            GameObject muted = (GameObject)Get(button, "mutedImage"), deafened = (GameObject)Get(button, "deafenedImage");
            button.gameObject.SetActive(true);
            try
            {
                mic.Deafened = true;
                Frames.Wait(0.05f);
                Assert.True(deafened.activeSelf);
                Assert.True(muted.activeSelf);
                Assert.False(warning.activeSelf);

                mic.Deafened = false;
                mic.Muted = true;
                Frames.Wait(0.05f);
                Assert.False(deafened.activeSelf);
                Assert.True(muted.activeSelf);

                mic.Muted = false;
                game.VoiceReactivationTimer = 1f;
                Frames.Wait(0.05f);
                Assert.False(muted.activeSelf);
                Assert.True(warning.activeSelf);
                Assert.Equal(Color.red, warning.GetComponent<Image>().color);
                Assert.Equal(0.5f, fill.fillAmount);
            }
            finally
            {
                ColorPaletteManager.instance = null;
            }
        }
    }
}
