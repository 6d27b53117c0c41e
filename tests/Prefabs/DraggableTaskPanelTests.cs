/*
 * Checks that enabling RiggedBallIntoBasket_IO sets gravity to zero on the Rigidbody2D bodies
 * directly under the panel's "Physics Objects" child, while a body nested one level deeper keeps
 * its own gravity scale.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Prefabs
{
    public class DraggableTaskPanelTests
    {
        [Fact]
        public void OffMobileThePanelsPhysicsBodiesFloatOthersKeepTheirGravity()
        {
            var go = new GameObject("panel");
            // Kept inactive so the panel added below does not wake before its mainFrame is set;
            // activating it then runs the panel's startup.
            go.SetActive(false);
            var physics = new GameObject("Physics Objects").transform;
            physics.SetParent(go.transform);
            var ball = new GameObject("ball").AddComponent<Rigidbody2D>();
            ball.transform.SetParent(physics);
            ball.gravityScale = 2f;
            var deeper = new GameObject("deeper").AddComponent<Rigidbody2D>();
            deeper.transform.SetParent(ball.transform);
            deeper.gravityScale = 3f;

            var panel = go.AddComponent<RiggedBallIntoBasket_IO>();
            Set(panel, "mainFrame", new GameObject("frame", typeof(RectTransform)).GetComponent<RectTransform>());
            go.SetActive(true);

            // Only the direct children of "Physics Objects" are the panel's bodies.
            Assert.Equal(0f, ball.gravityScale);
            Assert.Equal(3f, deeper.gravityScale);
        }
    }
}
