/*
 * Builds a fountain panel by hand, wires its items, anchors, drain, effect and gamepad helper by
 * reflection, then activates it. The one test carries the same panel through a successful drop, a
 * missed drop and the final completion, so each step relies on the progress left by the step
 * before.
 */
using Prefabs.UI.Task_Panels;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Task = Prefabs.UI.Task_Panels.Common.Task;

namespace Tests.Prefabs
{
    public class UnclogFountainTests
    {
        static UnclogFountain_IO Make(out GameObject[] items, out GameObject[] anchors, out Transform drain)
        {
            var root = new GameObject("fountain");
            // The root stays inactive until every field is set, so the panel's Awake and OnEnable
            // are deferred until SetActive(true) and then see the wired arrays rather than empty
            // fields.
            root.SetActive(false);
            var panel = root.AddComponent<UnclogFountain_IO>();
            items = new GameObject[3];
            anchors = new GameObject[3];
            for (int i = 0; i < 3; i++)
            {
                anchors[i] = new GameObject("anchor" + i);
                // Anchors sit at x = 10, 15 and 20, away from the drain at the origin, so a
                // position check shows which anchor an item went back to.
                anchors[i].transform.position = new Vector3(10 + 5 * i, 0, 0);
                items[i] = new GameObject("item" + i);
            }
            drain = new GameObject("drain").transform;
            // The holder is inactive, so the GamepadTaskHelper added to it gets no Awake or
            // OnEnable of its own.
            var helperHolder = new GameObject("gamepad");
            helperHolder.SetActive(false);
            Set(panel, "items", items);
            Set(panel, "_itemAnchor", anchors);
            Set(panel, "drain", drain);
            Set(panel, "poofPrefab", new GameObject("poof"));
            Set(panel, "gamepadTaskHelper", helperHolder.AddComponent<GamepadTaskHelper>());
            root.SetActive(true);
            return panel;
        }

        [Fact]
        public void ItemsDroppedInTheDrainVanishAndTheLastOneCompletesTheTaskWhileAMissedDropSendsAllBack()
        {
            var panel = Make(out var items, out var anchors, out var drain);
            var task = panel.GetComponent<Task>();
            // Activation has already moved each item onto its anchor.
            Assert.Equal(anchors[2].transform.position, items[2].transform.position);

            // One unit from the drain counts as in it: the item is hidden, returned to its anchor
            // and progress becomes 1.
            items[0].transform.position = drain.position + new Vector3(1, 0, 0);
            panel.PickUpItem(items[0]);
            panel.ReleaseItem(items[0]);
            Assert.False(items[0].activeSelf);
            Assert.Equal(anchors[0].transform.position, items[0].transform.position);
            Assert.Equal(1, task.Progress);

            // Two units away is a miss, and the miss sends every item back to its anchor,
            // including item 2, which was placed on the drain but never dropped.
            items[1].transform.position = drain.position + new Vector3(2, 0, 0);
            items[2].transform.position = drain.position;
            panel.PickUpItem(items[1]);
            panel.ReleaseItem(items[1]);
            Assert.True(items[1].activeSelf);
            Assert.Equal(anchors[1].transform.position, items[1].transform.position);
            Assert.Equal(anchors[2].transform.position, items[2].transform.position);

            // HandleTask is called directly on items already on the drain, and the task completes
            // only with the last remaining item.
            items[1].transform.position = items[2].transform.position = drain.position;
            panel.HandleTask(items[1]);
            Assert.False(task.IsComplete);
            panel.HandleTask(items[2]);
            Assert.True(task.IsComplete);
            Assert.Equal(2, task.Progress);
        }
    }
}
