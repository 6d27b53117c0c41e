/*
 * Checks that the event icon keeps its sprite while both the set event and
 * ConfigManager.NextEventTime lie ahead, and drops it on the next frame once either one is in the
 * past.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class EventTimeHandlerTests
    {
        [Fact]
        public void TheEventIconStaysWhileTheEventIsAheadAndClearsWhenItStartsOrNoneIsScheduled()
        {
            GameObject go = Frames.Inactive("eventTime");
            var handler = Parts.Fill(go.AddComponent<EventTimeHandler>());
            go.SetActive(true);
            var icon = (Image)Get(handler, "eventImage");
            Sprite sprite = Parts.Picture();
            ConfigManager.NextEventTime = DateTime.UtcNow.AddHours(2);
            try
            {
                handler.SetEvent(DateTime.UtcNow.AddHours(1), sprite);
                EngineLoop.Run(3);
                Assert.Same(sprite, icon.sprite);

                // Moving NextEventTime into the past clears the icon within one frame.
                ConfigManager.NextEventTime = DateTime.UtcNow.AddHours(-1);
                EngineLoop.Run(1);
                Assert.Null(icon.sprite);

                ConfigManager.NextEventTime = DateTime.UtcNow.AddHours(2);
                // An event that has already started still shows its sprite at once, then loses it
                // after one frame.
                handler.SetEvent(DateTime.UtcNow.AddSeconds(-1), sprite);
                Assert.Same(sprite, icon.sprite);
                EngineLoop.Run(1);
                Assert.Null(icon.sprite);
            }
            finally
            {
                ConfigManager.NextEventTime = DateTime.MinValue;
                Object.DestroyImmediate(go);
            }
        }
    }
}
