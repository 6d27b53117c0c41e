/*
 * Drives a decoy AIControllerDummy through whole physics steps and watches the shared
 * RaycastManager.RevealedPoints list for the position reports it makes once the local player
 * controls it. FixedSteps advances the engine loop frame by frame until enough fixed steps pass.
 * The test builds the scene, network view and game state first and then counts steps between
 * reveals. Everything shared is undone in finally.
 */
using Managers;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class AIControllerDummyTests
    {
        /// <summary>Runs frames until the physics has stepped the count of fixed steps.</summary>
        static void FixedSteps(int count)
        {
            // Aiming half a step short keeps float rounding from running one step too many: with a
            // 0.02 step and count 60, until is now plus 1.19, first reached by the 60th step at
            // 1.20.
            float until = Time.fixedTime + (count - 0.5f) * Time.fixedDeltaTime;
            while (Time.fixedTime < until) EngineLoop.RunFrame();
        }

        [Fact]
        public void ADecoyTheLocalPlayerControlsRevealsWhereItStandsOnceEveryFiftyOneStepsAfterMoving()
        {
            using var stage = new LocalPlayerStage("dummy-room");
            var camera = new GameObject("camera").AddComponent<Camera>();
            camera.tag = "MainCamera";
            var map = new GameObject("map").AddComponent<GameMapController>();
            // The object stays inactive until its private fields are set, so its components find
            // them in place when it turns on.
            GameObject go = Frames.Inactive("decoy");
            var decoy = go.AddComponent<AIControllerDummy>();
            var view = go.AddComponent<PhotonView>();
            view.OwnerActorNr = PhotonNetwork.LocalPlayer.ActorNumber;
            Set(decoy, "photonView", view);
            var body = go.AddComponent<Rigidbody2D>();
            body.isKinematic = true;
            Set(decoy, "rigidBody", body);
            decoy.playerCollider = go.AddComponent<CapsuleCollider2D>();
            var collider = go.AddComponent<BoxCollider2D>();
            Set(decoy, "id", "decoy-1");
            go.SetActive(true);
            var revealed = InstanceManager.RaycastManager.RevealedPoints;
            // RevealedPoints is shared between tests, so it is emptied here and again in finally.
            revealed.Clear();
            NetGameManager.SetGameStateLocal(EGameState.Playing);
            try
            {
                FixedSteps(60);
                Assert.Empty(revealed);

                // Uncontrolled, 60 steps gave no reveal; taking control disables the extra box
                // collider, and the first reveal lands on exactly the 51st step.
                decoy.SetControlled(true);
                Assert.False(collider.enabled);
                FixedSteps(50);
                Assert.Empty(revealed);
                FixedSteps(1);
                var reveal = Assert.Single(revealed);
                Assert.Equal(stage.Player.Key, reveal.playerId);
                Assert.Equal(body.position.x, reveal.point.x);

                // Standing still, the next round reveals nothing; moved, it reveals again.
                FixedSteps(51);
                Assert.Single(revealed);
                go.transform.position = body.position = new Vector2(3f, 0f);
                FixedSteps(51);
                Assert.Equal(2, revealed.Count);
                Assert.Equal(3f, revealed[1].point.x);
            }
            finally
            {
                revealed.Clear();
                NetGameManager.SetGameStateLocal(default);
                Object.DestroyImmediate(go);
                Object.DestroyImmediate(camera.gameObject);
                Object.DestroyImmediate(map.gameObject);
            }
        }
    }
}
