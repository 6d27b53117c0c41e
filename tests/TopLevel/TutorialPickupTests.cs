/*
 * Checks a tutorial pickup through real physics. A trigger collider with a visual child sits at
 * the origin, and a kinematic player body starts five units away and is then moved onto it. On
 * contact the player is expected to take the pickup's name as its tag and the tutorial game mode
 * handler to advance one step. The pickup should also hide, disable its trigger and destroy itself
 * about a second later.
 */
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class TutorialPickupTests
    {
        [Fact]
        public void ThePlayerReachingATutorialPickupTagsItselfMovesTheTutorialOnAndThePickupVanishes()
        {
            var pickupObject = Frames.Inactive("tutorial egg");
            var pickup = pickupObject.AddComponent<TutorialPickup>();
            var area = pickupObject.AddComponent<BoxCollider2D>();
            area.isTrigger = true;
            var visual = new GameObject("visual");
            visual.transform.SetParent(pickupObject.transform);
            Set(pickup, "pickupCollider", area);
            Set(pickup, "pickupVisualObject", visual);
            // The pickup is built inactive and activated only once its collider and visual are
            // set.
            pickupObject.SetActive(true);

            var walker = Frames.Inactive("walker");
            walker.transform.position = new Vector3(5f, 0f, 0f);
            walker.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            walker.AddComponent<BoxCollider2D>();
            var player = walker.AddComponent<PlayerController>();
            player.enabled = false;
            walker.AddComponent<WaypointReachedTrigger>();
            walker.SetActive(true);
            // Read before contact so the assertion checks an advance of exactly one rather than a
            // fixed step number.
            int step = TutorialGameModeHandler.Instance.CurrentStep;
            try
            {
                // Two frames apart first, so the contact counts as a fresh entry when the walker
                // is moved onto the pickup.
                EngineLoop.Run(2);
                walker.transform.position = Vector3.zero;
                EngineLoop.Run(2);
                Assert.Equal("tutorial egg", player.SteamTag);
                Assert.Equal(step + 1, TutorialGameModeHandler.Instance.CurrentStep);
                Assert.False(pickup.IsVisible());
                Assert.False(area.enabled);
                Frames.Wait(1.1f);
                // Unity's overloaded equality reports a destroyed component as null.
                Assert.True(pickup == null);
            }
            finally
            {
                Object.DestroyImmediate(walker);
                if (pickup != null) Object.DestroyImmediate(pickupObject);
                Object.DestroyImmediate(TutorialGameModeHandler.Instance.gameObject);
            }
        }
    }
}
