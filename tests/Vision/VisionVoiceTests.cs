using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Host;
using Managers.SettingsManagers;
using Photon.Voice.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Vision
{
    /// <summary>The match scene's view and voice, from the start: a room made from the menu, its scene as host/ builds it.</summary>
    public class VisionVoiceTests
    {
        [Fact]
        public void TheViewFollowsTheLocalPlayerUpToItsReachAndAWallAndTheMicButtonMutesAndUnmutesTheMic()
        {
            string startScene = SceneManager.GetActiveScene().name;
            GameObject wall = null;
            try
            {
                StartToTheMenu();
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => PlayerController.LocalPlayerController != null && FogOfWar.HasInstance && FogOfWar.Instance.TargetPlayerSet, 120));

                // The view: all around the player up to its reach, not past it, and not behind a wall.
                FogOfWar fog = FogOfWar.Instance;
                Vector2 player = PlayerController.LocalPlayerController.transform.position;
                Assert.Equal(player, fog.GetComputedOrigin());
                Assert.True(fog.IsPointInsideView(player + new Vector2(3f, 0f)));
                Assert.True(fog.IsPointInsideView(player + new Vector2(0f, -7f)));
                Assert.False(fog.IsPointInsideView(player + new Vector2(0f, -9f)));
                wall = new GameObject("Wall") { layer = LayerMask.NameToLayer("Walls") };
                wall.transform.position = player + new Vector2(1.5f, 0f);
                wall.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 4f);
                EngineLoop.Run(3);
                Assert.False(fog.IsPointInsideView(player + new Vector2(3f, 0f)));
                Vector3[] view = fog.GetComponent<MeshFilter>().mesh.vertices;
                Assert.Contains(view, v => Mathf.Abs(v.y - player.y) < 0.01f && v.x > player.x && v.x < player.x + 1.3f);
                Assert.Contains(view, v => Mathf.Abs(v.x - player.x) < 0.01f && Mathf.Abs(v.y - player.y + 8f) < 0.01f);

                // The HUD's mic button: a click mutes the mic (the recorder stops transmitting), a second opens it again.
                Recorder recorder = UnityEngine.Object.FindObjectOfType<Recorder>();
                Assert.True(recorder.TransmitEnabled);
                Press("<Mouse>/leftButton", MatchScene.MicButton);
                Assert.True(VoiceChatManager.Instance.IsMuted && MicInputManager.Instance.Muted);
                Assert.False(recorder.TransmitEnabled);
                Press("<Mouse>/leftButton", MatchScene.MicButton);
                Assert.False(VoiceChatManager.Instance.IsMuted || MicInputManager.Instance.Muted);
                Assert.True(recorder.TransmitEnabled);
            }
            finally
            {
                if (wall != null) UnityEngine.Object.DestroyImmediate(wall);
                Leave(startScene);
            }
        }
    }
}
