using Handlers.SettingsHandler;
using Photon.Pun;
using TMPro;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Handlers
{
    public class HelpPanelHandlerTests
    {
        [Fact]
        public void OpeningTheHelpShowsTheRoomsCodeAndMaxPlayersOnItsInfoPageAndTheCodeCopiesAndHides()
        {
            var settings = new GameObject("settings").AddComponent<global::Handlers.SettingsHandler.SettingsHandler>();
            settings.gooseChance = new GameObject("goose chance").AddComponent<RoleChanceHandler>();
            settings.rolePanel = new GameObject("role panel");
            Set(settings, "helpPopupText", new GameObject("popup").AddComponent<TextMeshProUGUI>());
            new GameObject("setups").AddComponent<SetupsMenu>().MapFeatures = new GameObject("map features");
            var help = UIParts.Prefab<HelpPanelHandler>("help panel");
            var info = new GameObject("info");
            info.SetActive(false);
            Set(help, "containers", new[] { info });
            Set(help, "gamepadNavHelper", Parts.Child(help, "navigation").AddComponent<GamepadNavHelper>());
            help.gameObject.SetActive(true);
            bool opened = false;
            help.OnHelpPanelOpened += () => opened = true;
            int maxPlayers = PlayerDataManager.PlayerData.Settings.MaxPlayers;
            PlayerDataManager.PlayerData.Settings.MaxPlayers = 12;
            PhotonNetwork.ConnectToRegion("eu");
            PhotonNetwork.CreateRoom("AB:CD 7");
            try
            {
                help.OpenPanel();
                Assert.True(opened);
                Assert.True(info.activeSelf);
                Assert.Equal("ABCD7", ((TMP_Text)Get(help, "roomId")).text);
                Assert.Equal("Lobbies/MaxPlayers 12", ((TMP_Text)Get(help, "gamemodeAndMaxPlayersText")).text);
                Assert.False(help.showRegularGoose);

                help.CopyRoomId();
                Assert.Equal("ABCD7", GUIUtility.systemCopyBuffer);
                Assert.Contains("AB:CD 7", ((TMP_Text)Get(settings, "helpPopupText")).text);
                help.ToggleRoomCodeVisibility();
                Assert.False(((GameObject)Get(help, "roomIdContainer")).activeSelf);
            }
            finally
            {
                PlayerDataManager.PlayerData.Settings.MaxPlayers = maxPlayers;
                PhotonNetwork.Disconnect();
                GUIUtility.systemCopyBuffer = "";
            }
        }
    }
}
