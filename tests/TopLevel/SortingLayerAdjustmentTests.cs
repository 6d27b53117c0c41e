/*
 * Places a zone with a trigger box, a scenery sprite and a labelled sign at sorting order 50, and
 * gives its SortingLayerAdjustment an enter order of 5 and an exit order of 10. Two kinematic
 * players, one with a LabelPositionInspector child, are moved into the zone and back out, with
 * three frames each time. Inside, the expected orders are 5 for the scenery, 50 for the sign, 8
 * for the plain player and 7 for the labelled one. Outside they are 10, 50, 7 and 13, so the sign
 * is never changed.
 */
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SortingLayerAdjustmentTests
    {
        // Away from what other tests leave about the origin.
        static readonly Vector3 Zone = new Vector3(-500f, -500f, 0f), Away = Zone + new Vector3(20f, 0f, 0f);

        /// <summary>
        /// Unity reports 2D trigger contacts only when one side has a Rigidbody2D, so each player
        /// gets a kinematic body that moves only when its position is set.
        /// </summary>
        static SpriteRenderer Player(string name, bool labelled)
        {
            var go = new GameObject(name) { tag = "Player" };
            go.transform.position = Away;
            go.AddComponent<BoxCollider2D>();
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            var sprite = go.AddComponent<SpriteRenderer>();
            // The labelled player carries the inspector on a child object, not on itself.
            if (labelled) new GameObject("label", typeof(LabelPositionInspector)).transform.SetParent(go.transform);
            return sprite;
        }

        [Fact]
        public void APlayerInsideTheZoneDrawsInFrontAndBehindOnceOutWhileALabelledOneTakesTheExitOrders()
        {
            var zone = new GameObject("zone");
            zone.transform.position = Zone;
            zone.AddComponent<BoxCollider2D>().isTrigger = true;
            var scenery = zone.AddComponent<SpriteRenderer>();
            var label = new GameObject("sign", typeof(SpriteRenderer), typeof(LabelPositionInspector)).GetComponent<SpriteRenderer>();
            label.transform.SetParent(zone.transform);
            label.sortingOrder = 50;
            var adjustment = zone.AddComponent<SortingLayerAdjustment>();
            Set(adjustment, "baseSortingOrderEnter", 5);
            Set(adjustment, "baseSortingOrderExit", 10);
            // Both players start outside at Away, so the first move is a real entry into the zone.
            SpriteRenderer plain = Player("plain", false), pet = Player("pet", true);
            try
            {
                plain.transform.position = pet.transform.position = Zone;
                // Three frames give the physics step time to report the entry before the orders
                // are read.
                EngineLoop.Run(3);
                Assert.Equal(new[] { 5, 50, 8, 7 }, new[] { scenery.sortingOrder, label.sortingOrder, plain.sortingOrder, pet.sortingOrder });

                plain.transform.position = pet.transform.position = Away;
                EngineLoop.Run(3);
                Assert.Equal(new[] { 10, 50, 7, 13 }, new[] { scenery.sortingOrder, label.sortingOrder, plain.sortingOrder, pet.sortingOrder });
            }
            finally
            {
                // Everything is destroyed even on failure, so no player or zone is left near this
                // spot for later tests.
                foreach (var obj in new[] { zone, plain.gameObject, pet.gameObject }) Object.DestroyImmediate(obj);
            }
        }
    }
}
