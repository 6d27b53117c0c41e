/*
 * Deals a Birdwatcher to the local player of a RoleStage, adds a camera tagged MainCamera at size
 * 5, and presses the zoom button read from the role's private button field before and after a
 * meeting starts.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class BirdwatcherTests
    {
        [Fact]
        public void ADealtBirdwatchersZoomWidensTheCameraUntilAMeetingThenCoolsDown()
        {
            using var stage = new RoleStage("birdwatcher-room", 1);
            var camera = new GameObject("main camera") { tag = "MainCamera" }.AddComponent<Camera>();
            // 5 is the unzoomed size that the meeting must restore.
            camera.orthographicSize = 5f;
            var birdwatcher = stage.DealRoles<Birdwatcher>(RoleType.Birdwatcher, RoleType.Duck);
            var zoom = (UICooldownButton)Get(birdwatcher, "button");

            RoleStage.Press(zoom);
            Assert.Equal(Birdwatcher.ZoomedSize, camera.orthographicSize);

            // A meeting start restores size 5, and the press right after it shows the zoom is
            // cooling down.
            birdwatcher.OnMeetingStart(stage.Players[1].UserID);
            Assert.Equal(5f, camera.orthographicSize);
            // The zoom cools down: pressed again at once, the camera stays.
            RoleStage.Press(zoom);
            Assert.Equal(5f, camera.orthographicSize);
            Assert.Empty(stage.Errors);
        }
    }
}
