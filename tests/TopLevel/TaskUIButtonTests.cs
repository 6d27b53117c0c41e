/*
 * Checks TaskUIButton's colour feedback by driving the Input System mouse and stepping engine
 * frames. The mouse hovers, then presses, then leaves. The button's image should tint to the hover
 * colour, then to the press colour, then return to the image's own colour. The left button is
 * released in a finally block so a held press does not carry into later tests.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TaskUIButtonTests
    {
        [Fact]
        public void TheButtonTintsForHoverAndPressUnderThePointerAndGoesBackToItsColourWhenItLeaves()
        {
            // The object stays inactive until the hover and press colours are set, so the button
            // is never active without them.
            var go = Frames.Inactive("task button");
            go.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 50);
            go.transform.position = new Vector3(200, 200);
            var image = go.AddComponent<Image>();
            image.color = Color.gray;
            var button = go.AddComponent<TaskUIButton>();
            Set(button, "hoverColor", Color.yellow);
            Set(button, "pressColor", Color.red);
            go.SetActive(true);
            try
            {
                // The 100×50 rect centred at (200, 200) spans x 150–250 and y 175–225, so (230,
                // 210) is inside it.
                InputQueue.Move("<Mouse>/position", new Vector2(230, 210));
                EngineLoop.Run(1);
                Assert.Equal(Color.yellow, image.color);
                InputQueue.Press("<Mouse>/leftButton");
                EngineLoop.Run(1);
                Assert.Equal(Color.red, image.color);
                // At x = 400 the pointer is outside the rect even with the button still held, and
                // the image must go back to grey.
                InputQueue.Move("<Mouse>/position", new Vector2(400, 210));
                EngineLoop.Run(1);
                Assert.Equal(Color.gray, image.color);
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
