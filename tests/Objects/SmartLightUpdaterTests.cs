/*
 * Checks that a SmartLightUpdater on a trigger collider writes a body entering its trigger into
 * the last slot of its fovColliders array. When the body leaves, it clears that slot again and
 * never touches the earlier one.
 */
using Objects.Environment;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    public class SmartLightUpdaterTests
    {
        [Fact]
        public void ABodyInTheLightsTriggerFillsItsLastFieldOfViewSlotWhileThereAndLeavingEmptiesIt()
        {
            var light = new GameObject("smart light");
            // The light starts inactive so that fovColliders is set before the component wakes.
            light.SetActive(false);
            light.AddComponent<BoxCollider2D>().isTrigger = true;
            var wall = new GameObject("wall").AddComponent<BoxCollider2D>();
            wall.transform.position = new Vector3(-20, 0, 0);
            var slots = new Collider2D[] { wall, null };
            Set(light.AddComponent<SmartLightUpdater>(), "fovColliders", slots);
            light.SetActive(true);
            var goose = new GameObject("goose");
            goose.transform.position = new Vector3(5, 0, 0);
            // A kinematic Rigidbody2D lets the goose's circle collider raise trigger events when
            // it is moved.
            goose.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var body = goose.AddComponent<CircleCollider2D>();
            try
            {
                Frames.Wait(0.1f);
                Assert.Null(slots[1]);

                goose.transform.position = Vector3.zero;
                // Both the transform and the Rigidbody2D position are moved so the next physics
                // step sees the body at its new place.
                goose.GetComponent<Rigidbody2D>().position = Vector2.zero;
                Frames.Wait(0.1f);
                Assert.Same(body, slots[1]);
                Assert.Same(wall, slots[0]);

                goose.transform.position = new Vector3(5, 0, 0);
                goose.GetComponent<Rigidbody2D>().position = new Vector2(5, 0);
                Frames.Wait(0.1f);
                Assert.Null(slots[1]);
                Assert.Same(wall, slots[0]);
            }
            finally
            {
                foreach (var go in new[] { light, wall.gameObject, goose }) Object.DestroyImmediate(go);
            }
        }
    }
}
