/*
 * Checks that while a TMP input field is being edited, D-pad up moves the event system's selection
 * to the field's up target, whether or not another field in the scene is hidden during the edit.
 * EditAndMoveUp swaps in a small UI action map for the gamepad and builds a scene with an event
 * system, a main camera, two fields and two up candidates. In finally it restores the map and
 * removes the gamepad.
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
        /// <summary>A text field with its gamepad handler, built inactive in the scene.</summary>
        static (GameObject, TMP_InputField, InputFieldGamepadHandler) Field(GameObject scene, string name)
        {
            // Built inactive and parented first, so the handler is added before any OnEnable runs;
            // callers activate it.
            var go = Frames.Inactive(name);
            go.transform.SetParent(scene.transform);
            go.AddComponent<Image>();
            var field = go.AddComponent<TMP_InputField>();
            field.textComponent = Parts.Child(field, "text").AddComponent<TextMeshProUGUI>();
            return (go, field, go.AddComponent<InputFieldGamepadHandler>());
        }

        /// <summary>
        /// The menu's name field edited from the gamepad: the D-pad up moves the selection to the last shown field
        /// above; before it, the scene's other field (not selected) may be hidden.
        /// </summary>
        static void EditAndMoveUp(bool hideOtherField)
        {
            var pad = InputSystem.AddDevice("Gamepad");
            var controls = InputMappings.Instance.playerGamepadControlsAsset;
            // A UI map binding only the D-pad, left stick and three face buttons; the original
            // asset saved above is put back in finally.
            InputMappings.Instance.playerGamepadControlsAsset = InputActionAsset.FromJson(@"{""maps"":[{""name"":""UI"",""actions"":[
                {""name"":""D-Pad"",""type"":""Value""},{""name"":""L-Joystick"",""type"":""Value""},{""name"":""GamepadEastButton"",""type"":""Button""},
                {""name"":""GamepadNorthButton"",""type"":""Button""},{""name"":""GamepadSouthButton"",""type"":""Button""}],""bindings"":[
                {""path"":""<Gamepad>/dpad"",""action"":""D-Pad""},{""path"":""<Gamepad>/leftStick"",""action"":""L-Joystick""},
                {""path"":""<Gamepad>/buttonEast"",""action"":""GamepadEastButton""},{""path"":""<Gamepad>/buttonNorth"",""action"":""GamepadNorthButton""},
                {""path"":""<Gamepad>/buttonSouth"",""action"":""GamepadSouthButton""}]}]}");
            var scene = new GameObject("menu");
            scene.AddComponent<EventSystem>();
            // Tagged MainCamera so Camera.main can find it.
            new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.SetParent(scene.transform);
            var (name, field, handler) = Field(scene, "name field");
            var (other, _, _) = Field(scene, "password field");
            var above = Parts.Child(scene.transform, "above").AddComponent<Button>();
            var hidden = Parts.Child(scene.transform, "hidden").AddComponent<Button>();
            hidden.gameObject.SetActive(false);
            // Up candidates in order: above is shown, hidden is inactive, so the last shown one is
            // above.
            Set(handler, "possibleObjectsOnUp", new List<Selectable> { above, hidden });
            Set(handler, "possibleObjectsOnDown", new List<Selectable>());
            other.SetActive(true);
            name.SetActive(true);
            try
            {
                // Selecting and activating the name field makes it the field being edited.
                EventSystem.current.SetSelectedGameObject(name);
                field.ActivateInputField();
                if (hideOtherField) other.SetActive(false);
                InputQueue.Move("<Gamepad>/dpad", new Vector2(0f, 1f));
                Frames.Wait(0.1f);
                // In both cases the selection must land on the shown button above.
                Assert.Same(above.gameObject, EventSystem.current.currentSelectedGameObject);
            }
            finally
            {
                Object.DestroyImmediate(scene);
                InputMappings.Instance.playerGamepadControlsAsset = controls;
                InputSystem.RemoveDevice(pad);
            }
        }

        [Fact]
        public void WhileTheFieldIsEditedTheDpadMovesTheSelectionToTheLastShownFieldAbove() => EditAndMoveUp(false);

        [Fact]
        public void AnotherFieldHiddenWhileThisOneIsEditedLeavesTheDpadToIt() => EditAndMoveUp(true);
    }
}
