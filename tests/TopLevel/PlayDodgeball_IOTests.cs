/*
 * Checks the two projectiles of PlayDodgeball_IO. Court builds the panel with one target at x 300,
 * the player's projectile starting at the origin, and the enemy projectile starting at x -300. It
 * uses 0.3 s flights, a 0.1 s enemy wait and a fixed 0.5 s attack interval. The first test follows
 * the opponent's throw: blocking becomes possible, the throw begins, and a block raised during the
 * flight leaves the debris shard showing, clears canBlock and puts the enemy projectile back at
 * its start. The second test throws the player's ball, which passes mid-way, comes back to the
 * origin and lowers the attack interval's upper bound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;
using Object = UnityEngine.Object;

namespace Tests.TopLevel
{
    public class PlayDodgeball_IOTests
    {
        /// <summary>The dodgeball panel as its prefab holds it: one target, both projectiles with their start and control points.</summary>
        static (PlayDodgeball_IO panel, GameObject root) Court()
        {
            var root = new GameObject("court");
            // Part makes a named child under root unless a parent is given, and always adds a
            // RectTransform; when T is RectTransform that is returned, otherwise T is added as a
            // further component.
            T Part<T>(string name, Transform parent = null) where T : Component
            {
                var go = new GameObject(name);
                go.transform.SetParent(parent ?? root.transform);
                var rect = go.AddComponent<RectTransform>();
                return rect as T ?? go.AddComponent<T>();
            }
            var go = Frames.Inactive("dodgeball");
            go.transform.SetParent(root.transform);
            var panel = go.AddComponent<PlayDodgeball_IO>();
            var target = Part<RectTransform>("Head");
            target.anchoredPosition = new Vector2(300f, 0f);
            Part<Image>("mark", target);
            Set(panel, "projectileTargets", new[] { target });
            var projectile = Part<RectTransform>("projectile");
            Part<Image>("ball", projectile);
            Set(panel, "projectile", projectile);
            Set(panel, "projectileStartPoint", Part<RectTransform>("start"));
            Set(panel, "controlPoint", Part<RectTransform>("control"));
            Set(panel, "handHoldRectTransform", Part<RectTransform>("hand"));
            Set(panel, "animator", Part<Animator>("thrower"));
            Set(panel, "debrisAnimator", Part<Animator>("debris"));
            var enemy = Part<RectTransform>("enemy projectile");
            Part<Image>("bottle", enemy);
            Set(panel, "enemyProjectile", enemy);
            var enemyStart = Part<RectTransform>("enemy start");
            enemyStart.anchoredPosition = new Vector2(-300f, 0f);
            Set(panel, "enemyProjectileStartPoint", enemyStart);
            Set(panel, "enemyControlPoint", Part<RectTransform>("enemy control"));
            // EnemyProjectileInfo is found by reflection whether it is public or not, then placed
            // in a one-element array of its own type so the field accepts it.
            Type infoType = typeof(PlayDodgeball_IO).GetNestedType("EnemyProjectileInfo", System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            object info = Activator.CreateInstance(infoType);
            Set(info, "sprite", new Sprite());
            var infos = Array.CreateInstance(infoType, 1);
            infos.SetValue(info, 0);
            Set(panel, "enemyProjectileInfos", infos);
            Set(panel, "debrisImages", new[] { Part<Image>("shard") });
            Set(panel, "projectileDuration", 0.3f);
            Set(panel, "enemyProjectileDuration", 0.3f);
            Set(panel, "enemyProjectileWaitDuration", 0.1f);
            // Both bounds are 0.5, so throws come every 0.5 s until a player throw changes the
            // upper bound.
            Set(panel, "enemyAttackFrequency", new Vector2(0.5f, 0.5f));
            go.SetActive(true);
            return (panel, root);
        }

        [Fact]
        public void TheOpponentThrowsOnItsBeatAndABlockRaisedBeforeTheHitLeavesTheShardsOfABlockedThrow()
        {
            var (panel, root) = Court();
            var enemy = (RectTransform)Get(panel, "enemyProjectile");
            var shard = ((Image[])Get(panel, "debrisImages"))[0];
            try
            {
                // At 0.6 s blocking is already possible but the throw has not started.
                Frames.Wait(0.6f);
                Assert.True((bool)Get(panel, "canBlock"));
                Assert.False((bool)Get(panel, "isThrowing"));
                // The wind-up lasts the wait plus a second per 1000 units to the target (600 here).
                Frames.Wait(0.7f);
                // With a 0.1 s wait and 600 units from -300 to 300, the wind-up takes 0.1 + 0.6 =
                // 0.7 s, so by now the bottle has left its start.
                Assert.True((bool)Get(panel, "isThrowing"));
                Assert.NotEqual(new Vector2(-300f, 0f), enemy.anchoredPosition);

                panel.SetBlock(true);
                // The 0.3 s flight ends; the next beat comes 0.5 s after this throw began.
                Frames.Wait(0.3f);
                // A blocked throw leaves canBlock cleared once its 0.3 s flight has ended.
                Assert.False((bool)Get(panel, "canBlock"));
                Assert.True(shard.gameObject.activeSelf);
                Assert.Equal(new Vector2(-300f, 0f), enemy.anchoredPosition);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }

        [Fact]
        public void AThrowFliesToItsTargetComesBackAndMakesTheOpponentThrowSooner()
        {
            var (panel, root) = Court();
            var projectile = (RectTransform)Get(panel, "projectile");
            try
            {
                panel.Throw();
                Frames.Wait(0.15f);
                // Halfway through the 0.3 s flight, x lies strictly between the start at 0 and the
                // target at 300.
                Assert.InRange(projectile.anchoredPosition.x, 1f, 299f);
                Frames.Wait(0.25f);
                // By 0.4 s the ball has come back to its start at the origin.
                Assert.Equal(Vector2.zero, projectile.anchoredPosition);
                // The throw lowered the upper bound from 0.5 to 0.35, so the opponent's next beat
                // comes sooner.
                Assert.Equal(0.35f, ((Vector2)Get(panel, "enemyAttackFrequency")).y, 3);
            }
            finally
            {
                Object.DestroyImmediate(root);
            }
        }
    }
}
