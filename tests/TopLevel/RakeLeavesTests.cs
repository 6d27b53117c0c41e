/*
 * Drives the rake-leaves task panel through mouse input, with every part the panel reads wired
 * into its private fields by name. The first test opens the panel and drags the rake toward a
 * pointer above the pile. It follows the rake frame by frame: movement is capped per step, then
 * every leaf hides with one poof each, then the task completes a moment later. The second test
 * completes the task before opening the panel and checks that dragging over the pile then changes
 * no leaf and logs no error.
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
    public class RakeLeavesTests
    {
        [Fact]
        public void TheHeldRakeMovesAtMost115AStepAndPushedIntoThePileItHidesEveryLeafWithAPoofAndCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<RakeLeaves>(out var go);
            var rake = kit.Image("rake", go.transform).gameObject;
            // The draggable component is what lets the held pointer move the rake at all.
            rake.AddComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem>();
            // Each leaf gets a child image; the check after opening reads that child, not the
            // leaf, for the assigned sprite.
            var leaves = Enumerable.Range(0, 10).Select(i => { var leaf = kit.Image("leaf" + i, go.transform); kit.Image("leaf sprite", leaf.transform); return leaf; }).ToArray();
            var pile = kit.Rect("pile", go.transform);
            pile.position = new Vector3(0, 300);
            var poof = kit.Keep(new GameObject("poof"));
            // The poof prefab's child carries the skeleton graphic that is counted later, so each
            // spawned poof adds exactly one.
            var cloud = new GameObject("cloud");
            cloud.transform.SetParent(poof.transform);
            cloud.AddComponent<Spine.Unity.SkeletonGraphic>();
            cloud.AddComponent<AudioSource>();
            var sprites = Enumerable.Range(0, 10).Select(i => new Sprite { name = "leaf" + i }).ToArray();
            Set(panel, "rake", rake);
            Set(panel, "leaves", leaves.Select(l => l.gameObject).ToArray());
            Set(panel, "leafSprites", sprites);
            Set(panel, "pileTrigger", pile);
            Set(panel, "poofPrefab", poof);
            Set(panel, "sfx", kit.Add<SfxGroup>("sfx", go.transform));
            Set(panel, "completedPanel", kit.Rect("completed", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();
            // There are ten leaves and ten distinct sprites, so the two sets match only if opening
            // the panel gave every sprite to exactly one leaf.
            Assert.Equal(sprites.ToHashSet(), leaves.Select(l => l.transform.GetChild(0).GetComponent<Image>().sprite).ToHashSet());
            var task = go.GetComponent<Task>();
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(0, 320));
                InputQueue.Press("<Mouse>/leftButton");
                // The rake starts at y 0, so the loop stops at the first frame that moves it and
                // gives up after five.
                for (int i = 0; i < 5 && rake.transform.position.y == 0; i++) EngineLoop.RunFrame();
                // The pointer is at y 320 but one step leaves the rake near 115, so a single move
                // is capped at that distance and has not yet reached the pile at 300.
                Assert.InRange(rake.transform.position.y, 114.9f, 115.1f);
                Assert.All(leaves, l => Assert.Equal(1f, l.color.a));

                Frames.Wait(0.1f);
                Assert.All(leaves, l => Assert.Equal(0f, l.color.a));
                // Ten raked leaves mean ten poofs under the panel.
                Assert.Equal(10, go.GetComponentsInChildren<Spine.Unity.SkeletonGraphic>().Length);
                // Completion lags the poofs: it is still false here and becomes true after another
                // quarter second.
                Assert.False(task.IsComplete);
                Frames.Wait(0.25f);
                Assert.True(task.IsComplete);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }

        [Fact]
        public void OpenedAgainOnceDoneTheRakeHeldOverThePileRakesNothingAndThrowsNot()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<RakeLeaves>(out var go);
            var rake = kit.Image("rake", go.transform).gameObject;
            rake.AddComponent<global::Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem>();
            var leaf = kit.Image("leaf", go.transform);
            var pile = kit.Rect("pile", go.transform);
            pile.position = new Vector3(0, 300);
            kit.Add<Button>("done button", go.transform).gameObject.AddComponent<GrayscaleButton>();
            Set(panel, "rake", rake);
            Set(panel, "leaves", new[] { leaf.gameObject });
            Set(panel, "pileTrigger", pile);
            Set(panel, "completedPanel", kit.Rect("completed", go.transform).gameObject);
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var gameTask = kit.TaskFor(go);
            // Completing before ToggleInteract means the panel opens in its finished state.
            go.GetComponent<Task>().CompleteTask();
            gameTask.ToggleInteract();
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(0, 320));
                InputQueue.Press("<Mouse>/leftButton");
                Frames.Wait(0.2f);
                // Here the rake reaches the pointer at 320 within 0.2 s, passing over the pile.
                Assert.InRange(rake.transform.position.y, 319.9f, 320.1f);
                // The leaf ends inactive, and kit.NoErrors shows the drag raised no error even
                // though no leaf sprites, poof prefab or sound group are wired here.
                Assert.False(leaf.gameObject.activeSelf);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
