/*
 * Checks the treasure panel. Opening hides the treasure and leaves the rubble at its set
 * positions, with the bodies simulated and still. SpawnTreasure shows the treasure at the position
 * indexed by the static TaskPanel.Treasure and puts a poof there, and HideTreasure hides it again.
 * The static slot is saved and restored and the poof clones are destroyed in finally, since both
 * outlive the panel.
 */
using System.Linq;
using Tests.Prefabs;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using DraggableItem = Prefabs.UI.Task_Panels.Common.DraggableTaskPanel.DraggableItem;

namespace Tests.TopLevel
{
    public class FindTreasureTests
    {
        [Fact]
        public void OpeningPutsTheRubbleBackAndHidesTheTreasureWhichLaterShowsInThisGamesSlotWithAPoof()
        {
            using var kit = new PanelKit();
            var panel = kit.Panel<FindTreasure>(out var go);
            var rubble = Enumerable.Range(0, 5).Select(i => kit.Rect("rubble" + i, go.transform)).ToArray();
            // Rubble pieces sit 50 apart from x 0, so the third piece starts at 100.
            for (int i = 0; i < 5; i++) rubble[i].localPosition = new Vector3(50f * i, 0f);
            Set(panel, "rubble", rubble);
            Set(panel, "rubbleColliders", rubble.Select(r => (Collider2D)r.gameObject.AddComponent<BoxCollider2D>()).ToArray());
            var bodies = rubble.Select(r => r.gameObject.AddComponent<Rigidbody2D>()).ToArray();
            Set(panel, "rubbleBodies", bodies);
            Set(panel, "mouseRigid", kit.Add<Rigidbody2D>("mouse", go.transform));
            Set(panel, "draggableItems", new[] { new DraggableItem(rubble[0], panel) });
            var treasure = kit.Rect("treasure", go.transform).gameObject;
            Set(panel, "treasure", treasure);
            Set(panel, "treasurePositions", new[] { new Vector3(10f, 0f), new Vector3(20f, 5f) });
            Set(panel, "poofPrefab", kit.Keep(new GameObject("poof")));
            Set(panel, "sfx", go.AddComponent<SfxGroup>());
            Set(panel, "mainFrame", kit.Rect("frame", go.transform));
            var round = kit.TaskFor(go);
            round.ToggleInteract();
            // TaskPanel.Treasure is static, so its value is kept for the finally block.
            int treasureSlot = global::Prefabs.UI.Task_Panels.Common.TaskPanel.Treasure;
            try
            {
                Assert.False(treasure.activeSelf);
                Assert.Equal(new Vector3(100f, 0f), rubble[2].localPosition);
                Assert.True(bodies.All(b => b.simulated && b.velocity == Vector2.zero));

                // Slot 1 selects the second position, (20, 5).
                global::Prefabs.UI.Task_Panels.Common.TaskPanel.Treasure = 1;
                panel.SpawnTreasure();
                Assert.True(treasure.activeSelf);
                Assert.Equal(new Vector3(20f, 5f), treasure.transform.localPosition);
                // The poof is found by its name prefix at the same point in world space.
                Assert.Contains(Object.FindObjectsOfType<Transform>(), t => t.name.StartsWith("poof") && t.position == new Vector3(20f, 5f));
                panel.HideTreasure();
                Assert.False(treasure.activeSelf);
                kit.NoErrors();
            }
            finally
            {
                global::Prefabs.UI.Task_Panels.Common.TaskPanel.Treasure = treasureSlot;
                // Instantiated copies carry the (Clone) suffix, which is how the poofs are found.
                foreach (var poof in Object.FindObjectsOfType<Transform>().Where(t => t.name == "poof(Clone)")) Object.DestroyImmediate(poof.gameObject);
            }
        }
    }
}
