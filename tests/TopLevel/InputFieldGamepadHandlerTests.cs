/*
 * Checks that an InputFieldGamepadHandler lets the gamepad d-pad move the UI selection out of a
 * TMP_InputField that is being edited. A minimal gamepad action asset is swapped into the
 * InputMappings singleton. A scene is then built with an event system, a camera, the edited field
 * and two candidate buttons above it. An upward d-pad value is queued and given time to be
 * processed. The previous asset, the added device and the scene are all restored in the finally
 * block, so later tests see the shared state unchanged.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class InputFieldGamepadHandlerTests
    {
        [Fact]
        public void WhileTheFieldIsEditedTheDpadMovesTheSelectionToTheLastShownFieldAbove()
        {
            // A virtual gamepad is added so the queued d-pad input has a device to arrive on; it
            // is removed again in cleanup.
            var pad = InputSystem.AddDevice("Gamepad");
            var controls = InputMappings.Instance.playerGamepadControlsAsset;
            // The asset holds only a UI map, with d-pad, left stick and east, north and south
            // button actions bound to the matching gamepad controls.
            InputMappings.Instance.playerGamepadControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""UI"",""actions"":[
                {""name"":""D-Pad"",""type"":""Value""},{""name"":""L-Joystick"",""type"":""Value""},{""name"":""GamepadEastButton"",""type"":""Button""},
                {""name"":""GamepadNorthButton"",""type"":""Button""},{""name"":""GamepadSouthButton"",""type"":""Button""}],""bindings"":[
                {""path"":""<Gamepad>/dpad"",""action"":""D-Pad""},{""path"":""<Gamepad>/leftStick"",""action"":""L-Joystick""},
                {""path"":""<Gamepad>/buttonEast"",""action"":""GamepadEastButton""},{""path"":""<Gamepad>/buttonNorth"",""action"":""GamepadNorthButton""},
                {""path"":""<Gamepad>/buttonSouth"",""action"":""GamepadSouthButton""}]}]}");
            var scene = new GameObject("menu");
            scene.AddComponent<EventSystem>();
            new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.SetParent(scene.transform);
            var name = Frames.Inactive("name field");
            name.transform.SetParent(scene.transform);
            name.AddComponent<Image>();
            var field = name.AddComponent<TMP_InputField>();
            field.textComponent = Parts.Child(field, "text").AddComponent<TextMeshProUGUI>();
            var handler = name.AddComponent<InputFieldGamepadHandler>();
            var above = Parts.Child(scene.transform, "above").AddComponent<Button>();
            var hidden = Parts.Child(scene.transform, "hidden").AddComponent<Button>();
            // The hidden button is last in the up candidates but inactive, so the expected target
            // is the last shown one, not the last one in the list.
            hidden.gameObject.SetActive(false);
            Set(handler, "possibleObjectsOnUp", new List<Selectable> { above, hidden });
            Set(handler, "possibleObjectsOnDown", new List<Selectable>());
            name.SetActive(true);
            try
            {
                // Selecting and then activating the field puts it in editing mode, the state in
                // which the handler is expected to take over the d-pad.
                EventSystem.current.SetSelectedGameObject(name);
                field.ActivateInputField();
                InputQueue.Move("<Gamepad>/dpad", new Vector2(0f, 1f));
                // A tenth of a second of frames lets the queued input be processed before the
                // selection is checked.
                Frames.Wait(0.1f);
                Assert.Same(above.gameObject, EventSystem.current.currentSelectedGameObject);
            }
            finally
            {
                Object.DestroyImmediate(scene);
                InputMappings.Instance.playerGamepadControlsAsset = controls;
                InputSystem.RemoveDevice(pad);
            }
        }
    }
}
