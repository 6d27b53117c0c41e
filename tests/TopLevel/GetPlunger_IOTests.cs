/*
 * Drives the GetPlunger_IO panel with queued mouse input. A left click over the drawer swaps the
 * closed drawer image for the open one, and GrabPlunger makes the plunger follow the pointer.
 * Moving a collider named PlungerButton onto the panel hides the plunger and completes the task.
 * CountPoofs checks the effect by counting direct children cloned from the poof prefab.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class GetPlunger_IOTests
    {
        [Fact]
        public void AClickOpensTheDrawerThePlungerFollowsTheMouseAndDroppingItOnTheButtonCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetPlunger_IO>(out var go);
            // The panel gets a trigger collider and both objects get kinematic bodies. The button
            // starts at x 5000, so no contact can happen until the test moves it to the origin.
            go.AddComponent<BoxCollider2D>().isTrigger = true;
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var drawer = kit.Image("drawer", go.transform);
            drawer.transform.position = new Vector3(-300f, 0f);
            var open = kit.Image("drawer open", go.transform);
            open.enabled = false;
            var plunger = kit.Image("plunger", go.transform);
            plunger.rectTransform.anchoredPosition = new Vector2(300f, 0f);
            Set(panel, "drawer", drawer);
            Set(panel, "drawerHighlight", kit.Image("highlight", go.transform));
            Set(panel, "drawerOpen", open);
            Set(panel, "plunger", plunger);
            Set(panel, "draggableItems", new[] { new DraggableItem(plunger.rectTransform, panel) });
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var button = kit.Keep(new GameObject("PlungerButton"));
            button.AddComponent<BoxCollider2D>();
            button.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            button.transform.position = new Vector3(5000f, 0f);
            try
            {
                // The pointer is put over the drawer, which sits at x -300, before the press, so
                // the click lands on the drawer.
                InputQueue.Move("<Mouse>/position", new Vector2(-300f, 0f));
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                Assert.False(drawer.enabled);
                Assert.True(open.enabled);
                panel.GrabPlunger();
                InputQueue.Move("<Mouse>/position", new Vector2(100f, 60f));
                EngineLoop.RunFrame();
                // The pointer is at (100, 60) but the plunger is expected at (100, 100), so the
                // expected position carries a 40 unit upward offset from the pointer.
                Assert.Equal(new Vector3(100f, 100f), plunger.rectTransform.position);

                button.transform.position = Vector3.zero;
                Frames.Wait(0.1f);
                Assert.False(plunger.enabled);
                Assert.True(go.GetComponent<Task>().IsComplete);
                // Ten poof clones are expected directly under the panel object.
                Assert.Equal(10, CountPoofs(go));
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }

        /// <summary>
        /// Counts only direct children named with the prefab name plus the "(Clone)" suffix that
        /// Unity adds on instantiate; clones deeper in the tree are not counted.
        /// </summary>
        static int CountPoofs(GameObject go)
        {
            int count = 0;
            foreach (Transform child in go.transform) if (child.name == "poof(Clone)") count++;
            return count;
        }
    }
}
