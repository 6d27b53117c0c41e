/*
 * Checks the mobile spray task through a real event system. A pointer dragged across a target that
 * carries a Drag EventTrigger and SprayTaskTargetMobile must add the panel's per-drag amount to
 * its sprayed total. It must also move the spray can to the pointer. Three drags of 0.25 leave the
 * task open and a fourth completes it. The static UIController.Instance is cleared at the end so
 * later tests do not see this controller.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class SprayTaskTargetMobileTests
    {
        [Fact]
        public void DraggingAFingerOverTheTargetSpraysTheOpenSprayTaskUntilItCompletes()
        {
            using var kit = new PanelKit();
            var events = kit.Keep(new GameObject("event system"));
            events.AddComponent<EventSystem>();
            events.AddComponent<UnityEngine.InputSystem.UI.InputSystemUIInputModule>();
            var ui = kit.Keep(new GameObject("ui")).AddComponent<UIController>();
            var panel = kit.Panel<sprayTaskMobile>(out var go);
            go.AddComponent<Canvas>();
            go.AddComponent<GraphicRaycaster>();
            var target = kit.Image("target", go.transform);
            target.rectTransform.position = new Vector3(400, 300);
            var trigger = target.gameObject.AddComponent<EventTrigger>();
            trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.Drag });
            target.gameObject.AddComponent<SprayTaskTargetMobile>();
            var can = kit.Rect("can", go.transform);
            Set(panel, "sprayCan", can);
            Set(panel, "sprayPerDrag", 0.25f);
            kit.TaskFor(go).ToggleInteract();
            try
            {
                // Two frames pass before the check that the UI controller reports this panel as
                // its current task.
                EngineLoop.Run(2);
                Assert.Same(panel, ui.c_task);
                InputQueue.Move("<Mouse>/position", new Vector2(400, 300));
                EngineLoop.RunFrame();
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.RunFrame();
                // Each 10 unit step right is one drag, so after step i the total is 0.25 × i:
                // 0.25, 0.5, 0.75. The can ends at x 430, the pointer's last position.
                for (int i = 1; i <= 3; i++)
                {
                    InputQueue.Move("<Mouse>/position", new Vector2(400 + 10 * i, 300));
                    EngineLoop.RunFrame();
                    Assert.Equal(0.25f * i, panel.sprayed, 3);
                }
                Assert.Equal(new Vector3(430, 300), can.position);
                Assert.False(go.GetComponent<Task>().IsComplete);
                // The fourth drag brings the total to 1.0, which the test expects to complete the
                // task.
                InputQueue.Move("<Mouse>/position", new Vector2(440, 300));
                EngineLoop.RunFrame();
                Assert.True(go.GetComponent<Task>().IsComplete);
                kit.NoErrors();
            }
            finally
            {
                InputQueue.Release("<Mouse>/leftButton");
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.RunFrame();
                // Resets the static Instance through reflection so the destroyed controller is not
                // left behind for later tests.
                typeof(UIController).GetProperty("Instance").SetValue(null, null);
            }
        }
    }
}
