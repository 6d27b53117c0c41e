/*
 * Checks that the HUD mic button mirrors the mic manager's mute and deafen flags and the game
 * manager's voice reactivation timer. The managers share one object, and the button is built
 * inactive, filled and then enabled. Each state change is followed by one frame so the button's
 * per-frame refresh can read it.
 */
using Managers.GameManagers;
using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class MicButtonManagerTests
    {
        [Fact]
        public void TheHudMicButtonShowsTheMicsMuteDeafenAndConnectionState()
        {
            var scene = new GameObject("managers");
            var mic = scene.AddComponent<MicInputManager>();
            scene.AddComponent<GameManager>();
            scene.AddComponent<PhotonManager>();
            scene.AddComponent<ColorPaletteManager>();
            // Inactive so the button starts only after its references and the components on them
            // exist.
            var button = Frames.Inactive("mic button").AddComponent<MicButtonManager>();
            try
            {
                Parts.Fill(button);
                // The fill image sits under the trigger's object; its fill amount is expected to
                // equal the reactivation timer.
                var fill = Parts.Child((EventTrigger)Get(button, "micTrigger"), "ptt fill").AddComponent<Image>();
                var warning = (GameObject)Get(button, "warningObj");
                warning.AddComponent<Image>();
                foreach (var bind in new[] { "controllerBindUIMute", "controllerBindUIDeafen" })
                    Set(button, bind, Frames.Inactive(bind).AddComponent<ControllerBindShower>());
                var muted = (GameObject)Get(button, "mutedImage");
                var deafened = (GameObject)Get(button, "deafenedImage");
                button.gameObject.SetActive(true);

                // Muting alone shows only the muted image, keeps the warning hidden and leaves the
                // mic icon white.
                mic.Muted = true;
                EngineLoop.RunFrame();
                Assert.True(muted.activeSelf);
                Assert.False(deafened.activeSelf);
                Assert.False(warning.activeSelf);
                Assert.Equal(Color.white, ((Image)Get(button, "micImage")).color);

                mic.Deafened = true;
                EngineLoop.RunFrame();
                // Deafening shows both the deafened image and the deafened object.
                Assert.True(deafened.activeSelf && ((GameObject)Get(button, "deafenedObject")).activeSelf);

                mic.Muted = mic.Deafened = false;
                // With both flags cleared, a timer of 0.5 is expected to appear as a half-filled
                // push-to-talk fill.
                GameManager.Instance.VoiceReactivationTimer = 0.5f;
                EngineLoop.RunFrame();
                Assert.False(muted.activeSelf || deafened.activeSelf);
                // The warning follows GameManager.ConnectionProblem, whatever its value, and its
                // image is expected to be red.
                Assert.Equal(GameManager.ConnectionProblem, warning.activeSelf);
                Assert.Equal(Color.red, warning.GetComponent<Image>().color);
                Assert.Equal(0.5f, fill.fillAmount);
                Assert.True(((EventTrigger)Get(button, "micTrigger")).gameObject.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(button.gameObject);
                Object.DestroyImmediate(scene);
            }
        }
    }
}
