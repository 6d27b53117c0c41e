/*
 * Checks the wall contact events of a player between two side walls on the Walls layer, at x 0 and
 * x 6, raised to y 500. Each push sets a horizontal velocity and runs 60 frames. The first contact
 * raises nothing, and every later one reports the side the wall lies on.
 */
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;

namespace Tests.TopLevel
{
    public class WallCollisionCheckHandlerTests
    {
        static GameObject Wall(float x)
        {
            var wall = new GameObject("wall") { layer = LayerMask.NameToLayer("Walls") };
            wall.transform.position = new Vector3(x, 500f, 0f);
            // One unit wide and four tall, so a player at the same height meets its side.
            wall.AddComponent<BoxCollider2D>().size = new Vector2(1f, 4f);
            return wall;
        }

        static void Push(Rigidbody2D body, float speed)
        {
            body.velocity = new Vector2(speed, 0f);
            EngineLoop.Run(60);
        }

        [Fact]
        public void ASideWallMetAfterLeavingAContactTellsWhichSideItIsOnButTheFirstContactDoesNot()
        {
            GameObject left = Wall(0f), right = Wall(6f);
            var player = new GameObject("player");
            // Away from what other tests leave about the origin.
            player.transform.position = new Vector3(3f, 500f, 0f);
            player.AddComponent<BoxCollider2D>();
            var body = player.AddComponent<Rigidbody2D>();
            body.gravityScale = 0f;
            var check = player.AddComponent<WallCollisionCheckHandler>();
            var sides = new List<PlayableEntity.FacingDirection>();
            check.OnWallEnter += sides.Add;
            try
            {
                // The first push reaches the left wall from no earlier contact, so no side is
                // reported.
                Push(body, -10f);
                Assert.Empty(sides);
                // Going right leaves the left wall and meets the right one, reported as East;
                // coming back is then reported as West.
                Push(body, 10f);
                Assert.Equal(new[] { PlayableEntity.FacingDirection.East }, sides);
                Push(body, -10f);
                Assert.Equal(new[] { PlayableEntity.FacingDirection.East, PlayableEntity.FacingDirection.West }, sides);
            }
            finally
            {
                foreach (var obj in new[] { left, right, player }) Object.DestroyImmediate(obj);
            }
        }
    }
}
