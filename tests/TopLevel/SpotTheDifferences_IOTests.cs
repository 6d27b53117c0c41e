/*
 * Drives the spot-the-differences panel end to end through a simulated mouse. Five detail pairs
 * are built by reflection on the panel's private nested pair type, and the panel's private fields
 * are wired before the task is opened. The test expects three of the five left details to be
 * shown. A click far from any detail and clicks near two shown details must leave the task open.
 * The third shown detail, clicked on its right-hand twin 600 units across, must complete it.
 */
using System;
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.TopLevel
{
    public class SpotTheDifferences_IOTests
    {
        [Fact]
        public void OpenedThePicturesShowTheDifferencesAndClickingNearEachSpotsItUntilTheLastCompletesTheTask()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("canvas")).AddComponent<Canvas>();
            var panel = kit.Panel<SpotTheDifferences_IO>(out var go);
            // The pair type is nested and non-public, so it is looked up by name and built with
            // Activator. The array is created with that exact element type so reflection can
            // assign it to the panel's field.
            var pairType = typeof(SpotTheDifferences_IO).GetNestedType("DetailsPair", System.Reflection.BindingFlags.NonPublic);
            var pairs = Array.CreateInstance(pairType, 5);
            var left = new TaskSpotDetail[5];
            for (int i = 0; i < 5; i++)
            {
                TaskSpotDetail Detail(string name, float x)
                {
                    var detail = kit.Add<TaskSpotDetail>(name, go.transform);
                    // Left details sit at x 100, 160 … 340 and right ones at 700 … 940, so each
                    // right detail is its left twin moved 600 along x. The last click relies on
                    // this offset.
                    detail.transform.position = new Vector3(x, 300);
                    Set(detail, "detailImage", detail.gameObject.AddComponent<Image>());
                    return detail;
                }
                var pair = Activator.CreateInstance(pairType);
                Set(pair, "leftDetail", left[i] = Detail("left" + i, 100 + 60 * i));
                Set(pair, "rightDetail", Detail("right" + i, 700 + 60 * i));
                pairs.SetValue(pair, i);
            }
            Set(panel, "background", kit.Image("background", go.transform));
            Set(panel, "mainImages", new[] { kit.Image("left picture", go.transform), kit.Image("right picture", go.transform) });
            Set(panel, "allDetails", pairs);
            Set(panel, "mainCanvas", kit.Rect("pictures", go.transform));
            Set(panel, "gamepadCursor", kit.Cursor());
            Set(panel, "sfx", new[] { new AudioClip(), new AudioClip() });
            // Both ranges allow two or three differences per side. The test then expects exactly
            // three left details to be active.
            Set(panel, "leftPossibleDiff", new MinMaxRangeInt(2, 3));
            Set(panel, "rightPossibleDiff", new MinMaxRangeInt(2, 3));
            // With a 20 unit margin, the click 15 units right of the first shown detail is inside
            // the margin. The click at x 40 is 60 units from the nearest detail at x 100, so it is
            // outside.
            Set(panel, "marginInputDistance", 20f);
            kit.TaskFor(go).ToggleInteract();
            EngineLoop.Run(1);
            var task = go.GetComponent<Task>();
            // Press and release happen on separate frames so the panel sees each edge of the
            // click.
            void Click(Vector2 at) { InputQueue.Move("<Mouse>/position", at); InputQueue.Press("<Mouse>/leftButton"); EngineLoop.Run(1); InputQueue.Release("<Mouse>/leftButton"); EngineLoop.Run(1); }
            try
            {
                var shown = left.Where(d => d.gameObject.activeSelf).ToArray();
                Assert.Equal(3, shown.Length);
                Click(new Vector2(40, 300));
                Click((Vector2)shown[0].transform.position + new Vector2(15, 0));
                Click((Vector2)shown[1].transform.position);
                Assert.False(task.IsComplete);
                Click((Vector2)shown[2].transform.position + new Vector2(600, 0));
                Assert.True(task.IsComplete);
                kit.NoErrors();
            }
            finally { InputQueue.Release("<Mouse>/leftButton"); EngineLoop.RunFrame(); }
        }
    }
}
