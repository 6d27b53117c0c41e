/*
 * Checks how BodyHandler drags and drops a body: its layer, its target opacity and the
 * dying-from-environment flag. A BodyPool in ragdoll mode supplies the hidden and shown opacities.
 * The body object starts inactive with its renderers wired by reflection, and it begins on layer
 * 15. One EntityReference acts as the dragger throughout. Several drag-and-drop cycles check how
 * each drop restores the layer and chooses the opacity.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class BodyHandlerTests
    {
        [Fact]
        public void ADraggedBodyLeavesItsLayerAndIsDroppedHalfHiddenButShownWhenTheEnvironmentKillsIt()
        {
            // The pool is the source of the hidden and shown opacity values the drops are compared
            // against.
            var pool = new GameObject("pool").AddComponent<BodyPool>();
            pool.isRagdollLevel = true;
            var go = new GameObject("body");
            go.SetActive(false);
            // Layer 15 is the body's resting layer. Dropping the body must put it back here.
            go.layer = 15;
            var body = go.AddComponent<BodyHandler>();
            Set(body, "bodyRenderer", go.AddComponent<SpriteRenderer>());
            Set(body, "bloodAndBonesRenderer", new GameObject("blood").AddComponent<SpriteRenderer>());
            var dragger = new EntityReference(null);
            try
            {
                // A DUMMY body refuses to be dragged, and isBeingDragged stays false.
                body.bodyType = BodyType.DUMMY;
                body.StartDraggingBody(dragger);
                Assert.False(body.isBeingDragged);

                body.bodyType = BodyType.Body;
                body.StartDraggingBody(dragger);
                // While dragged, the body moves to layer 2 and fades to 0.5 opacity.
                Assert.True(body.isBeingDragged);
                Assert.Equal(2, go.layer);
                Assert.Equal(0.5f, Get(body, "_targetOpacity"));
                // A drop that is not an environment kill restores layer 15 and the pool's hidden
                // opacity.
                body.StopDraggingBody(Vector2.zero, "Hall", false);
                Assert.False(body.isBeingDragged);
                Assert.Equal(15, go.layer);
                Assert.Equal(pool.bodyHiddenOpacity, Get(body, "_targetOpacity"));

                body.StartDraggingBody(dragger);
                // A drop with the environment flag set marks the body as dying from the
                // environment and uses the shown opacity.
                body.StopDraggingBody(Vector2.zero, "Hall", true);
                Assert.True(body.isDyingFromEnv);
                Assert.Equal(pool.bodyShownOpacity, Get(body, "_targetOpacity"));
                // Dropped again while dying from the environment: hidden, and no longer dying.
                body.StartDraggingBody(dragger);
                body.StopDraggingBody(Vector2.zero, "Hall", false);
                Assert.False(body.isDyingFromEnv);
                Assert.Equal(pool.bodyHiddenOpacity, Get(body, "_targetOpacity"));
                Assert.Equal(15, go.layer);
            }
            finally
            {
                // The blood renderer sits on its own root object, so it is destroyed separately
                // from the body.
                Object.DestroyImmediate(((SpriteRenderer)Get(body, "bloodAndBonesRenderer")).gameObject);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(pool.gameObject);
            }
        }
    }
}
