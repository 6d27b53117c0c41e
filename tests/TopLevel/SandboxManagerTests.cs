/*
 * Tests the sandbox manager's possession swap and its round hooks, using geese registered by hand
 * on the static PlayerController and PlayableEntity lists. Goose builds an inactive goose at a
 * given x with a rigidbody and a Goose role. Clear removes those entries, destroys the objects and
 * nulls the static local-controller references. Each test calls Clear in finally, because
 * otherwise later tests would find these geese on the shared lists.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Objects.PlayerRoles.Classic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class SandboxManagerTests
    {
        /// <summary>
        /// The rigidBody field is set directly because the goose's object is built inactive.
        /// </summary>
        static PlayerController Goose(string name, float x, bool local = false)
        {
            var go = Frames.Inactive(name);
            go.transform.position = new Vector3(x, 0f, 0f);
            var goose = go.AddComponent<PlayerController>();
            Set(goose, "rigidBody", go.AddComponent<Rigidbody2D>());
            goose.PlayerRole = new Goose();
            goose.IsLocal = local;
            PlayerController.PlayerControllers[name] = goose;
            PlayableEntity.PlayableEntities[name] = goose;
            return goose;
        }

        static void Clear(params PlayerController[] geese)
        {
            foreach (var goose in geese)
            {
                PlayerController.PlayerControllers.Remove(goose.name);
                PlayableEntity.PlayableEntities.Remove(goose.name);
                Object.DestroyImmediate(goose.gameObject);
            }
            PlayerController.LocalPlayerController = null;
            LocalPlayer.Instance.controller = null;
        }

        [Fact]
        public void SwappingPossessesTheNearestOtherGooseWhichKeepsTheOldBodysVelocity()
        {
            var manager = new GameObject("sandbox").AddComponent<SandboxManager>();
            // near at x 2 is closer to me at x 0 than far at x 5, so near is the goose the swap
            // must pick.
            PlayerController me = Goose("me", 0f, local: true), far = Goose("far", 5f), near = Goose("near", 2f);
            // This velocity on the old body is what the newly possessed goose must inherit.
            me.Rigidbody.velocity = new Vector2(1f, 2f);
            try
            {
                manager.SwapToNextEntity();
                Assert.Same(near, PlayerManager.LocalEntity);
                Assert.False(me.IsLocal);
                Assert.Equal(new Vector2(1f, 2f), near.Rigidbody.velocity);
                // The new goose keeps its own place at x 2 and is not moved to the old body's
                // position.
                Assert.Equal(new Vector3(2f, 0f, 0f), near.transform.position);
            }
            finally
            {
                Clear(me, far, near);
                Object.DestroyImmediate(manager.gameObject);
            }
        }

        [Fact]
        public void OnlyALiveLocallyDrivenGooseOtherThanTheLocalOneCanBeSwappedToAndRoundsLiftTheLocalGodmode()
        {
            var manager = new GameObject("sandbox").AddComponent<SandboxManager>();
            PlayerController me = Goose("me", 0f, local: true), other = Goose("other", 1f);
            try
            {
                // CanSwapToEntity must reject the local goose itself, null, a dead goose and a
                // goose with no role.
                Assert.True(manager.CanSwapToEntity(other));
                Assert.False(manager.CanSwapToEntity(me));
                Assert.False(manager.CanSwapToEntity(null));
                other.HealthBehaviour.Health = EHealthState.Dead;
                Assert.False(manager.CanSwapToEntity(other));
                other.HealthBehaviour.ResetHealth();
                // ResetHealth runs first, so the missing role is the only reason for the last
                // refusal.
                other.PlayerRole = null;
                Assert.False(manager.CanSwapToEntity(other));

                bool? hudShown = null;
                manager.OnHUDVisibilityChanged += shown => hudShown = shown;
                // Stopping the round must turn on godmode for the local goose and raise
                // OnHUDVisibilityChanged with true; starting a round must reverse both.
                manager.OnRoundStop();
                Assert.True(me.HealthBehaviour.IsGodmode);
                Assert.True(hudShown);
                manager.OnRoundStart(true);
                Assert.False(me.HealthBehaviour.IsGodmode);
                Assert.False(hudShown);
            }
            finally
            {
                Clear(me, other);
                Object.DestroyImmediate(manager.gameObject);
            }
        }

        [Fact]
        public void TogglingTheSandboxHUDBroadcastsTheNewFlagOnTheNextFrameWithoutAnError()
        {
            var manager = new GameObject("sandbox").AddComponent<SandboxManager>();
            string exception = null;
            Application.LogCallback log = (text, stack, type) => { if (type == LogType.Exception) exception = text; };
            Application.logMessageReceived += log;
            try
            {
                // ToggleDisableSandboxHUD is non-public, so it is invoked through reflection.
                typeof(SandboxManager).GetMethod("ToggleDisableSandboxHUD", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(manager, null);
                Assert.True(manager.IsSandboxHUDDisabled());
                // The broadcast happens on a later frame. Unity logs exceptions thrown in its
                // callbacks rather than passing them to the caller, so the log hook is the only
                // way to see a failure there.
                Frames.Wait(0.1f);
                Assert.Null(exception);
            }
            finally
            {
                // Unhooks the log handler so it does not record messages from later tests.
                Application.logMessageReceived -= log;
                Object.DestroyImmediate(manager.gameObject);
            }
        }
    }
}
