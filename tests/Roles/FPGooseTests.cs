using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers;
using Managers.GameManagers;
using Objects.PlayerRoles.FowlPlay;
using Photon.Pun;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.Fields;

namespace Tests.Roles
{
    /// <summary>A Fowl Play game in the scene host/ builds for it (the room made as the menu's create button makes it).</summary>
    public class FPGooseTests
    {
        static readonly List<string> exceptions = new List<string>();

        static void OnLog(string message, string stack, LogType type)
        {
            if (type == LogType.Exception) exceptions.Add(message + "\n" + stack);
        }

        [Fact]
        public void AFowlPlayGoosesNotesButtonOpensTheModesNotesPanelAndAPressAgainClosesIt()
        {
            exceptions.Clear();
            Application.logMessageReceived += OnLog;
            try
            {
                HostRun.CreateRoom(HostRun.HookedMainManager(), EMap.GooseChapel, EGameMode.FowlPlay);
                var fowl = (FowlPlayManager)GameModeHandler.currentGameMode;
                MapManager.Instance.StartGame();
                Frames.Wait(GameManager.Instance.startGameDelay + 0.2f);
                PlayerController local = PlayerController.LocalPlayerController;
                local.PhotonView.RPC(nameof(PlayableEntity.RPC_ReceiveRole), RpcTarget.All, (int)RoleType.FPGoose);
                EngineLoop.RunFrame();
                var notes = (UIButton)Get((FPGoose)local.PlayerRole, "notesButton");
                FowlPlayNotesHandler panel = fowl.notesHandler;
                Assert.False(panel.gameObject.activeSelf);

                notes.GetButton().OnSubmit(null);
                Assert.True(panel.gameObject.activeSelf);
                Assert.Contains("CHICKEN", ((TMPro.TMP_Text)Get(panel, "title")).text);

                notes.GetButton().OnSubmit(null);
                Assert.False(panel.gameObject.activeSelf);
                Assert.True(exceptions.Count == 0, string.Join("\n", exceptions));
            }
            finally
            {
                Application.logMessageReceived -= OnLog;
                SceneManager.LoadScene(0);
                EngineLoop.RunFrame();
                PlayableEntity.PlayableEntities.Clear();
                PlayerController.PlayerControllers.Clear();
                HostRun.LeaveTheRoom();
                Frames.Wait(0.1f);
            }
        }
    }
}
