/*
 * Tests wiping in PolishArmour_IO. While the mouse button is held, the cloth follows the pointer.
 * A Wipe on a stain after a brisk enough move lowers that stain's image alpha by 0.25. Stroke
 * moves the pointer, waits a quarter second and then wipes, so the distance sets the speed. A
 * 50-unit move counts and a 1-unit move does not. Four counted wipes hide a stain, and clearing
 * every stain fires onComplete with true.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PolishArmour_IOTests
    {
        [Fact]
        public void BriskWipesOfTheClothFadeEachStainAQuarterAndClearingEveryStainPolishesTheArmour()
        {
            var root = new GameObject("armour");
            GameObject Child(string name) { var go = new GameObject(name); go.transform.SetParent(root.transform); return go; }
            var go = Frames.Inactive("polish armour");
            go.transform.SetParent(root.transform);
            go.AddComponent<AudioSource>();
            var handle = new GameObject("cloth handle");
            handle.transform.SetParent(go.transform);
            handle.AddComponent<RectTransform>();
            handle.AddComponent<DraggableTaskPanel.DraggableItem>();
            var panel = go.AddComponent<PolishArmour_IO>();
            Set(panel, "mainFrame", Child("frame").AddComponent<RectTransform>());
            GameObject[] stains = { Child("stain a"), Child("stain b") };
            foreach (var stain in stains) stain.AddComponent<Image>();
            Set(panel, "stains", stains);
            var cloth = Child("cloth");
            Set(panel, "cloth", cloth);
            Set(panel, "audioClipWipes", new[] { new AudioClip(), new AudioClip(), new AudioClip(), new AudioClip() });
            Set(panel, "completedPanel", Child("completed"));
            bool? completed = null;
            panel.onComplete += won => completed = won;
            // x accumulates, so each stroke moves relative to the last one. Stain b uses negative
            // steps to show that direction does not matter.
            float x = 0f;
            void Stroke(GameObject stain, float step)
            {
                x += step;
                InputQueue.Move("<Mouse>/position", new Vector2(x, 100f));
                Frames.Wait(0.25f);
                panel.Wipe(stain);
            }
            try
            {
                go.SetActive(true);
                // PickUpCloth plus a held left button starts the wiping; both are needed before
                // strokes count.
                panel.PickUpCloth(handle);
                InputQueue.Press("<Mouse>/leftButton");
                Stroke(stains[0], 50f);
                Assert.Equal(new Vector3(x, 100f, 0f), cloth.transform.position);
                // One counted wipe: 1 - 0.25 = 0.75, compared to three decimal places.
                Assert.Equal(0.75f, stains[0].GetComponent<Image>().color.a, 3);
                Stroke(stains[0], 1f);
                // A 1-unit move in a quarter second is too slow, so the alpha stays at 0.75.
                Assert.Equal(0.75f, stains[0].GetComponent<Image>().color.a, 3);

                // Three more wipes take the alpha from 0.75 through 0.5 and 0.25 to 0, and the
                // stain deactivates. Stain b is still dirty, so no completion yet.
                for (int i = 0; i < 3; i++) Stroke(stains[0], 50f);
                Assert.False(stains[0].activeSelf);
                Assert.Null(completed);
                for (int i = 0; i < 4; i++) Stroke(stains[1], -50f);
                Assert.True(completed);
            }
            finally
            {
                // The button is released and a frame is run so the input system applies it, and
                // later tests do not start with the button held.
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Object.DestroyImmediate(root);
            }
        }
    }
}
