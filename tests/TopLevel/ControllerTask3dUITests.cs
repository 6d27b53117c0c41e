/*
 * ControllerTask3dUI picks its prompt text from the connected controller. With none it shows
 * otherLabel in the label parent. A Switch Pro controller shows switchLabel. A DualShock 4, having
 * no label of its own, shows xboxLabel and swaps the label parent for the button parent with the
 * button picture. Each change is checked one frame after the device is added. The finally block
 * removes the last pad, because devices added to InputSystem stay connected for whatever code runs
 * next.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ControllerTask3dUITests
    {
        [Fact]
        public void AWorldTaskPromptNamesTheConnectedControllersButtonAndShowsTheButtonPictureForAPadWithoutItsOwnLabel()
        {
            var go = Frames.Inactive("task prompt in the world");
            var prompt = Parts.Fill(go.AddComponent<ControllerTask3dUI>());
            Set(prompt, "xboxLabel", "A");
            Set(prompt, "switchLabel", "B");
            Set(prompt, "otherLabel", "E");
            var box = (TMP_Text)Get(prompt, "boxLabel");
            var picture = ((SpriteRenderer)Get(prompt, "sprite")).gameObject;
            var button = (GameObject)Get(prompt, "buttonParent");
            var label = (GameObject)Get(prompt, "labelParent");
            go.SetActive(true);
            // Holds the latest added pad so the finally block can remove it if an assertion fails.
            UnityEngine.InputSystem.InputDevice pad = null;
            try
            {
                // With no pad connected, the prompt shows otherLabel "E"; the picture and button
                // parent are hidden.
                EngineLoop.RunFrame();
                Assert.Equal("E", box.text);
                Assert.False(picture.activeSelf);
                Assert.False(button.activeSelf);
                Assert.True(label.activeSelf);

                // A Switch Pro pad gives switchLabel "B", still in the label parent.
                pad = InputSystem.AddDevice("SwitchProControllerHID");
                EngineLoop.RunFrame();
                Assert.Equal("B", box.text);
                Assert.True(label.activeSelf);
                // The Switch pad is removed first, so only one pad is connected when the DualShock
                // is added.
                InputSystem.RemoveDevice(pad);

                // A PlayStation pad without its own label shows the Xbox name with the button picture.
                pad = InputSystem.AddDevice("DualShock4GamepadHID");
                EngineLoop.RunFrame();
                Assert.Equal("A", box.text);
                Assert.True(picture.activeSelf);
                Assert.True(button.activeSelf);
                Assert.False(label.activeSelf);
            }
            finally
            {
                if (pad != null) InputSystem.RemoveDevice(pad);
            }
        }
    }
}
