/*
 * Runs CameraComputer_IO's restart sequence by frame count and checks each screen in turn: the
 * starting sound and loading animation, then the loading bars, then the blue screen. A second
 * restart resets the timing, and deactivation hides every screen.
 */
using Prefabs.UI.Task_Panels;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class CameraComputerTests
    {
        [Fact]
        public void RestartBootsThroughLoadingAnimationAndBarsToTheBlueScreenAndPressingAgainStartsOver()
        {
            AudioManager.Get(); // the scene's audio manager, which plays the starting sound
            var go = new GameObject("camera computer");
            // Kept inactive until every field is set, because Unity runs a component's Awake and
            // OnEnable only once its object is active.
            go.SetActive(false);
            var panel = go.AddComponent<CameraComputer_IO>();
            // Each screen starts disabled and is wired to the panel field of the same name, so
            // every later enabled check shows the panel's own choice.
            Image Screen(string field) { var image = new GameObject(field).AddComponent<Image>(); image.enabled = false; Set(panel, field, image.gameObject); return image; }
            Image loading = Screen("loadingAnimation"), bars = Screen("loadingBars"), blue = Screen("blueDeathScreen"), feed = Screen("securityCamera");
            var animator = loading.gameObject.AddComponent<Animator>();
            var goose = Sprite.Create(null, new Rect(0, 0, 1, 1), Vector2.zero);
            Set(panel, "gooseScreen", goose);
            Set(panel, "pcStartingSFX", new AudioClip { name = "pc" });
            go.SetActive(true);
            Assert.Same(goose, feed.sprite);

            panel.OnClickRestart();
            Assert.True(AudioManager.GetAudioSource("PC_Starting").isPlaying);
            EngineLoop.Run(70);
            Assert.True(loading.enabled);
            Assert.True(animator.GetBool("Load"));

            // Pressed again after 1.2 s: the sequence starts over, so 3 s on the bars are not shown yet.
            panel.OnClickRestart();
            // Had the first press kept counting, 70 + 180 = 250 frames would have passed, which is
            // the same count after which the bars show below.
            EngineLoop.Run(180);
            Assert.True(loading.enabled);
            Assert.False(bars.enabled);
            EngineLoop.Run(70);
            Assert.False(loading.enabled);
            Assert.True(bars.enabled);
            Assert.False(blue.enabled);

            EngineLoop.Run(250);
            Assert.True(blue.enabled);

            go.SetActive(false);
            Assert.False(blue.enabled || bars.enabled || loading.enabled);
        }
    }
}
