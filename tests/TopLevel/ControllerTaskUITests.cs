/*
 * ControllerTaskUI names the button for the connected controller. It shows otherLabel "E" with no
 * pad and xboxLabel "A" with an XInput pad. When a DualShock 4 is also connected, the label text
 * is hidden and its symbol image is shown, while the box text stays "A". No switchLabel is set
 * here. Both pads are removed in the finally block, each only if it was added.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ControllerTaskUITests
    {
        [Fact]
        public void ATasksButtonPromptNamesTheConnectedControllersButtonAndAPlayStationPadShowsItsSymbolInstead()
        {
            var go = Frames.Inactive("task prompt");
            var prompt = Parts.Fill(go.AddComponent<ControllerTaskUI>());
            Set(prompt, "xboxLabel", "A");
            Set(prompt, "otherLabel", "E");
            var box = (TMP_Text)Get(prompt, "boxLabel");
            var label = (TMP_Text)Get(prompt, "labelText");
            var symbol = (Image)Get(prompt, "sprite");
            go.SetActive(true);
            UnityEngine.InputSystem.InputDevice xbox = null, ps = null;
            try
            {
                EngineLoop.RunFrame();
                Assert.Equal("E", box.text);
                Assert.False(symbol.gameObject.activeSelf);
                Assert.True(label.gameObject.activeSelf);

                // An XInput pad gives "A" and leaves the symbol hidden.
                xbox = InputSystem.AddDevice("XInputController");
                EngineLoop.RunFrame();
                Assert.Equal("A", box.text);
                Assert.False(symbol.gameObject.activeSelf);

                // The DualShock joins while the XInput pad is still connected. The box keeps "A",
                // the symbol appears and the label hides.
                ps = InputSystem.AddDevice("DualShock4GamepadHID");
                EngineLoop.RunFrame();
                Assert.Equal("A", box.text);
                Assert.True(symbol.gameObject.activeSelf);
                Assert.False(label.gameObject.activeSelf);
            }
            finally
            {
                if (ps != null) InputSystem.RemoveDevice(ps);
                if (xbox != null) InputSystem.RemoveDevice(xbox);
            }
        }
    }
}
