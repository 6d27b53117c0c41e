using Handlers.CommonHandlers.UIHandlers;
using Handlers.MenuSceneHandlers;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Tests.HostRun;

namespace Tests.Menu
{
    /// <summary>The menu from the start, as the host builds it, driven by a player's clicks.</summary>
    public class MenuTests
    {
        [Fact]
        public void AfterLoadingTheMenuShowsItsButtonsQuickPlayFindsNoRoomAndSaysSoAndExploreTakesThePlayerToTheMapsLobby()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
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
                Leave(startScene);
            }
        }

        [Fact]
        public void ExploringTheLoungeWithTheWarningsOnMakesItsRoomAndShowsThePublicRoomWarning()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Assert.True(RunUntil(() => MenuSceneHandler.Instance != null, 60));
                MenuSceneHandler.Instance.Explore(EMap.Lounge);
                Assert.True(PublicGameWarning.Instance.ForCreating);
                Assert.True(RunUntil(() => SceneManager.GetActiveScene().name == "GameScene_Lounge", 120));
            }
            finally
            {
                Leave(startScene);
            }
        }
    }
}
