/*
 * Runs SimpleInteractions_IO task panels, each built from a single workflow step whose private
 * fields are set by reflection. A SubTask_IO step on gamepad input must open its sub-panel when
 * the panel is enabled. The sub-panel's completion must complete the step, fire onComplete with
 * true, mark the Task component complete, add one to the PlayerPrefs completion count and close
 * the panel after completeAndCloseDelay. A Swipe step must stay incomplete until every one of its
 * interactive elements has been progressed.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Step = SimpleInteractions_IO.WorkflowStep;

namespace Tests.TopLevel
{
    public class SimpleInteractions_IOTests
    {
        [Fact]
        public void OnAGamepadASubTaskStepOpensItsSubTaskAndItsCompletionFinishesSavesAndClosesThePanel()
        {
            var phone = Frames.Inactive("phone").AddComponent<PhoneIO>();
            var go = Frames.Inactive("wash dishes");
            go.AddComponent<RectTransform>();
            var panel = go.AddComponent<SimpleInteractions_IO>();
            Set(panel, "mainFrame", new GameObject("frame").AddComponent<RectTransform>());
            var step = new Step();
            Set(step, "type", Step.WorkflowType.SubTask_IO);
            Set(step, "subTask", phone);
            var element = new SimpleInteractions_IO.InteractiveElement();
            Set(element, "element", new GameObject("phone button").AddComponent<UnityEngine.UI.Image>());
            Set(step, "interactiveElements", new[] { element });
            Set(step, "stepSfx", new AudioClip[0]);
            Set(panel, "steps", new List<Step> { step });
            Set(panel, "completeAndCloseDelay", 0.5f);
            bool? completed = null;
            // Gamepad input is selected so the sub-task opens on enable; finally sets it back to
            // MOUSE.
            InputManager.selectInput = InputManager.control.GAMEPAD;
            try
            {
                go.SetActive(true);
                // Subscribed after enabling, so completed stays null until the sub-task reports
                // back.
                panel.onComplete += done => completed = done;
                Assert.True(phone.gameObject.activeSelf);
                Assert.Null(completed);

                phone.onComplete(true);
                Assert.True(step.IsComplete());
                Assert.True(completed);
                Assert.True(go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
                // The count is kept under the object's name followed by /completedTasks, and
                // finally deletes that key so a rerun starts from zero.
                Assert.Equal(1, PlayerPrefs.GetInt("wash dishes/completedTasks"));
                // With a 0.5 s delay, the panel is still open 0.2 s after completion and closed by
                // 0.7 s.
                Frames.Wait(0.2f);
                Assert.True(go.activeSelf);
                Frames.Wait(0.5f);
                Assert.False(go.activeSelf);
            }
            finally
            {
                InputManager.selectInput = InputManager.control.MOUSE;
                PlayerPrefs.DeleteKey("wash dishes/completedTasks");
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(phone.gameObject);
                // The phone button sits outside both the panel and the phone, so it is destroyed
                // on its own.
                Object.DestroyImmediate(element.Element.gameObject);
            }
        }

        [Fact]
        public void ASwipeStepEndsOnceEveryElementIsSwipedAndItsEndCompletesThePanel()
        {
            var go = Frames.Inactive("swipe leaves");
            go.AddComponent<RectTransform>();
            var panel = go.AddComponent<SimpleInteractions_IO>();
            Set(panel, "mainFrame", new GameObject("frame").AddComponent<RectTransform>());
            Set(panel, "curFrame", new GameObject("cur frame").AddComponent<RectTransform>());
            var step = new Step();
            Set(step, "type", Step.WorkflowType.Swipe);
            var leaves = new[] { new SimpleInteractions_IO.InteractiveElement(), new SimpleInteractions_IO.InteractiveElement() };
            foreach (var leaf in leaves)
            {
                var image = new GameObject("leaf", typeof(RectTransform)).AddComponent<UnityEngine.UI.Image>();
                // Leaves are parented under the panel object, so destroying go removes them as
                // well.
                image.transform.SetParent(go.transform);
                Set(leaf, "element", image);
            }
            Set(step, "interactiveElements", leaves);
            Set(step, "stepSfx", new AudioClip[0]);
            Set(panel, "steps", new List<Step> { step });
            bool? completed = null;
            try
            {
                go.SetActive(true);
                panel.onComplete += done => completed = done;

                // Progressing only the first of the two leaves must leave both the step and the
                // panel incomplete.
                panel.ProgressClick(leaves[0].Element);
                Assert.False(step.IsComplete());
                Assert.Null(completed);
                panel.ProgressClick(leaves[1].Element);
                Assert.True(step.IsComplete());
                Assert.True(completed);
                Assert.True(go.GetComponent<global::Prefabs.UI.Task_Panels.Common.Task>().IsComplete);
            }
            finally
            {
                // Deletes the completion count that the swipe completion is expected to write.
                PlayerPrefs.DeleteKey("swipe leaves/completedTasks");
                Object.DestroyImmediate(go);
            }
        }
    }
}
