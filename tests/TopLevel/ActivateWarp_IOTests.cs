/*
 * Times the ActivateWarp_IO launch sequence after ClickButton: the button sprite, then the charge
 * and launch sounds, then the dotted text, then the Task completing. Each Wait adds to the time
 * since the click, so the checks land at 1.1, 2.1, 5.1, 8.1, 13.6 and 14.6 seconds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ActivateWarp_IOTests
    {
        [Fact]
        public void TheLaunchButtonPressesInThenTheWarpSoundsAndTheTextCountsItsDots()
        {
            GameObject go = Frames.Inactive("warp");
            go.AddComponent<RectTransform>();
            var source = go.AddComponent<AudioSource>();
            // The Task sits on the panel's own object; the test later reads its IsComplete.
            go.AddComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
            var panel = Parts.Fill(go.AddComponent<ActivateWarp_IO>());
            var button = (GameObject)Get(panel, "button");
            var image = button.AddComponent<Image>();
            button.AddComponent<NavigationControl>();
            Sprite up = Parts.Picture(), down = Parts.Picture();
            Set(panel, "buttonImages", new[] { up, down });
            AudioClip charge = new AudioClip { samples = 44100 }, launch = new AudioClip { samples = 44100 };
            // Index 0 plays while charging and index 1 at launch, as the clip checks below show.
            Set(panel, "sfx", new[] { charge, launch });
            var text = (TextMeshProUGUI)Get(panel, "text");
            go.SetActive(true);
            try
            {
                panel.ClickButton();
                Frames.Wait(1.1f);
                Assert.Same(down, image.sprite);
                Assert.Same(charge, source.clip);
                Frames.Wait(1f);
                Assert.Same(launch, source.clip);
                Assert.True(source.isPlaying);
                Frames.Wait(3f);
                Assert.Equal("WARPING", text.text);
                Frames.Wait(3f);
                Assert.Equal("WARPING...", text.text);
                var task = go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>();
                // Completion falls between 13.6 and 14.6 seconds after the click.
                Frames.Wait(5.5f);
                Assert.False(task.IsComplete);
                Frames.Wait(1f);
                Assert.True(task.IsComplete);
            }
            finally
            {
                Object.DestroyImmediate(go);
            }
        }
    }
}
