/*
 * Exercises the mutant-duck invasion panel through hand-built object graphs: each test lays out
 * what a prefab would hold, fills private fields with Set, activates it, then drives time with
 * Frames.Wait or EngineLoop.Run and asserts on the resulting state. Agent builds the agent
 * skeleton shared by the player ship and the enemy prefab, and Opened builds on it to open a panel
 * on a wave-less level. Every test ends with kit.NoErrors, so an exception logged during the
 * simulated frames fails it. Disposing kit destroys everything kept.
 */
using System.Linq;
using InvasionOfMutantDucks_IO;
using MelvoNo.Rails;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Iomd = InvasionOfMutantDucks_IO.InvasionOfMutantDucks_IO;

namespace Tests.Prefabs
{
    public class IOMDTests
    {
        /// <summary>An agent as its prefab holds it: a body, its collider, animator and one visual.</summary>
        static T Agent<T>(PanelKit kit, string name, Transform parent) where T : InvasionOfMutantDucks_IO_AgentBase
        {
            // With a null parent, Rect keeps the object in kit so Dispose destroys it. With a
            // parent, it goes when its parent is destroyed.
            var go = kit.Rect(name, parent).gameObject;
            // A parentless agent is a template, so it is left inactive. Unity holds back Awake on
            // an inactive object, so this runs only once the fields below are set. Callers that
            // need it running activate it themselves.
            if (parent == null) go.SetActive(false);
            // Zero gravity keeps the body from falling during the frames the tests wait through,
            // so positions change only through the code under test.
            go.AddComponent<Rigidbody2D>().gravityScale = 0;
            var agent = go.AddComponent<T>();
            Set(agent, "physicCollider", go.AddComponent<CircleCollider2D>());
            Set(agent, "anim", kit.Add<Animator>("anim", go.transform));
            Set(agent, "visuals", new[] { kit.Image("visual", go.transform) });
            // An empty array rather than null, so the agent has no muzzles to fire from.
            Set(agent, "projectileMuzzles", new Transform[0]);
            return agent;
        }

        /// <summary>The panel opened on one level with no waves, its prefab list holding an empty slot too; its ship.</summary>
        static InvasionOfMutantDucks_IO_AgentPlayer Opened(PanelKit kit, out GameObject go)
        {
            var level = kit.Keep(Frames.Inactive("level prefab")).AddComponent<InvasionOfMutantDucks_IO_Level>();
            var panel = kit.Panel<Iomd>(out go);
            var ship = Agent<InvasionOfMutantDucks_IO_AgentPlayer>(kit, "ship", go.transform);
            Set(panel, "player", ship);
            // The null slot after the one real level is the empty slot the closing test checks the
            // panel tolerates.
            Set(panel, "levels", new[] { level, null });
            // Activating opens the panel. As the last test shows through NotSame, the level it
            // plays is a copy of the prefab placed under go.
            go.SetActive(true);
            return ship;
        }

        [Fact]
        public void ClosedWithAnEmptyLevelSlotItPutsItsLevelAndShipAway()
        {
            using var kit = new PanelKit();
            var ship = Opened(kit, out var go);
            var played = go.GetComponentInChildren<InvasionOfMutantDucks_IO_Level>();
            Assert.True(ship.gameObject.activeSelf && played.gameObject.activeSelf);
            go.SetActive(false);
            // activeSelf stays true on children of a deactivated parent. False here therefore
            // means closing deactivated the ship and the level themselves, not merely hid them
            // with the panel.
            Assert.False(ship.gameObject.activeSelf || played.gameObject.activeSelf);
            kit.NoErrors();
        }

        [Fact]
        public void AnEffectOfATypePastThePoolsCountPlaysFromItsPool()
        {
            using var kit = new PanelKit();
            Opened(kit, out var go);
            var holder = kit.Rect("effects", go.transform).gameObject;
            // The holder stays inactive until the pool is set, so the effects component starts up
            // with its pool already in place.
            holder.SetActive(false);
            var effects = holder.AddComponent<InvasionOfMutantDucks_IO_Effects>();
            var explosion = kit.Add<Coffee.UIExtensions.UIParticle>("explosion", effects.transform);
            var effect = new InvasionOfMutantDucks_IO_Effects.EffectQueue.Effect();
            Set(effect, "root", explosion.gameObject);
            Set(effect, "particles", explosion);
            // The pool holds a single EXPLOSION entry with one effect wrapping the UIParticle.
            Set(effects, "poolEffects", new Utilities.SerializableDictionary<EEffectType, InvasionOfMutantDucks_IO_Effects.EffectQueue>
                { [EEffectType.EXPLOSION] = new InvasionOfMutantDucks_IO_Effects.EffectQueue { effects = new[] { effect } } });
            holder.SetActive(true);
            effects.Play(EEffectType.EXPLOSION, Vector3.zero);
            Assert.True(explosion.isPlaying);
            kit.NoErrors();
        }

        [Fact]
        public void StartedALevelWhoseLastWaveRunsLosesWhenTheShipIsKilled()
        {
            using var kit = new PanelKit();
            // Tagged MainCamera, so Camera.main finds it.
            kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>();
            var level = kit.Keep(new GameObject("level")).AddComponent<InvasionOfMutantDucks_IO_Level>();
            var waves = kit.Add<InvasionOfMutantDucks_IO_WavesSystem>("waves", level.transform);
            var rails = new Rails();
            // The rail points sit under waves, so they are destroyed along with the level.
            rails.Add(new Rail(Vector3.zero, 1f) { Positions = new[] { kit.Rect("rail start", waves.transform), kit.Rect("rail end", waves.transform) } });
            Set(waves, "rails", rails);
            var balancing = ScriptableObject.CreateInstance<InvasionOfMutantDucks_IO_LevelBalancing>();
            balancing.WaveAIPrefabs = new[] { Agent<InvasionOfMutantDucks_IO_AgentAI>(kit, "duck prefab", null).gameObject };
            balancing.waves = new[] { new InvasionOfMutantDucks_IO_LevelBalancing.Wave { threads = new[] {
                new InvasionOfMutantDucks_IO_LevelBalancing.Wave.WaveThread { EnemyTypes = new[] { EEnemyType.Regular }, EnemiesProbabilities = new[] { 1 }, SpawnCount = 1 } } } };
            Set(level, "waveSystem", waves);
            Set(level, "balancingsByDifficulty", new[] { balancing });
            var ship = Agent<InvasionOfMutantDucks_IO_AgentPlayer>(kit, "ship", null);
            ship.gameObject.SetActive(true);
            ship.Setup(level.GetDummies()[0]);
            var ended = new System.Collections.Generic.List<bool>();
            // ended collects each flag passed by OnLevelEnded. It stays empty until the level
            // ends.
            level.OnLevelEnded += ended.Add;
            level.Init(0);
            level.StartLevel(0f, Vector2.zero, ship, null, new InvasionOfMutantDucks_IO_Projectile[0], null, 0,
                ScriptableObject.CreateInstance<InvasionOfMutantDucks_IO_GameBalancing>(), Box.Default());
            Frames.Wait(0.5f);
            // Half a second in, the thread's single spawn is the one enemy alive.
            Assert.Equal(1, level.GetAliveCount());

            ship.Stop(true);
            // The level does not report the end at the moment of the kill.
            Assert.Empty(ended);
            Frames.Wait(2.1f);
            // After the further 2.1 s, the level has ended exactly once, with false: a loss.
            Assert.Equal(new[] { false }, ended);
            kit.NoErrors();
        }

        [Fact]
        public void OpenedItStartsTheFirstLevelWhoseWaveSpawnsItsEnemiesRunningOnTheRailAndTheArrowsMoveTheShipWithinTheScreen()
        {
            using var kit = new PanelKit();
            kit.Keep(new GameObject("camera") { tag = "MainCamera" }).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
            var enemy = Agent<InvasionOfMutantDucks_IO_AgentAI>(kit, "duck prefab", null);

            var levelPrefab = kit.Keep(Frames.Inactive("level prefab"));
            var level = levelPrefab.AddComponent<InvasionOfMutantDucks_IO_Level>();
            // The waves object is not kept by kit. It is parented under the kept level prefab, so
            // it is destroyed with it.
            var waves = new GameObject("waves").AddComponent<InvasionOfMutantDucks_IO_WavesSystem>();
            waves.transform.SetParent(levelPrefab.transform);
            var rail = new Rail(Vector3.zero, 1f) { Positions = new[] { new GameObject("rail start").transform, new GameObject("rail end").transform } };
            foreach (var point in rail.Positions) point.SetParent(waves.transform);
            var rails = new Rails();
            rails.Add(rail);
            Set(waves, "rails", rails);
            var balancing = ScriptableObject.CreateInstance<InvasionOfMutantDucks_IO_LevelBalancing>();
            balancing.WaveAIPrefabs = new[] { enemy.gameObject };
            balancing.waves = new[] { new InvasionOfMutantDucks_IO_LevelBalancing.Wave { threads = new[] {
                new InvasionOfMutantDucks_IO_LevelBalancing.Wave.WaveThread { EnemyTypes = new[] { EEnemyType.Regular }, EnemiesProbabilities = new[] { 1 }, StartDelay = 0.5f, SpawnCount = 3, SpawnFrequency = 0.2f } } } };
            Set(level, "waveSystem", waves);
            Set(level, "balancingsByDifficulty", new[] { balancing });

            var panel = kit.Panel<Iomd>(out var go);
            var ship = Agent<InvasionOfMutantDucks_IO_AgentPlayer>(kit, "ship", go.transform);
            Set(panel, "player", ship);
            Set(panel, "levels", new[] { level });
            // Lets the keyboard arrows drive the ship, as pressed below.
            Set(panel, "useStandaloneInputs", true);
            go.SetActive(true);

            var played = go.GetComponentInChildren<InvasionOfMutantDucks_IO_Level>();
            // The panel plays an instance, not the prefab set in levels.
            Assert.NotSame(level, played);
            Assert.True(played.gameObject.activeSelf);
            Assert.Equal(0, played.GetAliveCount());

            // The thread waits its start delay, then spawns one enemy every 0.2 s.
            Frames.Wait(0.45f);
            Assert.Empty(played.AIs);
            Frames.Wait(0.3f);
            Assert.Equal(2, played.AIs.Count);
            Frames.Wait(0.3f);
            Assert.Equal(3, played.GetAliveCount());

            // Each physics step of the panel moves the enemies along their rail (from its end, backwards, wrapping).
            var duck = played.AIs[0].transform;
            // The duck's position is sampled before one more 0.1 s wait, to show that the rail
            // moves it.
            var at = duck.position;
            Frames.Wait(0.1f);
            Assert.NotEqual(at, duck.position);
            Assert.InRange(duck.position.x, -1f, 1f);

            var body = ship.GetComponent<Rigidbody2D>();
            float x = body.position.x;
            InputQueue.Press("<Keyboard>/rightArrow");
            Frames.Wait(0.5f);
            Assert.True(body.position.x > x);
            Frames.Wait(6f);
            // Held for 6 s more, the ship stops at x = 8 instead of moving on.
            Assert.Equal(8f, body.position.x);
            InputQueue.Release("<Keyboard>/rightArrow");
            // One frame lets the release register before the resting position is sampled.
            EngineLoop.Run(1);
            x = body.position.x;
            Frames.Wait(0.2f);
            Assert.Equal(x, body.position.x);
            // Moving the ship killed none of the three enemies.
            Assert.Equal(3, played.GetAliveCount());
            kit.NoErrors();
        }
    }
}
