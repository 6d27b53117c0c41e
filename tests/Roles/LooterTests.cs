/*
 * Checks the Looter's drag. A body laid with stage.Body is picked up only when within reach,
 * follows the looter's x each frame while dragged, and blocks the kill button until a second press
 * drops it and starts the drag button's cooldown. The game is started and a BodyPool object is
 * made before any body is laid.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    public class LooterTests
    {
        [Fact]
        public void ADealtLooterDragsTheBodyInReachWithItAndCannotKillUntilItDropsIt()
        {
            using var stage = new RoleStage("looter-room", 1);
            var looter = stage.DealRoles<Looter>(RoleType.Looter, RoleType.Goose);
            stage.Game.StartGame();
            new GameObject("body pool").AddComponent<BodyPool>();
            var drag = (UICooldownButton)Get(looter, "dragButton");
            var kill = (UICooldownButton)looter.GetKillButton();
            // The looter stands at x 0 and the goose at 20.
            stage.Place(0, 20);

            // No body in reach: nothing is dragged.
            var body = stage.Body(3);
            RoleStage.Press(drag);
            Assert.False(looter.isDragging);

            body.transform.position = new Vector3(0.5f, 0, 0);
            RoleStage.Press(drag);
            Assert.True(looter.isDragging);
            Assert.Same(stage.Local, body.DraggedBy);
            Assert.False(kill.Interactable);

            // After the looter moves to x 6, one frame is enough for the dragged body to be at x 6
            // too.
            stage.Place(6, 20);
            EngineLoop.RunFrame();
            Assert.Equal(6f, body.transform.position.x);

            // The second press drops it; the drag button then cools down.
            RoleStage.Press(drag);
            Assert.False(looter.isDragging);
            Assert.False(body.isBeingDragged);
            // IsReady false means the drop started the drag button's cooldown.
            Assert.False(drag.IsReady);
            Assert.Empty(stage.Errors);
        }
    }
}
