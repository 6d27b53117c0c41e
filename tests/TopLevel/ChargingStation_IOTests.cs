/*
 * Builds a ChargingStation_IO panel by hand: a needle with a tip point, one target area with a box
 * collider, a power meter and its background, then opens it as a task. The panel's private
 * TargetArea type is filled by reflection. The test checks that nothing charges before the button
 * press, that the meter grows once the needle runs, and that two targets' worth of charge
 * completes and hides the panel.
 */
using System;
using System.Reflection;
using Prefabs.UI.Task_Panels.Common;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class ChargingStation_IOTests
    {
        [Fact]
        public void AfterThePressTheNeedleChargesTheMeterOnEachTargetItCrossesAndEnoughChargeCompletesTheTask()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<ChargingStation_IO>(out var go);
            var needle = kit.Rect("needle", go.transform, 10, 10);
            var tip = kit.Rect("tip", needle, 1, 1);
            // With the needle unrotated, the tip at y 100 lies inside the target's 60 by 60 box
            // centred at y 80, which spans y 50 to 110.
            tip.localPosition = new Vector3(0, 100);
            var target = kit.Rect("target", go.transform, 60, 60);
            target.localPosition = new Vector3(0, 80);
            target.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
            // TargetArea is a private nested type, so its instance and fields are reached through
            // reflection.
            Type areaType = typeof(ChargingStation_IO).GetNestedType("TargetArea", BindingFlags.NonPublic);
            object area = Activator.CreateInstance(areaType);
            areaType.GetField("collider").SetValue(area, target.GetComponent<Collider2D>());
            areaType.GetField("angleMax").SetValue(area, 360f);
            // targetAreas expects an array of that nested type, so the array is made with
            // Array.CreateInstance rather than object[].
            var areas = Array.CreateInstance(areaType, 1);
            areas.SetValue(area, 0);
            Set(panel, "targetAreas", areas);
            Set(panel, "needle", needle);
            Set(panel, "needleTriggerPoint", tip);
            Set(panel, "needleSpeedIncreaseMultiplier", 1f);
            var background = kit.Rect("meter background", go.transform, 10, 300);
            Set(panel, "PowerMeterBG", background);
            var meter = kit.Rect("meter", go.transform, 10, 50);
            Set(panel, "PowerMeter", meter);
            // The field is a byte, so the value must be cast to one for the reflective set.
            Set(panel, "NumberOfTargetsToWin", (byte)2);
            Set(panel, "sfx", new FastSFXGroup());
            var button = kit.Rect("pressed", go.transform).gameObject;
            button.SetActive(false);
            Set(panel, "pressedButton", button);
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            var task = go.GetComponent<Task>();

            // A second without the press leaves the meter at height 0 even with the tip on the
            // target.
            Assert.Equal(0f, meter.sizeDelta.y);
            Frames.Wait(1f);
            Assert.Equal(0f, meter.sizeDelta.y);

            panel.ButtonPressed();
            Assert.True(button.activeSelf);
            Frames.Wait(1f);
            Assert.True(meter.sizeDelta.y > 0f);
            Assert.False(task.IsComplete);
            // By 3.5 s after the press the task is complete and hidden, and the meter is at least
            // 600 high, twice the 300-high background.
            Frames.Wait(2.5f);
            Assert.True(task.IsComplete);
            Assert.False(go.activeInHierarchy);
            Assert.True(meter.sizeDelta.y >= 600f);
            kit.NoErrors();
        }
    }
}
