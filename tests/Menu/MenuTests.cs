using System;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LoadingSceneHandlers;
using Handlers.MenuSceneHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Host;
using Photon.Pun;
using Managers;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests.Menu
{
    /// <summary>The menu from the start, as the host builds it, driven by a player's clicks.</summary>
    public class MenuTests
    {
        static bool RunUntil(Func<bool> condition, int maxFrames)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) EngineLoop.RunFrame();
            return condition();
        }

        /// <summary>A click at the place's centre, through the input queue as HOST_INPUT's are.</summary>
        static void Click(Rect place)
        {
            InputQueue.Move("<Mouse>/position", new Vector2(place.x, place.y));
            InputQueue.Press("<Mouse>/leftButton");
            EngineLoop.RunFrame();
            InputQueue.Release("<Mouse>/leftButton");
            EngineLoop.RunFrame();
        }

        [Fact]
        public void AfterLoadingTheMenuShowsItsButtonsQuickPlayFindsNoRoomAndSaysSoAndExploreTakesThePlayerToTheMapsLobby()
        {
            string startScene = SceneManager.GetActiveScene().name;
            EngineLoop.RealTime = true;
            try
            {
                Program.Start();
                Assert.True(RunUntil(() => scr_MenuManager.I.currentMenu == 0 && UnityEngine.Object.FindObjectOfType<LoadingSceneHandler>().isLoaded, 1800));
                EngineLoop.RealTime = false;
                Assert.True(RunUntil(() => MenuSceneHandler.Instance != null, 60));
                Assert.False(LoadManager.Instance.Loading.IsOpen());
                Assert.Same(MainMenuScreenHandler.Instance.GetStartScene(), MainMenuScreenHandler.Instance.GetCurrentScene());

                // A click on nothing does nothing; quick play finds no room on this machine and says so in a popup.
                Click(new Rect(1500, 1000, 1, 1));
                Assert.False(GlobalPanelsHandler.Instance.IsAnyPopupActive());
                Click(StartSettings.MenuButtons["Quick Play"]);
                Assert.True(GlobalPanelsHandler.Instance.IsPopupActive(GenericPopupHandler.PopupVariant.OneButton));
                Click(StartSettings.PopupButtons[0]);
                Assert.False(GlobalPanelsHandler.Instance.IsAnyPopupActive());

                Click(StartSettings.MenuButtons["Explore"]);
                Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameScene_GooseChapel", 120));
            }
            finally
            {
                // The map's lobby spawned the local player: it leaves with the scene, as the match tests have it.
                EngineLoop.RealTime = false;
                if (PlayerController.LocalPlayerController is PlayerController local)
                {
                    PlayableEntity.PlayableEntities.Remove(local.UserID);
                    PlayerController.PlayerControllers.Remove(local.UserID);
                }
                PlayerController.LocalPlayerController = null;
                LocalPlayer.Instance.controller = null;
                MapManager.InGameScene = false;
                if (MainManager.HasInstance) UnityEngine.Object.DestroyImmediate(MainManager.I.gameObject);
                PhotonNetwork.Disconnect();
                EngineLoop.RunFrame();
                SceneManager.LoadScene(startScene);
                EngineLoop.RunFrame();
            }
        }
    }
}
