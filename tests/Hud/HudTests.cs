/*
 * Drives matches and menus end to end through queued key presses and clicks, and checks the HUD
 * and the controls: the settings panel, task list, role icon, minimap, voice and chat keys, the
 * name tag, the lounge and tutorial rooms, and the death stinger. Four tests open a MatchStage in
 * a using declaration and finish by asserting that its Errors list is empty. The others start from
 * the menu with StartToTheMenu, save the active scene's name first, and call Leave with it in a
 * finally block, so the next test begins in the same scene. Private fields are read through
 * Fields.Get.
 */
using Handlers.CommonHandlers.UIHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.TaskHandlers;
using Host;
using Managers;
using Managers.GameManagers;
using Objects;
using System.Linq;
using Tests.Match;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.Fields;
using static Tests.HostRun;

namespace Tests.Hud
{
    /// <summary>The match's HUD and the game controls' keys, from the start.</summary>
    public class HudTests
    {
        /// <summary>
        /// Read anew on each use from the map manager's game panel, so it always refers to the
        /// current match's panel.
        /// </summary>
        static GamePanelHandler Panel => MapManager.Instance.gamePanel.GetComponent<GamePanelHandler>();

        [Fact]
        public void InAMatchEscapeOpensTheClientSettingsAsOnTheMenuClosesThemAgainAndTheHudsCogOpensThem()
        {
            // The using declaration disposes the stage when the method exits, failed assertions
            // included.
            using var stage = new MatchStage();
            GameObject settings = GlobalPanelsHandler.Instance.ClientSettingsPanel.gameObject;
            // Closed is judged by the panel's own flag and open by activeInHierarchy, so an open
            // panel must also have every parent active.
            Assert.False(settings.activeSelf);
            Press("<Keyboard>/escape");
            Assert.True(settings.activeInHierarchy);
            Press("<Keyboard>/escape");
            Assert.False(settings.activeSelf);
            // The cog is clicked after the second Escape, so it must reopen a panel that was just
            // closed.
            Click(MatchScene.SettingsCog);
            Assert.True(settings.activeInHierarchy);
            // The joined errors serve as the failure message, so a failure shows each logged
            // exception.
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void TheTaskListListsTheDealtTaskTabHidesAndShowsItTheDoneTaskIsCrossedAndTheRoleIconShowsTheRoleForTheGame()
        {
            using var stage = new MatchStage();
            GamePanelHandler panel = Panel;
            UIRoleIconHandler icon = panel.uiRoleIconHandler;
            Assert.Equal(0, panel.TaskListGetNumberOfTasks());
            // Tab in the lobby, with no task, only hides the empty list; Tab again shows it.
            Press("<Keyboard>/tab");
            Assert.False(panel.TaskListIsVisible());
            Press("<Keyboard>/tab");
            Assert.True(panel.TaskListIsVisible());

            stage.StartTheGame();
            EngineLoop.RunFrame();
            // In this stage's match the local player is dealt the goose role, and the icon's
            // private text must equal the role's name.
            Assert.Equal(RoleType.Goose, icon.RoleType);
            Assert.Equal(stage.Local.PlayerRole.Name, ((TMP_Text)Get(icon, "roleText")).text);
            Assert.Equal(1, panel.TaskListGetNumberOfTasks());
            TMP_Text entry = (TMP_Text)Get(panel.TaskListGetTaskAtIndex(0).GetComponent<TaskPrefabHandler>(), "taskText");
            Assert.Equal("Ring the bell", entry.text);
            // Masking with Strikethrough keeps only that style bit; zero means the entry is not
            // crossed out yet.
            Assert.Equal(0, (int)(entry.fontStyle & FontStyles.Strikethrough));
            // The HUD's tasks button hides the list just as Tab does, and Tab then shows it again.
            Click(MatchScene.TasksButton);
            Assert.False(panel.TaskListIsVisible());
            Press("<Keyboard>/tab");
            Assert.True(panel.TaskListIsVisible());

            // Holding W for 60 frames, then E and a click on the task report, are the inputs that
            // finish the one dealt task; a frame follows before the entry's style is read.
            MatchStage.Hold("<Keyboard>/w", 60);
            Press("<Keyboard>/e");
            Click(MatchScene.TaskReport);
            EngineLoop.RunFrame();
            Assert.NotEqual(0, (int)(entry.fontStyle & FontStyles.Strikethrough));

            // The geese have won: the icon shows no role; back in the lobby the last game's task leaves the list.
            Assert.True(RunUntil(() => stage.Game.Winner == RoleType.Goose, 10));
            // Once the geese have won, the icon clears both its role and its text.
            Assert.Equal(RoleType.None, icon.RoleType);
            Assert.Equal("", ((TMP_Text)Get(icon, "roleText")).text);
            // Up to 600 frames are allowed for the return to the lobby, then one more frame before
            // the list is counted.
            Assert.True(RunUntil(stage.Game.IsInLobby, 600));
            EngineLoop.RunFrame();
            Assert.Equal(0, panel.TaskListGetNumberOfTasks());
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void OnceTheGameStartsMOpensTheMapWhoseDotStandsWhereThePlayerStandsAndMClosesIt()
        {
            using var stage = new MatchStage();
            MiniMapHandler miniMap = MapManager.Instance.miniMapHandler;
            GameObject mapPanel = miniMap.UIMapHandler.gameObject;
            // In the lobby the map doesn't open yet.
            Press("<Keyboard>/m");
            Assert.False(mapPanel.activeSelf);

            stage.StartTheGame();
            // After the game starts, the same M press that did nothing in the lobby opens the map.
            Press("<Keyboard>/m");
            Assert.True(miniMap.IsOpen);
            Assert.True(mapPanel.activeSelf);
            MatchStage.Hold("<Keyboard>/w", 60);
            // Thirty more frames pass after the walk before the dot's position is read.
            for (int i = 0; i < 30; i++) EngineLoop.RunFrame();
            // The private blip's local position is compared with the handler's own mapping of the
            // player's world position, within one unit.
            Vector2 dot = ((Component)Get(miniMap, "blipImage")).transform.localPosition;
            Vector2 expected = miniMap.WorldPositionToMinimapPosition(stage.Local.transform.position);
            Assert.True(expected.y > 100f);
            Assert.True(Vector2.Distance(dot, expected) < 1f, $"{dot} {expected}");
            Press("<Keyboard>/m");
            Assert.False(mapPanel.activeSelf);
            // A click on the minimap opens it too.
            Click(MatchScene.MiniMapButton);
            Assert.True(mapPanel.activeSelf);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void VMutesAndUnmutesTheMicCHeldTalksTAndHClickTheChatAndHelpButtonsAndLLeaves()
        {
            using var stage = new MatchStage();
            // Each V press flips the mute flag: the first mutes, the second unmutes.
            Press("<Keyboard>/v");
            Assert.True(VoiceChatManager.Instance.IsMuted);
            Press("<Keyboard>/v");
            Assert.False(VoiceChatManager.Instance.IsMuted);

            // C is pressed and released through the queue directly rather than with Press, so
            // TalkingPtt can be read while the key is still held.
            InputQueue.Press("<Keyboard>/c");
            EngineLoop.RunFrame();
            Assert.True(stage.Game.TalkingPtt);
            InputQueue.Release("<Keyboard>/c");
            EngineLoop.RunFrame();
            Assert.False(stage.Game.TalkingPtt);

            // panelsOpened is a static counter, so the count is taken first and the check is
            // relative to it; T and H must each add exactly one.
            int opened = GenericUIHandler.panelsOpened;
            Press("<Keyboard>/t");
            Press("<Keyboard>/h");
            Assert.Equal(opened + 2, GenericUIHandler.panelsOpened);

            Press("<Keyboard>/l");
            // L must, within 60 frames, remove the game manager and bring the menu back to screen
            // 0, and the room must be left.
            Assert.True(RunUntil(() => GameManager.Instance == null && scr_MenuManager.I.currentMenu == 0, 60));
            Assert.False(Photon.Pun.PhotonNetwork.InRoom);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void TheNicknameTypedOnTheMenuIsTheOneThePlayersTagShowsInTheRoomWithItsRoleOnceDealt()
        {
            // The active scene's name is saved before anything starts, so Leave can bring it back.
            string startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // The rooms list selects its Create Room button for its first minute (which ends an edit): type after.
                Frames.Wait(61f);
                // The click focuses the nickname field; the later click away from it ends the
                // edit, after which the name must be both saved in PlayerPrefs and set on Photon.
                Click(StartSettings.NicknameField);
                Type("honk");
                Click(new Rect(960, 300, 1, 1));
                Assert.Equal("honk", PlayerPrefs.GetString(global::Handlers.MenuSceneHandlers.MainMenuScreenHandler.INPUT_NICKNAME_KEY));
                Assert.Equal("honk", Photon.Pun.PhotonNetwork.NickName);

                // This click must end in a room's lobby, as the wait that follows requires.
                Click(new Rect(960, 540, 1, 1));
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                PlayerController local = PlayerController.LocalPlayerController;
                Assert.Equal("honk", local.Nickname);
                Assert.Equal("honk", local.PlayerName.NameText.text);
                // The room's players (as the others see them) carry the name.
                Assert.Equal("honk", Photon.Pun.PhotonNetwork.CurrentRoom.GetPlayer(Photon.Pun.PhotonNetwork.LocalPlayer.ActorNumber).NickName);
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(GameManager.Instance.IsInGame, 300));
                // After the deal, the tag's role text must be the role's coloured name.
                Assert.Equal(local.PlayerRole.RoleColoredName, local.PlayerName.NameRole);
            }
            finally
            {
                // The saved nickname, the Photon nickname and the saved constant are all cleared,
                // so later tests start without a name.
                PlayerPrefs.DeleteKey(global::Handlers.MenuSceneHandlers.MainMenuScreenHandler.INPUT_NICKNAME_KEY);
                Photon.Pun.PhotonNetwork.NickName = GGDManager.SavConstants.Nickname = string.Empty;
                Leave(startScene);
            }
        }

        [Fact]
        public void TheMenusLoungeButtonMakesARoomToHangOutInOnTheLoungeWithNoStartAndNoRound()
        {
            string startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Click(StartSettings.MenuButtons["Lounge"]);
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                Assert.IsType<LoungeManager>(MapManager.Instance);
                Assert.Equal(EGameMode.HangingOut, MainManager.I.roomManager.GetCurrentGameMode());
                // A lounge room has no game mode manager at all.
                Assert.Null(Object.FindObjectOfType<GameModeManager>());
                Assert.NotNull(PlayerController.LocalPlayerController);
                // Enter (no Start is there) and a click where the lobby's Start would be start nothing.
                Press("<Keyboard>/enter");
                Click(MatchScene.StartButton);
                // Four seconds of frames give any start time to begin before the checks that the
                // room is still in its lobby and no round has been counted.
                Frames.Wait(4f);
                Assert.True(GameManager.Instance.IsInLobby());
                Assert.Equal(0, GameManager.Instance.RoundNumber);
            }
            finally
            {
                Leave(startScene);
            }
        }

        [Fact]
        public void TheMenusTutorialButtonMakesATutorialRoomWhoseGuideShowsItsStepsMovesOnWithNextAndIsFinished()
        {
            PlayTutorial("Tutorial", EClippyTutorialMessage.GOOSETUTORIAL_WELCOME, EClippyTutorialMessage.GOOSETUTORIAL_MOVEMENT,
                EClippyTutorialMessage.GooseTutorial_Outro, () =>
                {
                    // The game's server plays the guide's script (its tutorial event, sent here as the server would).
                    TutorialManager tutorial = Object.FindObjectOfType<TutorialManager>();
                    // Sent with true, the event opens the guide in its introduction state and
                    // alive; sent again with false, it ends the guide.
                    new TutorialEvents { Owner = tutorial }.SendGameModeEvent(ETutorialEvent.PLAY_CLIPPY_SCRIPT, Photon.Pun.RpcTarget.All, true, false);
                    Assert.Equal(TutorialManager.TutorialClippy.EGuideState.Introduction, tutorial.clippyInstance.GuideState);
                    Assert.True(tutorial.clippyInstance.IsAlive);
                    new TutorialEvents { Owner = tutorial }.SendGameModeEvent(ETutorialEvent.PLAY_CLIPPY_SCRIPT, Photon.Pun.RpcTarget.All, false, false);
                    Assert.False(tutorial.clippyInstance.IsAlive);

                    // Next on a step that closes the guide itself (the after-scan tasks, which the game's animator moves on) leaves it closed.
                    ClippyTutorialManager guide = MainManager.I.clippyHandler;
                    // The after-scan step is moved on by the game's animator, so one is given to
                    // the gameplay manager before that step starts.
                    GameplayManager.Instance.gameAnimator = GameplayManager.Instance.gameObject.AddComponent<Animator>();
                    guide.SetState(EClippyTutorialState.GooseTutorial_AfterScan);
                    guide.SetCurrentIndex(EClippyTutorialScript.GooseTutorial_AfterScan_Tasks);
                    guide.StartScript(EClippyTutorialScript.GooseTutorial_AfterScan, new ClippyTutorialArrows(), false);
                    // Next on this step must leave the guide closed rather than open another
                    // message.
                    guide.ShowNextMessage();
                    Assert.False(guide.IsTutorialMessageOpened());
                });
        }

        [Fact]
        public void TheDucksTutorialButtonPlaysTheDucksTutorialAsTheDuckFromItsFirstStepToItsOutro()
        {
            // The duck button's tutorial runs the same walk-through, and the check afterwards
            // requires the local player to have been dealt the duck role.
            PlayTutorial("Tutorial Duck", EClippyTutorialMessage.DUCKTUTORIAL_WELCOME, EClippyTutorialMessage.DUCKTUTORIAL_ROLEINTRO,
                EClippyTutorialMessage.DuckTutorial_Outro, () => Assert.Equal(RoleType.Duck, PlayerController.LocalPlayerController.PlayerRole.RoleType));
        }

        /// <summary>A step is typed a letter every so many real seconds (WaitForSecondsRealtime): the frames it takes follow the machine's speed.</summary>
        const int TypingFrames = 3000;

        /// <summary>
        /// Screen 0's tutorial button makes a tutorial room; its Start starts the guide on the tutorial's first step
        /// (a click on Next while it is typed does nothing), Next moves on to the second and on to the outro, which
        /// marks the tutorial completed, and the last Next closes the guide; then the test's own checks, if any.
        /// </summary>
        static void PlayTutorial(string button, EClippyTutorialMessage first, EClippyTutorialMessage second, EClippyTutorialMessage outro, System.Action then = null)
        {
            string startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // The static tutorial state is saved here and put back in the finally block, since the
            // walk-through changes it.
            EClippyTutorialState before = Clippy.currentTutorialState;
            try
            {
                StartToTheMenu();
                Click(StartSettings.TutorialButtons[button]);
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                Assert.Equal(EGameMode.Tutorial, MainManager.I.roomManager.GetCurrentGameMode());
                Assert.NotNull(Object.FindObjectOfType<TutorialManager>());
                ClippyTutorialManager guide = MainManager.I.clippyHandler;
                // The guide shows nothing until the tutorial room's Start is clicked.
                Assert.False(guide.IsTutorialMessageOpened());

                Click(MatchScene.StartButton);
                Assert.True(RunUntil(GameManager.Instance.IsInGame, 300));
                Assert.True(guide.IsTutorialMessageOpened());
                TMP_Text text = (TMP_Text)Get(guide, "tutorialText");
                GameObject next = ((Component)Get(guide, "nextButton")).gameObject;
                // While a step is typed its Next button is hidden: a click there does nothing.
                Click(MatchScene.TutorialNext);
                // The Next button reappearing, within TypingFrames frames, marks the step as fully
                // typed; the text then equals the name of the step's enum value.
                Assert.True(RunUntil(() => next.activeSelf, TypingFrames));
                Assert.Equal(first.ToString(), text.text);
                Click(MatchScene.TutorialNext);
                Assert.True(RunUntil(() => next.activeSelf, TypingFrames));
                Assert.Equal(second.ToString(), text.text);
                // At most 40 further steps are clicked through, and the loop stops as soon as the
                // guide closes. The asserts after it need the guide closed, the outro's text still
                // shown and the completed flag saved.
                for (int step = 0; step < 40 && guide.IsTutorialMessageOpened(); step++)
                {
                    Assert.True(RunUntil(() => next.activeSelf, TypingFrames));
                    Click(MatchScene.TutorialNext);
                }
                Assert.False(guide.IsTutorialMessageOpened());
                Assert.Equal(outro.ToString(), text.text);
                Assert.True(OptionsDataManager.Instance.OptionSaveData.Tutorial.tutorialCompleted);
                // The test's own checks run while the tutorial room is still up, before the
                // cleanup.
                then?.Invoke();
            }
            finally
            {
                Clippy.currentTutorialState = before;
                // Clearing the tutorial save data and saving keep the completed flag from carrying
                // into later tests.
                OptionsDataManager.Instance.OptionSaveData.Tutorial = null;
                OptionsDataManager.Instance.SaveSettings();
                Leave(startScene);
            }
        }

        [Fact]
        public void APlayerKilledByAnotherPlayersDuckSeesTheDeathStingerWhichHidesItselfAndGoesOnAsAGhost()
        {
            string startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                // The local nickname is set before the room is made, so the stinger's victim name
                // can be checked against it.
                Photon.Pun.PhotonNetwork.NickName = "Gerald";
                OtherPlayers.Start(3, 0);
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
                GameManager game = GameManager.Instance;
                PlayerController local = PlayerController.LocalPlayerController;
                // The other player is found in the controllers' table by the first other client's
                // user ID.
                PlayerController other = PlayerController.PlayerControllers[OtherPlayers.Clients[0].UserId];
                Click(MatchScene.StartButton);
                Assert.True(RunUntil(game.IsInGame, 300));
                // The master deals the roles (the hand-out's own call): the other player is a duck, the others geese.
                foreach (PlayerController player in game.playerEntities)
                    player.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), Photon.Pun.RpcTarget.All, (int)(player == other ? RoleType.Duck : RoleType.Goose));
                // A frame lets the role calls arrive before the stinger is read.
                EngineLoop.RunFrame();
                DeathStingerSplash stinger = MapManager.Instance.deathStingerSplash;
                Assert.False(stinger.gameObject.activeSelf);

                // The duck's machine kills the player in its reach (its kill button's own kill).
                foreach (PlayableEntity player in game.playerEntities)
                    if (player != local) player.transform.position = local.transform.position + new Vector3(player == other ? 0.5f : 20f, 0f, 0f);
                // Only the other player stands within half a unit of the local player; the rest
                // are twenty units away, so SetKillTarget must pick the local player.
                var duck = (global::Objects.PlayerRoles.Classic.ClassicRole)other.PlayerRole;
                Assert.True(duck.SetKillTarget());
                duck.DoKillTarget();
                Assert.True(local.IsDead);
                Assert.True(stinger.gameObject.activeSelf);
                Assert.Equal("Gerald", ((TMP_Text)Get(stinger, "victimName")).text);
                Assert.Equal("Red Team", ((TMP_Text)Get(stinger, "killerName")).text);
                // After 6.5 seconds of frames the stinger must have hidden itself.
                Frames.Wait(6.5f);
                Assert.False(stinger.gameObject.activeSelf);
                // One duck to two living geese: the game goes on, the killed player in it as a ghost (it no longer collides).
                Assert.True(game.IsInGame());
                Assert.True(local.IsDead);
                // The dead player's collider is turned off, so the ghost no longer collides.
                Assert.False(local.Collider.enabled);
            }
            finally
            {
                // The nickname is cleared, Leave runs, and OtherPlayers is then started with no
                // others, so none carry into the next test.
                Photon.Pun.PhotonNetwork.NickName = string.Empty;
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }
    }
}
