/*
 * Checks the duck pond task. Ducks spawn from a prefab along a move track, each wearing an
 * accessory pattern, and the task is complete once a clicked duck's pattern matches the poster
 * duck's. Duck builds a duck with three accessory images and one event trigger entry, and a click
 * is simulated by invoking that entry's callback. The PanelKit keeps the created objects and is
 * disposed at the end of the test.
 */
using System.Linq;
using Handlers.GameHandlers.TaskHandlers;
using Tests.Prefabs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Handlers
{
    public class DuckPond_IOTests
    {
        [Fact]
        public void ThePondSpawnsThreeDifferentDucksAndOnlyClickingOneDressedLikeThePosterDoesTheTask()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("audio")).AddComponent<AudioManager>();
            var panel = kit.Panel<DuckPond_IO>(out var go);
            DuckPond_IO_Duck Duck(string name)
            {
                var duck = kit.Keep(new GameObject(name)).AddComponent<DuckPond_IO_Duck>();
                duck.accessoryImages = Enumerable.Range(0, 3).Select(i => Parts.Child(duck, "accessory" + i).AddComponent<Image>()).ToArray();
                duck.eventTrigger = duck.gameObject.AddComponent<EventTrigger>();
                duck.eventTrigger.triggers.Add(new EventTrigger.Entry());
                duck.moveDuration = 0.5f;
                return duck;
            }
            panel.duckPrefab = Duck("duck");
            panel.posterDuck = Duck("poster");
            panel.spawnPoint = kit.Rect("spawn");
            panel.moveTracks = new[] { new DuckPond_IO.MoveTrack { startPoint = kit.Rect("start"), middlePoint = kit.Rect("middle"), endPoint = kit.Rect("end") } };
            // With a 0.1 s spawn interval and 0.5 s moves, the one-second wait is enough for three
            // ducks to be present.
            panel.spawnInterval = 0.1f;
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            kit.TaskFor(go).ToggleInteract();
            DuckPond_IO_Duck[] Ducks() => go.GetComponentsInChildren<DuckPond_IO_Duck>();
            // The poster's pattern is read once here and compared with each spawned duck's
            // pattern.
            string target = panel.posterDuck.GetAccessory();

            Frames.Wait(1f);
            Assert.Equal(3, Ducks().Length);
            // The three ducks on screen wear three different patterns.
            Assert.Equal(3, Ducks().Select(d => d.GetAccessory()).Distinct().Count());
            // A duck not dressed like the poster swims off when clicked; after its third crossing another takes its place.
            for (int rounds = 0; !Ducks().Any(d => d.GetAccessory() == target) && rounds < 8; rounds++)
            {
                // The first wrong duck is clicked three times, with a 0.6 s wait after each click,
                // longer than its 0.5 s move. The task must still be incomplete afterwards. There
                // are at most eight rounds.
                var wrong = Ducks()[0];
                for (int i = 0; i < 3; i++)
                {
                    wrong.eventTrigger.triggers[0].callback.Invoke(null);
                    Frames.Wait(0.6f);
                }
                Assert.False(go.GetComponent<Task>().IsComplete);
            }
            // Clicking a duck whose pattern matches the poster completes the task at once.
            Ducks().First(d => d.GetAccessory() == target).eventTrigger.triggers[0].callback.Invoke(null);
            Assert.True(go.GetComponent<Task>().IsComplete);
            kit.NoErrors();
        }
    }
}
