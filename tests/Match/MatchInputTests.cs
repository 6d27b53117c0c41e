using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Host;
using Managers;
using Objects;
using Managers.GameManagers;
using Photon.Pun;
using UnityEngine;
using Xunit;

namespace Tests.Match
{
    /// <summary>What a player does in a match, from the start, by input.</summary>
    public class MatchInputTests
    {
        [Fact]
        public void StartPressedTwiceStartsOnceAndWHeldWalksThePlayerUpThenASecondGameDealsTheTasksAfresh()
        {
            using var stage = new MatchStage();
            HostRun.Press("<Mouse>/leftButton", MatchScene.StartButton);
            HostRun.Press("<Keyboard>/enter");
            Assert.True(HostRun.RunUntil(stage.Game.IsInGame, 300));
            for (int i = 0; i < 200; i++) EngineLoop.RunFrame();
            Assert.Equal(1, stage.Count("[MATCH] The game starts"));
            Assert.Single(stage.Local.GetComponent<EntityTaskComponent>().tasks);

            // Held one second, W walks the player up at its speed (3 a second), and it does not fall.
            Vector3 before = stage.Local.transform.position;
            MatchStage.Hold("<Keyboard>/w", 60);
            Vector3 walked = stage.Local.transform.position - before;
            Assert.InRange(walked.y, 2.5f, 3.5f);
            Assert.InRange(walked.x, -0.01f, 0.01f);
            for (int i = 0; i < 30; i++) EngineLoop.RunFrame();
            Assert.Equal(walked.y, (stage.Local.transform.position - before).y, 3);

            // The meeting ends the game (no duck); back in the lobby, a second game deals one task again.
            HostRun.Press("<Mouse>/leftButton", MatchScene.EmergencyButton);
            Assert.True(HostRun.RunUntil(() => stage.Game.gameState == GameManager.GameState.Voting, 600));
            HostRun.Press("<Mouse>/leftButton", MatchScene.SkipVoteButton);
            Assert.True(HostRun.RunUntil(stage.Game.IsInLobby, 1200));
            Assert.Empty(stage.Local.GetComponent<EntityTaskComponent>().tasks);
            stage.StartTheGame();
            Assert.Equal(2, stage.Count("[MATCH] The game starts"));
            Assert.Single(stage.Local.GetComponent<EntityTaskComponent>().tasks);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void TheHudShowsHidesAndCopiesTheRoomsCodeAndItsLeaveButtonLeavesTheRoomForTheMenuWhereEnterMakesANewRoom()
        {
            using var stage = new MatchStage();
            PlayerController first = stage.Local;
            // The HUD shows the room's code; hidden, it shows stars; copied, it is on the clipboard.
            string code = PhotonNetwork.CurrentRoom.Name;
            Assert.Equal(code, MapManager.Instance.roomName.text);
            HostRun.Press("<Mouse>/leftButton", MatchScene.HideCodeButton);
            Assert.True(MapManager.Instance.IsRoomCodeHidden());
            Assert.Equal(new string('*', code.Length), MapManager.Instance.roomName.text);
            HostRun.Press("<Mouse>/leftButton", MatchScene.CopyCodeButton);
            Assert.Equal(code, GUIUtility.systemCopyBuffer);
            HostRun.Press("<Mouse>/leftButton", MatchScene.HideCodeButton);
            Assert.Equal(code, MapManager.Instance.roomName.text);

            HostRun.Press("<Mouse>/leftButton", MatchScene.LeaveButton);
            Assert.True(HostRun.RunUntil(() => GameManager.Instance == null && scr_MenuManager.I.currentMenu == 0, 60));
            Assert.False(PhotonNetwork.InRoom);
            Assert.Empty(PlayerController.PlayerControllers);
            Assert.Null(PlayerController.LocalPlayerController);
            Assert.False(MapManager.InGameScene);

            // Enter (Create Game, selected) makes a new room, where the player spawns again.
            HostRun.Press("<Keyboard>/enter");
            Assert.True(HostRun.RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
            Assert.NotNull(stage.Local);
            Assert.NotSame(first, stage.Local);
            Assert.Equal(PhotonNetwork.LocalPlayer.UserId, stage.Local.UserID);
            stage.StartTheGame();
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void ThePlayerWalksToTheBellUsesItWithTheHudsUseButtonsKeyAndAClickOnTheReportDoesTheTaskInEachGame()
        {
            using var stage = new MatchStage();
            stage.StartTheGame();
            GameTask task = stage.Local.taskComponent.tasks[0];
            UIButton use = PlayerButtonController.Instance.GetButtonFromKey(PlayerButtonController.USE_BUTTON_NAME);
            Assert.NotNull(use);

            // Away from the bell the use button is off: a click on it opens nothing.
            Assert.False(use.Interactable);
            HostRun.Press("<Mouse>/leftButton", MatchScene.UseButton);
            Assert.False(task.taskPanel.isCurrentlyOpen);

            MatchStage.Hold("<Keyboard>/w", 60);
            Assert.True(use.Interactable);
            // The use key (E, the game controls' Use) clicks the HUD's use button.
            HostRun.Press("<Keyboard>/e");
            Assert.True(task.taskPanel.isCurrentlyOpen);
            Assert.Same(task.taskPanel, MapManager.Instance.CurrentTaskPanel);
            Assert.True(MapManager.Instance.IsTaskPanelOpen);
            Assert.True(task.isInteracting);

            HostRun.Press("<Mouse>/leftButton", MatchScene.TaskReport);
            Assert.True(task.IsCompleted);
            Assert.False(task.taskPanel.isCurrentlyOpen);
            Assert.False(MapManager.Instance.IsTaskPanelOpen);
            Assert.Equal(1, stage.Count("completes the task Ring the bell (0 left)"));
            // Done, the bell is of no more use; the geese (no duck) have won.
            EngineLoop.RunFrame();
            Assert.False(use.Interactable);
            Assert.True(HostRun.RunUntil(() => stage.Game.Winner == RoleType.Goose, 10));

            // The next game's task, on the same bell and report, starts undone: the report signs it again.
            Assert.True(HostRun.RunUntil(stage.Game.IsInLobby, 900));
            stage.StartTheGame();
            task = stage.Local.taskComponent.tasks[0];
            HostRun.Press("<Keyboard>/e");
            HostRun.Press("<Mouse>/leftButton", MatchScene.TaskReport);
            Assert.True(task.IsCompleted);
            Assert.Equal(2, stage.Count("completes the task Ring the bell (0 left)"));
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }
    }
}
