/*
 * Checks the reconnect label's dot animation. It starts at the bare word and gains a spaced dot
 * about once a second. After three dots it wraps to a single unspaced dot, and disabling then
 * re-enabling restarts it at the bare word.
 */
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using static Tests.Frames;

namespace Tests.TopLevel
{
    public class MicReconnectTests
    {
        [Fact]
        public void ADotIsAddedEachSecondUpToTheMaximumThenItStartsAgainFromOneAndReenablingResetsIt()
        {
            var holder = new GameObject("reconnect");
            // Inactive while building so the text reference is set before the component enables.
            holder.SetActive(false);
            var reconnect = holder.AddComponent<MicReconnect>();
            var text = new GameObject("text").AddComponent<TextMeshProUGUI>();
            Set(reconnect, "reconnectText", text);
            holder.SetActive(true);
            try
            {
                Assert.Equal("Reconnecting", text.text);
                // The waits total about 1.2, 3.3 and 4.4 s, each clear of a whole second, so every
                // check lands away from a tick.
                Wait(1.2f);
                Assert.Equal("Reconnecting .", text.text);
                Wait(2.1f);
                Assert.Equal("Reconnecting . . .", text.text);
                Wait(1.1f);
                Assert.Equal("Reconnecting.", text.text);

                holder.SetActive(false);
                holder.SetActive(true);
                Assert.Equal("Reconnecting", text.text);
            }
            finally
            {
                Object.DestroyImmediate(holder);
            }
        }
    }
}
