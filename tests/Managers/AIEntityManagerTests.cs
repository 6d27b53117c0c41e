using GooseGoosePlugin.Engine.AI;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Managers
{
    public class AIEntityManagerTests
    {
        static AIEntityData Grumpy(string id, float x) => new AIEntityData { AIType = EAIEntityType.GRUMPY, UniqueId = id, SpawnPosition = new Vector2(x, 1f) };

        [Fact]
        public void TheMapsOwnAIsSpawnOnTheLoopIntoTheirTypesPoolWhereADespawnedOneIsReused()
        {
            // The grumpy prefab (kept inactive, as an asset) with its view and body, listed twice: the second entry is skipped.
            var prefab = Frames.Inactive("grumpy prefab");
            var ai = prefab.AddComponent<AIController>();
            Set(ai, "type", EAIEntityType.GRUMPY);
            Set(ai, "photonView", prefab.AddComponent<PhotonView>());
            Set(ai, "rigidBody", prefab.AddComponent<Rigidbody2D>());
            prefab.AddComponent<UIMasterController>();
            var config = ScriptableObject.CreateInstance<AIEntityManagerConfiguration>();
            var grumpy = new AIEntityManagerConfiguration.AIControllerConfig { Name = "grumpy", AIType = EAIEntityType.GRUMPY, IsDynamic = true, Prefabs = new[] { ai } };
            config.AIControllers = new[] { grumpy, grumpy };
            var data = ScriptableObject.CreateInstance<AIEntityManagerMapData>();
            data.Cache = new[] { Grumpy("g1", 3f), Grumpy("g2", 5f) };
            var manager = Frames.Inactive("ai").AddComponent<AIEntityManager>();
            Set(manager, "parentAI", manager.transform);
            Set(manager, "config", config);
            Set(manager, "data", data);
            try
            {
                manager.gameObject.SetActive(true);
                Assert.Equal(1, manager.transform.childCount);
                Assert.Equal("[DynamicParent] - grumpy", manager.GetAITypeParent(EAIEntityType.GRUMPY).name);
                EngineLoop.RunFrame();
                Assert.Equal(2, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                Assert.True(manager.TryGetEntity("g2", out AIController second));
                Assert.True(manager.TryGetEntity("g1", out AIController first));
                Assert.NotSame(first, second);

                manager.DespawnAIEntity(Grumpy("g1", 0f), EAIStopReason.MANUALLY_STOP, false);
                Assert.Equal(1, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                Assert.Same(first, manager.SpawnAIEntity(Grumpy("g3", 7f), new Vector2(7f, 1f), 1f, true, default, null, null));
                Assert.Equal(2, manager.GetAIEntitiesCount(EAIEntityType.GRUMPY));
                Assert.Equal(2, manager.GetAIControllers(EAIEntityType.GRUMPY).Count);
                Assert.Null(manager.SpawnAIEntity(new AIEntityData { AIType = EAIEntityType.Cow, UniqueId = "c1" }, Vector2.zero, 1f, true, default, null, null));
            }
            finally
            {
                Object.DestroyImmediate(manager.gameObject);
                Object.DestroyImmediate(prefab);
            }
        }
    }
}
