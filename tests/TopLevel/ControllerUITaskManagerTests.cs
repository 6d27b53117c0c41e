/*
 * ControllerUITaskManager reads a ControllerUITaskData list; each entry points at a prompt image
 * whose parent it can show. On enable, the test expects the stick prompt, tied to "Gamepad", to
 * show. It expects the wheel prompt, tied to "Mouse", to stay hidden until AddUI("wheel") shows it
 * by id. It then hides the wheel again, connects an XInput controller named in the wheel's
 * overrideControllerNames, and re-enables, which brings the wheel back. The XInput device is
 * removed in the finally block.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ControllerUITaskManagerTests
    {
        [Fact]
        public void OnOpenThePanelShowsThePromptsWhoseControllersAreMissingOrOverriddenAndAddUIShowsOneMore()
        {
            var go = Frames.Inactive("task controls");
            // Each prompt is an image inside an inactive holder; the tests read the holder, the
            // image's parent, to see whether the manager showed it.
            Image Prompt(string name)
            {
                var holder = Parts.Child(go.transform, name + " prompt");
                holder.SetActive(false);
                return Parts.Child(holder.transform, name).AddComponent<Image>();
            }
            Image stick = Prompt("stick"), wheel = Prompt("wheel");
            var data = ScriptableObject.CreateInstance<ControllerUITaskData>();
            // The stick has no override names; the wheel's only override name is
            // "XInputController".
            data.UIList = new List<ControllerUI>
            {
                new ControllerUI { id = "stick", sprite = stick, controllerNames = new List<string> { "Gamepad" }, overrideControllerNames = new List<string>() },
                new ControllerUI { id = "wheel", sprite = wheel, controllerNames = new List<string> { "Mouse" }, overrideControllerNames = new List<string> { "XInputController" } },
            };
            var manager = go.AddComponent<ControllerUITaskManager>();
            Set(manager, "MasterUIList", data);
            UnityEngine.InputSystem.InputDevice xbox = null;
            try
            {
                // Enabling runs the manager's check of every entry against the connected devices.
                go.SetActive(true);
                Assert.True(stick.transform.parent.gameObject.activeSelf);
                Assert.False(wheel.transform.parent.gameObject.activeSelf);

                manager.AddUI("wheel");
                Assert.True(wheel.transform.parent.gameObject.activeSelf);

                // Disabling the manager, hiding the wheel by hand and re-enabling makes the
                // override the only thing that can show it again.
                go.SetActive(false);
                wheel.transform.parent.gameObject.SetActive(false);
                xbox = InputSystem.AddDevice("XInputController");
                go.SetActive(true);
                Assert.True(wheel.transform.parent.gameObject.activeSelf);
            }
            finally
            {
                if (xbox != null) InputSystem.RemoveDevice(xbox);
            }
        }
    }
}
