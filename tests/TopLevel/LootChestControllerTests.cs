/*
 * Drives the loot panel controller end to end: a connector object carrying an AudioSource, and a
 * panel with a two-box reward grid and one chest animator per box, with private fields wired by
 * name through Set. The first test calls open, pick and close in order and checks the grid and
 * chest animator states after each call. The second checks that a pick is still recorded when no
 * Connector exists, with only a camera tagged MainCamera beside the panel. Both destroy their
 * objects in finally, so later tests start without them.
 */
using Objects;
using Sydevia.ApplicationCore.Controller;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LootChestControllerTests
    {
        [Fact]
        public void OpeningShowsAChestPerBoxOnlyTheFirstPickSettlesTheOthersAndClosingHidesThem()
        {
            var connectorObject = new GameObject("connector");
            // The isPlaying check after opening reads this AudioSource, which shares its
            // GameObject with the Connector.
            var source = connectorObject.AddComponent<AudioSource>();
            connectorObject.AddComponent<Connector>();
            var panel = new GameObject("loot panel");
            try
            {
                var controller = panel.AddComponent<LootChestController>();
                var gridAnimator = panel.AddComponent<Animator>();
                var grid = Parts.Child(controller, "grid").AddComponent<RewardGrid>();
                grid.lootboxes = new[] { Parts.Child(grid, "box 0"), Parts.Child(grid, "box 1") };
                var chests = new Animator[2];
                for (int i = 0; i < 2; i++)
                {
                    chests[i] = Parts.Child(controller, "chest " + i).AddComponent<Animator>();
                    // Chests start inactive, so the later check proves that OpenLootPanel is what
                    // activates each one.
                    chests[i].gameObject.SetActive(false);
                }
                // Set writes private fields by name, so these strings must match the controller's
                // field names exactly.
                Set(controller, "RewardGridAnimator", gridAnimator);
                Set(controller, "LootChestAnimator", chests);
                Set(controller, "RewardGridContainer", grid);
                controller.ChestClips = new[] { new AudioClip { samples = 44100 }, new AudioClip { samples = 44100 }, new AudioClip { samples = 44100 } };

                controller.OpenLootPanel();
                Assert.True(gridAnimator.GetCurrentAnimatorStateInfo(0).IsName("Open"));
                Assert.All(chests, c => Assert.True(c.gameObject.activeSelf && c.GetCurrentAnimatorStateInfo(0).IsName("Open")));
                Assert.True(source.isPlaying);

                // Picking chest 1 snaps the unchosen chest 0 to ImmediateIdle while the chosen
                // chest stays in Open.
                controller.ChoseChest(1);
                Assert.True(chests[0].GetCurrentAnimatorStateInfo(0).IsName("ImmediateIdle"));
                Assert.True(chests[1].GetCurrentAnimatorStateInfo(0).IsName("Open"));
                // A second pick is ignored: chest 1 is still in Open, so only the first ChoseChest
                // call settles the chests.
                controller.ChoseChest(0);
                Assert.True(chests[1].GetCurrentAnimatorStateInfo(0).IsName("Open"));

                // Closing plays CloseLootPanel on the grid animator, deactivates every chest and
                // returns the chosen chest to Idle.
                controller.CloseLootPanel();
                Assert.True(gridAnimator.GetCurrentAnimatorStateInfo(0).IsName("CloseLootPanel"));
                Assert.All(chests, c => Assert.False(c.gameObject.activeSelf));
                Assert.True(chests[1].GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            }
            finally
            {
                // This runs even when an assertion throws, so a failed run leaves neither object
                // in the scene.
                Object.DestroyImmediate(panel);
                Object.DestroyImmediate(connectorObject);
            }
        }

        [Fact]
        public void WithoutAConnectorThePickIsStillTaken()
        {
            // No Connector is created here; the only other object is a Camera on a GameObject
            // tagged MainCamera.
            var camera = new GameObject("camera") { tag = "MainCamera" }.AddComponent<Camera>();
            var panel = new GameObject("loot panel");
            try
            {
                var controller = panel.AddComponent<LootChestController>();
                var grid = Parts.Child(controller, "grid").AddComponent<RewardGrid>();
                grid.lootboxes = new[] { Parts.Child(grid, "box 0"), Parts.Child(grid, "box 1") };
                // Unlike in the first test, these chests are left active from creation.
                var chests = new[] { Parts.Child(controller, "chest 0").AddComponent<Animator>(), Parts.Child(controller, "chest 1").AddComponent<Animator>() };
                Set(controller, "RewardGridAnimator", panel.AddComponent<Animator>());
                Set(controller, "LootChestAnimator", chests);
                Set(controller, "RewardGridContainer", grid);
                controller.ChestClips = new[] { new AudioClip { samples = 44100 }, new AudioClip { samples = 44100 }, new AudioClip { samples = 44100 } };

                controller.OpenLootPanel();
                controller.ChoseChest(1);
                Assert.True(chests[0].GetCurrentAnimatorStateInfo(0).IsName("ImmediateIdle"));
                // Get reads the private choseChest field, which holds the picked index, 1.
                Assert.Equal(1, Get(controller, "choseChest"));
            }
            finally
            {
                Object.DestroyImmediate(panel);
                Object.DestroyImmediate(camera.gameObject);
            }
        }
    }
}
