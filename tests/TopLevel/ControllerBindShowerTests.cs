/*
 * ControllerBindShower looks up the key of the action's current binding in ControllerBindData. A
 * matching entry marked circleBox shows the circle container with the entry's sprite and its
 * alternateText. A key with no entry shows the plain container, with the key's name in the box
 * text. Setting runUpdate lets a rebinding be picked up on the next frame.
 */
using System.Collections.Generic;
using Managers.GameManagers;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class ControllerBindShowerTests
    {
        [Fact]
        public void TheBindShowsItsKeysSymbolFromTheBindDataAndARebindToAKeyWithoutOneShowsTheKeysName()
        {
            // A GameManager is placed in the scene before the shower is built.
            new GameObject("managers").AddComponent<GameManager>();
            var action = new InputAction("Use", binding: "<Keyboard>/e");
            Sprite symbol = Parts.Picture();
            var data = ScriptableObject.CreateInstance<ControllerBindData>();
            // The only entry, id "E", matches the action's <Keyboard>/e binding.
            data.controllerUIs = new List<ControllerBindUI> { new ControllerBindUI { id = "E", sprite = symbol, circleBox = true, alternateText = "use" } };
            var go = Frames.Inactive("use bind");
            var shower = Parts.Fill(go.AddComponent<ControllerBindShower>());
            Set(shower, "inputActionReference", InputActionReference.Create(action));
            Set(shower, "bindData", data);
            Set(shower, "runUpdate", true);
            var circle = (Image)Get(shower, "circleContainer");
            var none = (GameObject)Get(shower, "noContainer");
            // Activation happens after every field is set, so the first look-up sees the E
            // binding.
            go.SetActive(true);

            Assert.True(circle.gameObject.activeSelf);
            Assert.False(none.activeSelf);
            Assert.Same(symbol, ((Image)Get(shower, "circleSymbol")).sprite);
            Assert.Equal("use", ((TMP_Text)Get(shower, "circleText")).text);

            // Q has no entry in the bind data, so one frame later the circle gives way to the
            // plain box showing "Q".
            action.ApplyBindingOverride(0, "<Keyboard>/q");
            EngineLoop.RunFrame();
            Assert.False(circle.gameObject.activeSelf);
            Assert.True(none.activeSelf);
            Assert.Equal("Q", ((TMP_Text)Get(shower, "boxText")).text);
        }
    }
}
