/*
 * Plays the shrub-trimming task panel. Five leaves and the clippers are built as images, each with
 * a child named "Fill Image". On opening, the panel shows two or three leaves and keeps the
 * clippers' head collider off. After about a second the collider turns on and the clippers' fill
 * image is hidden. Cutting the shown leaves completes the task only with the last one, and that
 * also hides the clippers. A tagged main camera and a PanelKit supply the scene the panel needs.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class TrimShrubsTests
    {
        [Fact]
        public void OpenedTheClippersRechargeInASecondAndCuttingEveryShownLeafCompletesTheTask()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            var panel = kit.Panel<TrimShrubs>(out var go);
            // Gives each part a child named exactly "Fill Image", which the test later finds by
            // that name.
            GameObject WithFill(string name)
            {
                var part = kit.Image(name, go.transform).gameObject;
                kit.Image("Fill Image", part.transform);
                return part;
            }
            var leaves = Enumerable.Range(0, 5).Select(i => WithFill("leaf" + i)).ToArray();
            foreach (var leaf in leaves) leaf.AddComponent<BoxCollider2D>();
            var clippers = WithFill("clippers");
            var head = kit.Add<BoxCollider2D>("clippers head", clippers.transform);
            panel.leaves = leaves;
            Set(panel, "clippers", clippers);
            Set(panel, "clippersHead", head);
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip() });
            Set(panel, "clipperSprites", new[] { new Sprite(), new Sprite() });
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();

            // The leaves still active after opening are the ones to cut; the panel shows two or
            // three of the five.
            var shown = leaves.Where(l => l.activeSelf).ToArray();
            Assert.InRange(shown.Length, 2, 3);
            Assert.False(head.enabled);
            // The head stays disabled at opening and is enabled by 1.1 s, so the recharge takes
            // about a second.
            Frames.Wait(1.1f);
            Assert.True(head.enabled);
            Assert.False(clippers.transform.Find("Fill Image").gameObject.activeSelf);

            // Every shown leaf but one is cut, leaving the task open; the last cut completes it.
            foreach (var leaf in shown.Skip(1)) panel.Cut(leaf);
            Assert.False(go.GetComponent<Task>().IsComplete);
            panel.Cut(shown[0]);
            Assert.True(go.GetComponent<Task>().IsComplete);
            Assert.False(clippers.activeSelf);
            kit.NoErrors();
        }
    }
}
