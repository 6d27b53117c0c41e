/*
 * Checks the GetMap panel. Pressing the map shrinks it to zero scale and disables its trigger. A
 * filled bar then animates from 0 to 1, and the task completes once the bar is full.
 */
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class GetMapTests
    {
        [Fact]
        public void PressingTheMapPoofsItAndFillsTheBarWhichCompletesTheTaskAndLaterPressesAreIgnored()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<GetMap>(out var go);
            var map = kit.Rect("map", go.transform, 50, 50);
            map.localPosition = new Vector3(30f, 40f);
            var trigger = map.gameObject.AddComponent<EventTrigger>();
            Set(panel, "map", map.gameObject);
            Set(panel, "mapArea", kit.Rect("area", go.transform));
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var bar = kit.Image("bar", go.transform);
            bar.type = Image.Type.Filled;
            bar.fillAmount = 0f;
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // The short wait after opening shows that opening leaves the map where it was placed.
            Frames.Wait(0.1f);
            Assert.Equal(new Vector3(30f, 40f), map.localPosition);
            trigger.OnPointerDown(new PointerEventData(null));
            Assert.Equal(Vector3.zero, map.localScale);
            // The disabled trigger is what the test relies on for later presses to have no effect.
            Assert.False(trigger.enabled);
            // At 0.2 seconds the bar must be only partly filled, which shows it fills over time
            // rather than at once; by 0.7 seconds it is full.
            Frames.Wait(0.2f);
            Assert.InRange(bar.fillAmount, 0.1f, 0.9f);
            Frames.Wait(0.5f);
            Assert.Equal(1f, bar.fillAmount);
            Assert.True(task.IsComplete);
            Assert.True(round.IsCompleted);
            kit.NoErrors();
        }
    }
}
