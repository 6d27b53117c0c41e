/*
 * Drives a fish collectable and two kinematic agent bodies through overlaps and checks that only
 * an active SolnoNia_AgentPlayer raises OnCollision, once, with the collectable itself as sender.
 * Body builds each agent and MoveTo shifts it and lets time pass. The fact runs the overlaps in a
 * set order: the AI agent first, then the switched-off player, then the switched-on player, then a
 * second pass.
 */
using System.Collections.Generic;
using SolnoNia;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    public class SolnoNiaStandaloneCollectableTests
    {
        /// <summary>
        /// Builds an agent of type T at a point with a kinematic Rigidbody2D and a 0.3 radius
        /// circle, so moving it over the fish's trigger box gives a trigger contact without any
        /// forces.
        /// </summary>
        static GameObject Body<T>(string name, Vector2 at) where T : Component
        {
            var go = new GameObject(name);
            go.transform.position = at;
            go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            go.AddComponent<CircleCollider2D>().radius = 0.3f;
            go.AddComponent<T>();
            return go;
        }

        /// <summary>
        /// Sets both the transform and the body position so the next physics step sees the body at
        /// its new place, then Frames.Wait(0.1f) lets time pass for the overlap to register.
        /// </summary>
        static void MoveTo(GameObject go, Vector2 at)
        {
            go.transform.position = at;
            go.GetComponent<Rigidbody2D>().position = at;
            Frames.Wait(0.1f);
        }

        [Fact]
        public void OnlyALivingPelicanPicksTheFishUpAndItCountsOnce()
        {
            var fish = new GameObject("fish");
            fish.AddComponent<BoxCollider2D>().isTrigger = true;
            var collectable = fish.AddComponent<SolnoNia_StandaloneCollectable>();
            Set(collectable, "collectableType", ECollectableType.Fish);
            // Every type the handler hears is recorded, and Assert.Same fails inside the handler
            // if the sender is not this collectable.
            var picked = new List<ECollectableType>();
            System.Action<ECollectableType, SolnoNia_StandaloneCollectable> onPicked = (type, which) => { Assert.Same(collectable, which); picked.Add(type); };
            collectable.OnCollision += onPicked;
            collectable.OnCollision += onPicked;
            var ghost = Body<SolnoNia_AgentAI>("ghost", new Vector2(5, 0));
            var pelican = Body<SolnoNia_AgentPlayer>("pelican", new Vector2(-5, 0));
            try
            {
                MoveTo(ghost, Vector2.zero);
                Assert.Empty(picked);

                pelican.GetComponent<SolnoNia_AgentPlayer>().ChangeActivityState(false);
                MoveTo(pelican, Vector2.zero);
                Assert.Empty(picked);
                // The switched-off player is moved away first, so once switched on it must enter
                // the trigger again to count.
                MoveTo(pelican, new Vector2(-5, 0));

                // Switched on again, it picks the fish up: the handler added twice hears it once, and never again.
                pelican.GetComponent<SolnoNia_AgentPlayer>().ChangeActivityState(true);
                MoveTo(pelican, Vector2.zero);
                Assert.Equal(new[] { ECollectableType.Fish }, picked);
                // Leaving and re-entering after the pick-up must not add a second entry.
                MoveTo(pelican, new Vector2(-5, 0));
                MoveTo(pelican, Vector2.zero);
                Assert.Single(picked);
            }
            finally
            {
                // Destroyed even when an assertion fails, so the bodies and trigger do not linger
                // into later facts.
                foreach (var go in new[] { fish, ghost, pelican }) Object.DestroyImmediate(go);
            }
        }
    }
}
