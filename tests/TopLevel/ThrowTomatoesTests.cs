/*
 * Plays the throw-tomatoes task panel with the crosshair held on the button. PanelKit creates and
 * disposes the objects, and the panel's private fields point at its crosshair, target, tomato and
 * sound. At a font multiplier of 1.5 the tomato must still be hidden at 2 s and thrown by 2.4 s,
 * landing near the target. After the button is released and held again at a multiplier of 1, the
 * tomato must appear between 1.4 and 1.6 s. A throw on its own must not complete the task.
 */
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class ThrowTomatoesTests
    {
        [Fact]
        public void AfterTheOpeningPauseTheCrosshairHeldOnTheButtonForOneAndAHalfSecondsThrowsATomatoAtAnyTextSize()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            var panel = kit.Panel<ThrowTomatoes>(out var go);
            var target = kit.Rect("duck target", go.transform).gameObject;
            target.SetActive(false);
            var tomato = kit.Add<Rigidbody2D>("tomato", go.transform);
            tomato.gameObject.SetActive(false);
            Set(panel, "crosshair", kit.Rect("crosshair", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            Set(panel, "target", target.transform);
            Set(panel, "tomato", tomato);
            Set(panel, "soundSource", kit.Add<AudioSource>("sound", go.transform));
            // A fixed pitch of 1 and a single clip leave the throw sound only one possible
            // outcome.
            Set(panel, "randomSfxPitch", new MinMaxRange(1f, 1f));
            Set(panel, "sfxList", new[] { new AudioClip() });
            kit.TaskFor(go).ToggleInteract();
            var task = go.GetComponent<Task>();
            try
            {
                // The multiplier is kept under the FontSizeMultiplier preference, which finally
                // deletes.
                FontManager.Instance.FontSizeMultiplier = 1.5f;
                panel.SetOnButton(true);
                Frames.Wait(2f);
                Assert.False(tomato.gameObject.activeSelf);
                Frames.Wait(0.4f);
                Assert.True(tomato.gameObject.activeSelf);
                Assert.True(target.activeSelf);
                Assert.Equal(5.24f, tomato.transform.position.x, 3);
                Assert.InRange(tomato.transform.position.y, -2.5f, -2.09f);
                Assert.False(task.IsComplete);

                // At normal text size the hold throws too: the game is played, not skipped.
                FontManager.Instance.FontSizeMultiplier = 1f;
                tomato.gameObject.SetActive(false);
                // Releasing the button and running two frames resets the hold, so the second
                // timing starts from zero.
                panel.SetOnButton(false);
                EngineLoop.Run(2);
                panel.SetOnButton(true);
                Frames.Wait(1.4f);
                Assert.False(tomato.gameObject.activeSelf);
                Frames.Wait(0.2f);
                Assert.True(tomato.gameObject.activeSelf);
                Assert.False(task.IsComplete);
                kit.NoErrors();
            }
            finally { PlayerPrefs.DeleteKey("FontSizeMultiplier"); }
        }
    }
}
