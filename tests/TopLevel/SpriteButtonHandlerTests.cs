/*
 * Tests how SpriteButtonHandler finds and drives a SpriteButton under the mouse, using a 2 × 2 box
 * collider in front of the main camera. The first test expects one hover on entry and one press.
 * It then expects one update per held frame after the press frame, one release, and a fresh hover
 * only after the pointer leaves and returns. The second test moves the camera and the button
 * together away from the origin, so the screen point must be converted through the camera. A point
 * 1.25 units beside the button misses it and the centre hits it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using Xunit;

namespace Tests.TopLevel
{
    public class SpriteButtonHandlerTests
    {
        [Fact]
        public void AButtonUnderThePointerIsHoveredOnceAndPressHoldAndReleaseFireItsEventsInTurn()
        {
            new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            // The parent is activated only after the button and its events are wired.
            var buttons = Frames.Inactive("menu buttons");
            var handler = buttons.AddComponent<SpriteButtonHandler>();
            var go = new GameObject("play", typeof(RectTransform));
            go.transform.SetParent(buttons.transform);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2, 2);
            go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            var button = go.AddComponent<SpriteButton>();
            // Each event gets a new UnityEvent with a counting listener, and the tuples later
            // check several counts at once.
            int hovered = 0, pressed = 0, held = 0, released = 0;
            (button.onHover = new UnityEvent()).AddListener(() => hovered++);
            (button.onPress = new UnityEvent()).AddListener(() => pressed++);
            (button.onUpdate = new UnityEvent()).AddListener(() => held++);
            (button.onRelease = new UnityEvent()).AddListener(() => released++);
            buttons.SetActive(true);
            try
            {
                InputQueue.Move("<Mouse>/position", new Vector2(Screen.width / 2f, Screen.height / 2f));
                // Three frames over the button must count as a single hover, not one per frame.
                EngineLoop.Run(3);
                Assert.Equal(1, hovered);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.Run(3);
                // Three held frames give one press and two updates, so the press frame raises no
                // update and nothing is released while the button is held.
                Assert.Equal((1, 2, 0), (pressed, held, released));
                InputQueue.Release("<Mouse>/leftButton");
                EngineLoop.Run(1);
                Assert.Equal(1, released);

                // Moving to the screen corner and back must re-arm hovering and give a second
                // hover.
                InputQueue.Move("<Mouse>/position", Vector2.zero);
                EngineLoop.Run(1);
                InputQueue.Move("<Mouse>/position", new Vector2(Screen.width / 2f, Screen.height / 2f));
                EngineLoop.Run(1);
                Assert.Equal(2, hovered);
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }

        [Fact]
        public void WithTheCameraAndTheButtonAwayFromTheOriginThePointerOnTheButtonHoversAndPressesItAndOneBesideItDoesNot()
        {
            // Camera and button share x 5 and y 3, so the button lands on the screen centre only
            // if the camera's position is used in the conversion.
            new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>().transform.position = new Vector3(5, 3, -10);
            var buttons = Frames.Inactive("menu buttons");
            buttons.AddComponent<SpriteButtonHandler>();
            var go = new GameObject("play", typeof(RectTransform));
            go.transform.SetParent(buttons.transform);
            go.transform.position = new Vector3(5, 3, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(2, 2);
            go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            var button = go.AddComponent<SpriteButton>();
            int hovered = 0, pressed = 0;
            (button.onHover = new UnityEvent()).AddListener(() => hovered++);
            (button.onPress = new UnityEvent()).AddListener(() => pressed++);
            (button.onUpdate, button.onRelease) = (new UnityEvent(), new UnityEvent());
            buttons.SetActive(true);
            var centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // Pixels per world unit for the orthographic camera are screen height over twice the
            // orthographic size. For example, 600 pixels and size 5 give 60.
            float unit = Screen.height / (2f * Camera.main.orthographicSize);
            try
            {
                // 1.25 units right of centre is past the collider's 1 unit half-width, so no hover
                // is expected.
                InputQueue.Move("<Mouse>/position", centre + new Vector2(1.25f * unit, 0));
                EngineLoop.Run(2);
                Assert.Equal(0, hovered);
                InputQueue.Move("<Mouse>/position", centre);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.Run(2);
                Assert.Equal((1, 1), (hovered, pressed));
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
