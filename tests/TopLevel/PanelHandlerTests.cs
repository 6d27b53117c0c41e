/*
 * Checks that PanelHandler, given a hidden panel and a close button through its private fields,
 * opens the panel and moves the content children that come before the "TitleLogo" child down by
 * 2000, leaving the title itself in place. It then checks that the panel closes either from the
 * button's click or from an Escape press and release. One engine frame runs before the first open,
 * so the handler's start-up code has already run when OpenPanel is called.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class PanelHandlerTests
    {
        [Fact]
        public void OpeningShiftsTheContentUpToTheTitleDown2000AndTheCloseButtonOrEscapeClosesThePanel()
        {
            var menu = new GameObject("menu");
            var handler = menu.AddComponent<PanelHandler>();
            var panel = new GameObject("panel");
            panel.transform.SetParent(menu.transform);
            panel.SetActive(false);
            var content = new GameObject("content").transform;
            content.SetParent(panel.transform);
            // Every child starts at local position (5, 10), so a child that moves down by 2000
            // reads (5, -1990) and a child that stays put still reads (5, 10).
            Transform Child(string name) { var t = new GameObject(name).transform; t.SetParent(content); t.localPosition = new Vector3(5, 10); return t; }
            Transform banner = Child("Banner"), title = Child("TitleLogo"), body = Child("Body");
            var close = new GameObject("close").AddComponent<Button>();
            close.transform.SetParent(menu.transform);
            Set(handler, "panel", panel);
            Set(handler, "closeButton", close);
            EngineLoop.Run(1);

            handler.OpenPanel();
            Assert.True(handler.IsPanelOpened());
            Assert.Equal(new Vector3(5, -1990), banner.localPosition);
            Assert.Equal(new Vector3(5, 10), title.localPosition);
            // The content container stays at zero; only its children before the title move.
            Assert.Equal(Vector3.zero, content.localPosition);
            close.onClick.Invoke();
            // The click alone is not asserted on; one frame runs first so the close can take
            // effect.
            EngineLoop.Run(1);
            Assert.False(handler.IsPanelOpened());

            handler.OpenPanel();
            // A release in a frame that runs no fixed step is missed (the check sits in FixedUpdate).
            for (int i = 0; i < 6 && handler.IsPanelOpened(); i++)
            {
                InputQueue.Press("<Keyboard>/escape");
                EngineLoop.Run(1);
                InputQueue.Release("<Keyboard>/escape");
                EngineLoop.Run(1);
            }
            // One more frame lets a close from the last round settle before the check.
            EngineLoop.Run(1);
            Assert.False(handler.IsPanelOpened());
        }
    }
}
