using System;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Handlers.LoadingSceneHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.Classic;
using Photon.Pun;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Match
{
    public class MatchTests
    {
        static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) EngineLoop.RunFrame();
            return condition();
        }

        /// <summary>A player's press of the key or click at the place's centre, through the input queue as HOST_INPUT's are.</summary>
        static void Press(string control, Rect? place = null)
        {
            if (place is Rect at) InputQueue.Move("<Mouse>/position", new Vector2(at.x, at.y));
            InputQueue.Press(control);
            EngineLoop.RunFrame();
            InputQueue.Release(control);
            EngineLoop.RunFrame();
        }

        [Fact]
        public void FromTheMenuAPlayerCreatesARoomStartsTheGameCallsTheEmergencyMeetingSkipsAndTheGeeseWin()
        {
            string startScene = SceneManager.GetActiveScene().name;
            EngineLoop.RealTime = true;
            try
            {
                Program.Start();
                Assert.True(RunUntil(() => scr_MenuManager.I.currentMenu == 0 && UnityEngine.Object.FindObjectOfType<LoadingSceneHandler>().isLoaded, 1800));
                EngineLoop.RealTime = false;

                Press("<Keyboard>/enter");
                GameManager game = null;
                Assert.True(RunUntil(() => (game = GameManager.Instance) != null && game.IsInLobby(), 60));
                Assert.Equal("GameScene_GooseChapel", SceneManager.GetActiveScene().name);
                PlayerController local = PlayerController.LocalPlayerController;
                Assert.Equal(PhotonNetwork.LocalPlayer.UserId, local.UserID);

                Press("<Keyboard>/enter");
                Assert.True(RunUntil(game.IsInGame, 300));
                Assert.Equal(1, game.RoundNumber);
                Assert.IsType<Goose>(local.PlayerRole);
                Assert.Single(local.GetComponent<EntityTaskComponent>().tasks);

                Press("<Mouse>/leftButton", MatchScene.EmergencyButton);
                Assert.True(RunUntil(game.IsInMeeting, 300));
                Assert.Equal(local.UserID, game.MeetingReporterId);
                Assert.True(VotingPanelHandler.Instance.IsVotingPanelOpen);

                Assert.True(RunUntil(() => game.gameState == GameManager.GameState.Voting, 600));
                Press("<Mouse>/leftButton", MatchScene.SkipVoteButton);
                Assert.True(RunUntil(() => game.Winner != RoleType.None, 600));
                Assert.Null(game.LastEjected);
                Assert.Equal(RoleType.Goose, game.Winner);
                Assert.False(VotingPanelHandler.Instance.IsVotingPanelOpen);
                Assert.True(RunUntil(game.IsInLobby, 600));
            }
            finally
            {
                EngineLoop.RealTime = false;
                if (PlayerController.LocalPlayerController is PlayerController local)
                {
                    PlayableEntity.PlayableEntities.Remove(local.UserID);
                    PlayerController.PlayerControllers.Remove(local.UserID);
                }
                PlayerController.LocalPlayerController = null;
                LocalPlayer.Instance.controller = null;
                MapManager.InGameScene = false;
                ClassicRole.winningRole = RoleType.None;
                if (MainManager.HasInstance) UnityEngine.Object.DestroyImmediate(MainManager.I.gameObject);
                PhotonNetwork.Disconnect();
                EngineLoop.RunFrame(); // the room client hears the leave before the scene goes
                SceneManager.LoadScene(startScene);
                EngineLoop.RunFrame();
            }
        }
    }
}
