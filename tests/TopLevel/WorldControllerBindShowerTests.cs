/*
 * Checks that a world-space bind prompt picks its display from the bind-list entry for its
 * action's current key, and that it follows a rebind made while it is active.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class WorldControllerBindShowerTests
    {
        [Fact]
        public void TheWorldBindShowsItsKeysBoxFromTheBindListAndARebindToAKeyWithoutOneShowsTheKeysName()
        {
            var action = new InputAction("Use", binding: "<Keyboard>/e");
            var symbol = new Sprite();
            // The object stays inactive until every field is set, so the shower first runs with
            // all its parts in place.
            var go = Frames.Inactive("use bind");
            var shower = go.AddComponent<WorldControllerBindShower>();
            T Part<T>(string name) where T : Component { var part = new GameObject(name); part.transform.SetParent(go.transform); return part.AddComponent<T>(); }
            var circle = Part<Transform>("circle").gameObject;
            var box = Part<Transform>("box").gameObject;
            var none = Part<Transform>("none").gameObject;
            var boxText = Part<TextMeshPro>("box text");
            var circleSymbol = Part<SpriteRenderer>("circle symbol");
            Set(shower, "inputActionReference", InputActionReference.Create(action));
            Set(shower, "circleContainer", circle);
            Set(shower, "circleSymbol", circleSymbol);
            Set(shower, "circleText", Part<TextMeshPro>("circle text"));
            Set(shower, "boxContainer", box);
            Set(shower, "boxText", boxText);
            Set(shower, "noContainer", none);
            Set(shower, "noSymbol", Part<SpriteRenderer>("no symbol"));
            // The entry's id "E" matches the display of <Keyboard>/e; squareBox selects the box
            // container, and alternateText replaces the key's name.
            Set(shower, "controllerUIs", new List<ControllerBindUI> { new ControllerBindUI { id = "E", sprite = symbol, squareBox = true, alternateText = "use" } });
            go.SetActive(true);

            Assert.True(box.activeSelf);
            Assert.False(circle.activeSelf);
            Assert.False(none.activeSelf);
            Assert.Equal("use", boxText.text);
            Assert.Same(symbol, circleSymbol.sprite);

            // Q has no entry, so after a frame the shower switches to the no-entry container,
            // while the box text shows the key's own name.
            action.ApplyBindingOverride(0, "<Keyboard>/q");
            EngineLoop.RunFrame();
            Assert.False(box.activeSelf);
            Assert.True(none.activeSelf);
            Assert.Equal("Q", boxText.text);
        }
    }
}
