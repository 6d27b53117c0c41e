/*
 * Drives the ToggleLightsAndShadows debug keys and checks what each one flips: the listed lights
 * object, the shadows manager, every light blocker, and an object named NPC_UI_Panel.
 */
using Common.Shadows;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ToggleLightsAndShadowsTests
    {
        /// <summary>
        /// Each key is held for one frame and released on the next, so every key gets a full press.
        /// </summary>
        static void Tap(params string[] keys)
        {
            foreach (var key in keys) InputQueue.Press("<Keyboard>/" + key);
            EngineLoop.RunFrame();
            foreach (var key in keys) InputQueue.Release("<Keyboard>/" + key);
            EngineLoop.RunFrame();
        }

        [Fact]
        public void DebugKeysFlipTheListedInteractionsTheShadowsEveryLightBlockerAndTheNpcPanel()
        {
            var interactions = new GameObject("Interactions");
            var npcPanel = new GameObject("NPC_UI_Panel");
            npcPanel.SetActive(false);
            var shown = new GameObject("blocker").AddComponent<LightBlocker>();
            var hiddenHolder = new GameObject("hidden blocker");
            var hidden = hiddenHolder.AddComponent<LightBlocker>();
            hiddenHolder.SetActive(false);
            // Added inactive so its list is set before the component first runs.
            var toggles = Frames.Inactive("toggles").AddComponent<ToggleLightsAndShadows>();
            Set(toggles, "lightsToBeToggled", new[] { interactions });
            toggles.gameObject.SetActive(true);
            // The shadow state is read first, since f5 only has to change it.
            bool shadows = Wm3dShadowsManager.Instance.enabled;
            EngineLoop.RunFrame();

            Tap("leftShift", "k");
            Assert.False(interactions.activeSelf);
            // Plain k, without shift, leaves the interactions off.
            Tap("k");
            Assert.False(interactions.activeSelf);
            Tap("f5");
            Assert.NotEqual(shadows, Wm3dShadowsManager.Instance.enabled);
            Tap("f6");
            Assert.False(shown.enabled);
            Assert.False(hidden.enabled);
            Tap("h");
            Assert.True(npcPanel.activeSelf);
        }
    }
}
