/*
 * Tests for the chalkboard-wiping panel. A shared builder wires a WipeChalkboard with a drawing,
 * three sprites, a poof prefab and sounds. Each test then drives the panel with queued mouse input
 * and stepped engine frames. Both tests click at the same point over the drawing and check the
 * shown sprite, the drawing's size, task completion and the poof sound. A finally block releases
 * the button and runs a frame so input state does not carry into later tests.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class WipeChalkboardTests
    {
        /// <summary>
        /// Builds the panel and hands its parts back through out parameters; Set writes the panel's
        /// fields by the names given.
        /// </summary>
        private static WipeChalkboard Chalkboard(PanelKit kit, out GameObject go, out Image drawing, out Sprite[] sprites, out AudioSource poofSource, out SfxGroup sfx)
        {
            var panel = kit.Panel<WipeChalkboard>(out go);
            drawing = kit.Image("drawing", go.transform);
            drawing.rectTransform.sizeDelta = new Vector2(400, 400);
            drawing.transform.position = new Vector3(300, 300);
            // The three sprites are 40 wide and 10, 20 and 30 tall, so each wipe changes the
            // aspect ratio the drawing is resized to.
            sprites = Enumerable.Range(0, 3).Select(i => Sprite.Create(new Texture2D(40, 10 * (i + 1)), new Rect(0, 0, 40, 10 * (i + 1)), Vector2.zero)).ToArray();
            drawing.sprite = sprites[0];
            var poof = kit.Keep(Frames.Inactive("poof"));
            poofSource = kit.Add<AudioSource>("poof sound", go.transform);
            sfx = kit.Add<SfxGroup>("sfx", go.transform);
            Set(panel, "drawing", drawing);
            Set(panel, "drawingSprites", sprites);
            Set(panel, "heldItemImage", kit.Image("cloth", go.transform));
            Set(panel, "poofPrefab", poof);
            Set(panel, "poofSource", poofSource);
            Set(panel, "sfx", sfx);
            // Starting with the cloth lets the first test wipe without picking anything up.
            Set(panel, "startedWithClothItem", true);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            return panel;
        }

        [Fact]
        public void ClicksWithTheClothOverTheDrawingWipeItASpriteAtATimeAtMostTwiceASecondAndPastTheLastCompleteTheTask()
        {
            using var kit = new PanelKit();
            var panel = Chalkboard(kit, out var go, out var drawing, out var sprites, out _, out _);
            kit.TaskFor(go).ToggleInteract();
            var task = go.GetComponent<Task>();
            // Press and release each get their own frame so the panel sees a full click.
            void Click() { InputQueue.Press("<Mouse>/leftButton"); EngineLoop.Run(1); InputQueue.Release("<Mouse>/leftButton"); EngineLoop.Run(1); }
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(320, 310));
                Click();
                Assert.Same(sprites[1], drawing.sprite);
                // The width stays 400 and the height follows the new sprite's ratio: 400 × 20 / 40
                // = 200.
                Assert.Equal(new Vector2(400, 200), drawing.rectTransform.sizeDelta);
                // Instantiated copies are named "poof(Clone)", so this checks that the wipe
                // spawned exactly one poof.
                Assert.Single(go.GetComponentsInChildren<Transform>(true), t => t.name.StartsWith("poof("));
                Click();
                // A click right after a wipe is ignored, which limits wipes to one per half
                // second.
                Assert.Same(sprites[1], drawing.sprite);

                Frames.Wait(0.5f);
                Click();
                Assert.Same(sprites[2], drawing.sprite);
                Assert.False(task.IsComplete);
                Frames.Wait(0.5f);
                Click();
                // With the last sprite already shown, the next allowed click completes the task.
                Assert.True(task.IsComplete);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }

        [Fact]
        public void AfterTheClothIsTakenUpAndLetGoClicksOverTheDrawingWipeItAgainWithTheWipeSoundAtItsVolume()
        {
            using var kit = new PanelKit();
            var panel = Chalkboard(kit, out var go, out var drawing, out var sprites, out var poofSource, out var sfx);
            // A five-second clip at 44100 samples per second, so the sound can still be playing
            // when it is checked.
            sfx.clips = new[] { new AudioClip { samples = 44100 * 5 } };
            poofSource.volume = 0.8f;
            // The grab path gets a Canvas, which the first test never sets because it never grabs.
            Set(panel, "canvas", go.AddComponent<Canvas>());
            kit.TaskFor(go).ToggleInteract();
            void Click() { InputQueue.Press("<Mouse>/leftButton"); EngineLoop.Run(1); InputQueue.Release("<Mouse>/leftButton"); EngineLoop.Run(1); }
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(320, 310));
                panel.GrabItem();
                EngineLoop.Run(2);
                panel.ReleaseItem();
                // The first click after the pick-up is not a wipe; the next one is.
                Click();
                Click();
                Assert.Same(sprites[1], drawing.sprite);

                // Once the wipes stop the sound fades out; the next wipe plays it at its volume again.
                Frames.Wait(1f);
                Click();
                Assert.Same(sprites[2], drawing.sprite);
                Assert.True(poofSource.isPlaying);
                Assert.Equal(0.8f, poofSource.volume);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
