/*
 * Checks GameManager's list of dead bodies: adding a body object, finding its BodyHandler by
 * player id, and clearing the list. After clearing, the body object is expected to sit under the
 * BodyPool's transform. The pool is created before the manager, and the manager is initialized
 * before use. All three objects are destroyed in a finally block.
 */
using Handlers.GameHandlers;
using Managers.GameManagers;
using UnityEngine;
using Xunit;

namespace Tests.Entity
{
    public class BodyTests
    {
        [Fact]
        public void TheDeadAreListedFoundByTheirPlayerAndGoBackToThePoolWhenCleared()
        {
            var pool = new GameObject("pool").AddComponent<BodyPool>();
            var manager = new GameObject("game").AddComponent<GameManager>();
            manager.Initialize();
            // The body stays inactive: a prefab's colliders would be needed to show it.
            var body = new GameObject("body");
            body.SetActive(false);
            var handler = body.AddComponent<BodyHandler>();
            handler.bodyUserId = "ann";
            try
            {
                manager.AddBody(body);
                Assert.Same(handler, manager.BodyFromUserId("ann"));
                // An id that has no body gives null rather than an error.
                Assert.Null(manager.BodyFromUserId("bob"));

                manager.ClearBodies();
                Assert.Empty(manager.GetBodies());
                // Clearing is expected to take the body out of the list and move it under the pool
                // object.
                Assert.Same(pool.transform, body.transform.parent);
            }
            finally
            {
                Object.DestroyImmediate(body);
                Object.DestroyImmediate(manager.gameObject);
                Object.DestroyImmediate(pool.gameObject);
            }
        }
    }
}
