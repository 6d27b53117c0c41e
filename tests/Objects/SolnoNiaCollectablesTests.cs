/*
 * Builds a two-row maze level in code, wired as its prefab would be, and drives it by moving a
 * kinematic pelican body by hand. The tests check where collectables are laid, that eating the
 * fish scores and ends the level, and that frenzy mode wears off. Maze fills private fields by
 * reflection while the level is inactive, wakes it and runs a frame. Each test then calls
 * StartLevel before any move, and MoveTo waits after every move so the pelican's overlap with the
 * fish can register.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using SolnoNia;
using UnityEngine;
using Utilities;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    public class SolnoNiaCollectablesTests
    {
        /// <summary>A part of the level's prefab: its component wakes with the level.</summary>
        static T Part<T>(string name, Transform level) where T : Component
        {
            var go = new GameObject(name);
            go.transform.SetParent(level);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// A maze level as its prefab holds it: a walkable grid of width x 2 cells (walkable or not), its collectables (pellet particles and a
        /// pool with one fish, worth 500, spawning on (2, 1)), one spawn and one balancing; awake, with the pelican's body.
        /// </summary>
        static SolnoNia_Level Maze(int width, System.Func<Vector2Int, bool> walkable, out SolnoNia_Collectables collectables, out GameObject fish, out GameObject pelican)
        {
            var level = Frames.Inactive("maze").AddComponent<SolnoNia_Level>();
            var navmesh = Part<SolnoNia_Navmesh>("navmesh", level.transform);
            Set(navmesh, "origin", new GameObject("origin", typeof(RectTransform)).GetComponent<RectTransform>());
            // Cells run column by column, two per column: width 5 gives (0,0), (0,1), (1,0) and so
            // on to (4,1), ten keys, and gridNodes is built from the same array, so a key and its
            // node share an index.
            var cells = Enumerable.Range(0, width).SelectMany(x => new[] { new Vector2Int(x, 0), new Vector2Int(x, 1) }).ToArray();
            Set(navmesh, "gridKeys", cells);
            // The four flags after walkable are true only where a neighbouring cell lies inside
            // the grid; for width 5, cell (0,1) gets false, false, true, true.
            Set(navmesh, "gridNodes", cells.Select(c => new Node(c, walkable(c), c.x > 0, c.y < 1, c.x < width - 1, c.y > 0)).ToArray());

            collectables = Part<SolnoNia_Collectables>("collectables", level.transform);
            Set(collectables, "collectablesParticleSystem", collectables.gameObject.AddComponent<ParticleSystem>());
            var ui = new GameObject("pellets").AddComponent<UIParticle>();
            ui.transform.SetParent(collectables.transform);
            new GameObject("pellet parent").transform.SetParent(ui.transform);
            Set(collectables, "collectablesParticleSystemUI", ui);
            // The fish starts inactive with a trigger collider; the test expects the level to
            // activate it at its spawn, where the pelican's collider can reach it.
            fish = Frames.Inactive("fish");
            fish.AddComponent<BoxCollider2D>().isTrigger = true;
            Set(fish.AddComponent<SolnoNia_StandaloneCollectable>(), "collectableType", ECollectableType.Fish);
            // The pool's dictionary and item types are private, so both are made from the field's
            // own type; the dictionary's second generic argument is the items holder, given an
            // array with the single fish.
            var pool = (System.Collections.IDictionary)System.Activator.CreateInstance(Type(collectables, "standaloneCollectablesPool"));
            var items = System.Activator.CreateInstance(pool.GetType().GetGenericArguments()[1]);
            Set(items, "items", new[] { fish });
            pool[ECollectableType.Fish] = items;
            Set(collectables, "standaloneCollectablesPool", pool);

            var balancing = ScriptableObject.CreateInstance<SolnoNia_LevelBalancing>();
            balancing.collectableConfigs[ECollectableType.Fish] = new SolnoNia_LevelBalancing.CollectableConfig { points = 500 };
            var spawns = new SerializableDictionary<ECollectableType, CollectableSpawns> { [ECollectableType.Fish] = new CollectableSpawns { positions = new[] { new Vector2Int(2, 1) } } };
            // One spawn configuration, with its position at (width - 1, 1) and the fish's spawn at
            // (2, 1), where both tests expect the fish.
            Set(level, "spawnPoints", new[] { new SpawnConfiguration(false, EDirection.Left, new Vector2Int(width - 1, 1), new Vector2Int[0], spawns) });
            Set(level, "balancingsByDifficulty", new[] { balancing });
            Set(level, "navmesh", navmesh);
            Set(level, "collectables", collectables);
            level.gameObject.SetActive(true);
            pelican = new GameObject("pelican");
            pelican.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            pelican.AddComponent<CircleCollider2D>().radius = 0.3f;
            // One frame lets the newly woken components run their Start before a test calls
            // StartLevel.
            EngineLoop.RunFrame();
            return level;
        }

        /// <summary>
        /// Sets both the transform and the body's position, since physics reads the body, then
        /// waits a tenth of a second so physics steps and trigger callbacks run at the new place.
        /// </summary>
        static void MoveTo(GameObject body, Vector2 at)
        {
            body.transform.position = at;
            body.GetComponent<Rigidbody2D>().position = at;
            Frames.Wait(0.1f);
        }

        [Fact]
        public void AStartedLevelLaysPelletsOnTheWalkableCellsAndItsFishAtItsSpawnAndThePelicanScoresTheFish()
        {
            var level = Maze(5, c => true, out var collectables, out var fish, out var pelican);
            var scores = new List<int>();
            level.OnScoreIncrease += scores.Add;

            level.StartLevel(0f, pelican.AddComponent<SolnoNia_AgentPlayer>(), new SolnoNia_AgentAI[0], 0, out _);
            // Parked at (4, 0), clear of the fish at (2, 1), so no score comes before the counts
            // are checked.
            MoveTo(pelican, new Vector2(4, 0));
            // Every walkable cell but the origin (no cell) and the fish's holds a pellet; the fish lies on its own cell.
            var laid = collectables.GetCollectableRefs();
            // Ten cells less the origin leave nine refs: eight pellets and the fish's (2, 1).
            // Eating the fish later drops only its ref, leaving eight.
            Assert.Equal(9, laid.Count);
            Assert.DoesNotContain(Vector2Int.zero, laid);
            Assert.True(fish.activeSelf);
            Assert.Equal(new Vector3(2, 1), fish.transform.position);
            Assert.Empty(scores);

            MoveTo(pelican, new Vector2(2, 1));
            Assert.Equal(new[] { 500 }, scores);
            Assert.DoesNotContain(new Vector2Int(2, 1), collectables.GetCollectableRefs());
            Assert.Equal(8, collectables.GetCollectableRefs().Count);
        }

        [Fact]
        public void ALevelWhoseLastCollectableIsEatenIsWonOnItsNextUpdate()
        {
            // Only the origin (no pellet) and the fish's cell are walkable: the fish is the board's one collectable.
            var level = Maze(3, c => c == Vector2Int.zero || c == new Vector2Int(2, 1), out var collectables, out _, out var pelican);
            var ended = new List<bool>();
            level.OnLevelEnded += ended.Add;
            level.StartLevel(0f, pelican.AddComponent<SolnoNia_AgentPlayer>(), new SolnoNia_AgentAI[0], 0, out _);
            Assert.Equal(new[] { new Vector2Int(2, 1) }, collectables.GetCollectableRefs());

            level.UpdateLevel();
            Assert.Empty(ended);
            MoveTo(pelican, new Vector2(2, 1));
            Assert.Empty(collectables.GetCollectableRefs());
            // Two updates after the last collectable still raise OnLevelEnded just once, with
            // true.
            level.UpdateLevel();
            level.UpdateLevel();
            Assert.Equal(new[] { true }, ended);
            Assert.True(level.IsFinished());
        }

        [Fact]
        public void AFrenzyThatRunsOutGivesThePelicanBackItsSpeedAndTheCollectablesTheirLook()
        {
            var level = Maze(5, c => true, out _, out var fish, out var pelican);
            var look = fish.AddComponent<UnityEngine.UI.Image>();
            // The balancing read back is the instance Maze stored, so the level sees these edits.
            var balancing = ((SolnoNia_LevelBalancing[])Get(level, "balancingsByDifficulty"))[0];
            balancing.frenzyModePlayerSpeedMultiplier = 2f;
            balancing.frenzyModeDuration = 0.5f;
            var player = pelican.AddComponent<SolnoNia_AgentPlayer>();
            level.StartLevel(0f, player, new SolnoNia_AgentAI[0], 0, out _);
            // Speed starts at 3 here; frenzy's multiplier of 2 gives 6.
            Assert.Equal(3f, (float)Get(player, "speed"));

            typeof(SolnoNia_Level).GetMethod("EnterFrenzyMode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(level, null);
            Assert.Equal(6f, (float)Get(player, "speed"));
            Assert.NotEqual(Color.white, look.color);

            // 0.7 s outlasts the 0.5 s frenzy set above, after which speed is back to 3 and the
            // fish's image, standing for the collectables' look, is back to white.
            Frames.Wait(0.7f);
            Assert.Equal(3f, (float)Get(player, "speed"));
            Assert.Equal(Color.white, look.color);
        }
    }
}
