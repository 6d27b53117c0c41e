/*
 * Tests a Joystick placed on a canvas without a hand stick. After one frame the joystick object
 * has switched itself off. Its background rests at the fixed anchored position (-98, 44), with
 * full alpha and a handle range of 10. A drag to a point to the right of the background then
 * steers fully right: horizontal 1, vertical 0 and direction right.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class JoystickTests
    {
        [Fact]
        public void WithoutAHandStickTheJoystickRestsAtItsFixedPlaceAndADragToTheRightSteersRight()
        {
            var scene = new GameObject("scene");
            var camera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.transform.SetParent(scene.transform);
            var canvas = Parts.Child(scene.transform, "canvas");
            canvas.AddComponent<RectTransform>();
            canvas.AddComponent<Canvas>();
            canvas.AddComponent<CanvasScaler>();
            var go = Frames.Inactive("joystick");
            go.transform.SetParent(canvas.transform);
            go.AddComponent<RectTransform>();
            go.AddComponent<CanvasGroup>();
            var stick = go.AddComponent<Joystick>();
            // The background is 100 by 100, and the handle is its child, so the handle moves with
            // it.
            var background = Parts.Child(stick, "background").AddComponent<RectTransform>();
            background.sizeDelta = new Vector2(100f, 100f);
            Set(stick, "background", background);
            Set(stick, "handle", Parts.Child(background, "handle").AddComponent<RectTransform>());
            go.SetActive(true);
            try
            {
                // One frame runs the joystick's start-up, after which the background is placed and
                // the object is inactive.
                EngineLoop.RunFrame();
                Assert.False(go.activeSelf);
                Assert.Equal(new Vector2(-98f, 44f), background.anchoredPosition);
                Assert.Equal(1f, go.GetComponent<CanvasGroup>().alpha);
                Assert.Equal(10f, stick.HandleRange);

                // The point is converted through the main camera and lies 30 units straight right
                // of the background's centre, so the vertical input stays 0.
                Vector2 right = RectTransformUtility.WorldToScreenPoint(camera, background.position + new Vector3(30f, 0f));
                stick.OnDrag(new PointerEventData(null) { position = right });
                Assert.Equal(1f, stick.Horizontal);
                Assert.Equal(0f, stick.Vertical);
                Assert.Equal(Vector2.right, stick.Direction);
            }
            finally { Object.DestroyImmediate(scene); }
        }
    }
}
