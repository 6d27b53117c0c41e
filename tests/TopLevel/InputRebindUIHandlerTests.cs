/*
 * Drives one InputRebindUIHandler row through its own UI. The row's rebind button starts a
 * keyboard rebind through an InputRebindManager instance. Jump has a keyboard binding and a
 * gamepad binding in separate groups, and the row's label is expected to show only the keyboard
 * key. The reset button is not interactable before the rebind. After W replaces Space and the row
 * is refreshed, it becomes interactable. The finally block removes the saved override and restores
 * both mapping assets.
 */
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class InputRebindUIHandlerTests
    {
        [Fact]
        public void TheRowShowsTheKeyboardKeyAndItsButtonRebindsItWhichLetsTheRowBeReset()
        {
            var mappings = InputMappings.Instance;
            var (keys, pad) = (mappings.playerControlsAsset, mappings.playerGamepadControlsAsset);
            // The bindings carry Keyboard&Mouse and Gamepad groups; the label reading Space rather
            // than the south button shows that the row picks the keyboard binding.
            mappings.playerControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""Menu"",""actions"":[{""name"":""Jump"",""type"":""Button""}],""bindings"":[
                {""path"":""<Keyboard>/space"",""action"":""Jump"",""groups"":""Keyboard&Mouse""},{""path"":""<Gamepad>/buttonSouth"",""action"":""Jump"",""groups"":""Gamepad""}]},
                {""name"":""Global"",""actions"":[]}]}");
            mappings.playerGamepadControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""Menu"",""actions"":[]},{""name"":""Global"",""actions"":[]}]}");
            var jump = InputActionReference.Create(mappings.playerControlsAsset.FindAction("Jump"));
            var manager = Parts.Lists(Frames.Inactive("rebinds").AddComponent<InputRebindManager>());
            manager.gameObject.SetActive(true);
            var go = Frames.Inactive("jump row");
            var row = Parts.Lists(go.AddComponent<InputRebindUIHandler>());
            row.inputActionReference = jump;
            Parts.Fill(row);
            // The label sits under the rebind button and is assigned to rebindText, so the row
            // writes both the waiting prompt and the key name into it.
            var label = Parts.Child(row.GetRebindButton(), "label").AddComponent<TextMeshProUGUI>();
            Set(row, "rebindText", label);
            go.SetActive(true);
            try
            {
                Assert.Equal("Space", label.text);
                Assert.False(row.GetResetButton().interactable);
                row.GetRebindButton().onClick.Invoke();
                Assert.StartsWith("< ", label.text);
                HostRun.Press("<Keyboard>/w");
                Assert.Equal("W", label.text);
                // Refreshing the binding info after the rebind is what updates the reset button,
                // which was not interactable before.
                row.UpdateBindingInfo();
                Assert.True(row.GetResetButton().interactable);
            }
            finally
            {
                // Deletes the override the rebind saved, keyed by action name plus application
                // version.
                PlayerPrefs.DeleteKey("Jump" + Application.version);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(manager.gameObject);
                (mappings.playerControlsAsset, mappings.playerGamepadControlsAsset) = (keys, pad);
            }
        }
    }
}
