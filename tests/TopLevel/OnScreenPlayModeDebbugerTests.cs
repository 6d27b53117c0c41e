/*
 * Checks the on-screen log panel. While off it shows nothing. Once enabled it moves on screen and
 * shows only messages containing "LOG_", dropping the marker and anything before it, with the
 * newest first and fewer than ten lines. Disabling clears the text and moves the panel to x -2000.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class OnScreenPlayModeDebbugerTests
    {
        [Fact]
        public void OnlyLogLinesGoOnScreenNewestFirstAndAtMostTenWhileTheLoggerIsOn()
        {
            var go = new GameObject("debugger", typeof(RectTransform));
            var debugger = go.AddComponent<OnScreenPlayModeDebbuger>();
            debugger.text = new GameObject("text").AddComponent<Text>();
            debugger.text.text = "";
            // One frame lets the debugger start before anything is logged.
            EngineLoop.RunFrame();
            try
            {
                Debug.Log("LOG_off");
                Assert.Equal("", debugger.text.text);

                debugger.Enable();
                Assert.Equal(new Vector3(647.5f, 360), go.GetComponent<RectTransform>().position);
                Debug.Log("plain line");
                Debug.Log("state LOG_one");
                Debug.LogWarning("LOG_two");
                // The plain line is skipped, "state LOG_one" becomes "one", and a warning counts
                // like a log.
                Assert.Equal("two\none", debugger.text.text);
                for (int i = 3; i <= 12; i++) Debug.Log("LOG_" + i);
                var lines = debugger.text.text.TrimEnd('\n').Split('\n');
                // Twelve marked lines were logged, but fewer than ten are kept, with the newest
                // ("12") on top.
                Assert.True(lines.Length < 10);
                Assert.Equal("12", lines[0]);

                debugger.Disable();
                Assert.Equal("", debugger.text.text);
                Assert.Equal(-2000f, go.GetComponent<RectTransform>().position.x);
            }
            finally { Application.logMessageReceived -= debugger.Log; }
        }
    }
}
