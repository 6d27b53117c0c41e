/*
 * Builds an AI entity manager with one grumpy prefab and checks it only through its public calls.
 * The first test covers AIs cached in the map data, which spawn on the first loop frame into a
 * pool for their type, where a despawned controller is handed back to the next spawn. The second
 * covers server events, whose object-array payloads drive spawning and despawning. The Manager
 * helper sets every private field while the manager's object is still inactive, because activating
 * it runs its setup against those fields. Each test destroys the manager and the prefab in a
 * finally block, so later tests start with no objects left over.
 */
using System;
using GooseGoosePlugin.Engine.AI;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.Managers
{
    public class AIEntityManagerTests
    {
        /// <summary>
        /// The id is what TryGetEntity and DespawnAIEntity find the entity by. Only x changes the
        /// spawn point; y is always 1.
        /// </summary>
        static AIEntityData Grumpy(string id, float x) => new AIEntityData { AIType = EAIEntityType.GRUMPY, UniqueId = id, SpawnPosition = new Vector2(x, 1f) };

        /// <summary>
        /// The AI manager as its scene holds it: the grumpy prefab (kept inactive, as an asset) with its view and body,
        /// listed twice in the configuration (the second entry is skipped), and the map's own AIs given.
        /// </summary>
        static AIEntityManager Manager(out GameObject prefab, params AIEntityData[] cache)
        {
            prefab = Frames.Inactive("grumpy prefab");
            var ai = prefab.AddComponent<AIController>();
            // Set writes private fields by name, as a scene would hold them. GRUMPY here matches
            // the configuration entry built below.
            Set(ai, "type", EAIEntityType.GRUMPY);
            Set(ai, "photonView", prefab.AddComponent<PhotonView>());
            Set(ai, "rigidBody", prefab.AddComponent<Rigidbody2D>());
            prefab.AddComponent<UIMasterController>();
            var config = ScriptableObject.CreateInstance<AIEntityManagerConfiguration>();
            var grumpy = new AIEntityManagerConfiguration.AIControllerConfig { Name = "grumpy", AIType = EAIEntityType.GRUMPY, IsDynamic = true, Prefabs = new[] { ai } };
            // Because the same entry is listed twice, the first test checks that the manager still
            // gets only one type parent.
            config.AIControllers = new[] { grumpy, grumpy };
            var data = ScriptableObject.CreateInstance<AIEntityManagerMapData>();
            data.Cache = cache;
            // The manager's object starts inactive so that all three fields are in place before
            // SetActive at the end runs its setup.
            var manager = Frames.Inactive("ai").AddComponent<AIEntityManager>();
            Set(manager, "parentAI", manager.transform);
            Set(manager, "config", config);
            Set(manager, "data", data);
            manager.gameObject.SetActive(true);
            return manager;
        }

        [Fact]
        public void TheMapsOwnAIsSpawnOnTheLoopIntoTheirTypesPoolWhereADespawnedOneIsReused()
        {
            var manager = Manager(out GameObject prefab, Grumpy("g1", 3f), Grumpy("g2", 5f));
            try
            {
                // Activation alone has built one child, the grumpy type's dynamic parent, named
                // from the entry's Name. The duplicate entry added no second child.
                Assert.Equal(1, manager.transform.childCount);
                Assert.Equal("[DynamicParent] - grumpy", manager.GetAITypeParent(EAIEntityType.GRUMPY).name);
                // The cached g1 and g2 exist only after one loop frame has run.
                EngineLoop.RunFrame();
                Assert.Equal(2, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                Assert.True(manager.TryGetEntity("g2", out AIController second));
                Assert.True(manager.TryGetEntity("g1", out AIController first));
                Assert.NotSame(first, second);

                // The despawn matches g1 even though its position is given as 0, not 3. The count
                // drops from 2 to 1.
                manager.DespawnAIEntity(Grumpy("g1", 0f), EAIStopReason.MANUALLY_STOP, false);
                Assert.Equal(1, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                // Spawning g3 returns the very controller g1 held rather than a fresh clone, and
                // the controller list stays at two, so the pool did not grow.
                Assert.Same(first, manager.SpawnAIEntity(Grumpy("g3", 7f), new Vector2(7f, 1f), 1f, true, default, null, null));
                Assert.Equal(2, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                Assert.Equal(2, manager.GetAIControllers(EAIEntityType.GRUMPY).Count);
                // No configuration entry covers Cow, so a spawn of that type returns null.
                Assert.Null(manager.SpawnAIEntity(new AIEntityData { AIType = EAIEntityType.Cow, UniqueId = "c1" }, Vector2.zero, 1f, true, default, null, null));
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
                Object.DestroyImmediate(prefab);
            }
        }

        [Fact]
        public void TheServersAIEventsSpawnAndDespawnThroughThePoolAndAShortPayloadIsRefused()
        {
            var manager = Manager(out GameObject prefab);
            try
            {
                // The spawn payload is read by position: id, type as an int, x and y, an empty
                // string, then a float, a flag, an effect and two nulls. These last five line up
                // with SpawnAIEntity's trailing arguments in the first test.
                manager.OnAIEventReceive(EAIEventType.SPAWN, new object[] { "s1", (int)EAIEntityType.GRUMPY, 2f, 3f, "", 1.5f, true, default(EAnimatedEffect), null, null });
                Assert.True(manager.TryGetEntity("s1", out AIController spawned));
                Assert.True(spawned.IsSpawned());
                Assert.True(manager.IsAnyActive(EAIEntityType.GRUMPY));

                // The despawn payload is id, type, stop reason as an int, then a flag.
                manager.OnAIEventReceive(EAIEventType.DESPAWN, new object[] { "s1", (int)EAIEntityType.GRUMPY, (int)EAIStopReason.MANUALLY_STOP, false });
                Assert.False(spawned.IsSpawned());
                Assert.False(manager.IsAnyActive(EAIEntityType.GRUMPY));
                // Assert.Throws needs exactly Exception, not a subclass such as
                // IndexOutOfRangeException, so the two-item movement payload is refused by an
                // explicit throw.
                Assert.Throws<Exception>(() => manager.OnAIEventReceive(EAIEventType.MOVEMENT, new object[] { "s1", (int)EAIEntityType.GRUMPY }));
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
                Object.DestroyImmediate(prefab);
            }
        }
    }
}
