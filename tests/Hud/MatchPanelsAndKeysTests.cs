/*
 * Runs more match scenarios on the host. A focused chat field swallows game keys until its message
 * is sent. The help panel is checked for its room code, its close button and how it blocks the
 * clicks beneath it. The deafen key is checked together with V's undeafen, the friends panel's
 * accept and invite are tested against a second account on the services backend, and the sandbox's
 * zoom keys are tested on the main camera. MatchStage tests require the stage's errors to be
 * empty; the sandbox test Leaves back to its starting scene, and the friends test removes the
 * friendship in finally.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.SettingsHandler;
using Host;
using Managers;
using Managers.GameManagers;
using UnityEngine;
using TMPro;
using Tests.Match;
using Xunit;
using static Tests.Fields;
using static Tests.HostRun;

namespace Tests.Hud
{
    /// <summary>The match's keys while a field is typed in, the help panel, the deafen key, the friends panel and the main camera, from the start.</summary>
    public class MatchPanelsAndKeysTests
    {
        [Fact]
        public void LettersTypedInTheChatAreSentAndPressNoGameKeyWhichWorksAgainOnceTheMessageIsSent()
        {
            using var stage = new MatchStage();
            stage.StartTheGame();
            Press("<Keyboard>/t");
            // T opens the chat, and the click puts the keyboard focus in its field.
            Click(MatchScene.ChatField(MatchScene.LobbyChat));
            int opened = GenericUIHandler.panelsOpened;
            Vector3 standing = PlayerController.LocalPlayerController.transform.position;
            // Each letter is also a game key (help, mute, map, chat, use, leave, walk). The
            // asserts below check that none of them acted while the field held the keyboard.
            foreach (char key in "hvmtelwd") Press("<Keyboard>/" + key);
            Press("<Keyboard>/enter");
            // stage.Count is expected to find the sent text exactly once, with its ": " prefix.
            Assert.Equal(1, stage.Count(": hvmtelwd"));
            Assert.Equal(standing, PlayerController.LocalPlayerController.transform.position);
            Assert.Equal(opened, GenericUIHandler.panelsOpened);
            Assert.False(VoiceChatManager.Instance.IsMuted);
            Assert.False(MapManager.Instance.miniMapHandler.IsOpen);
            // Still being in the room shows that L didn't leave it.
            Assert.True(Photon.Pun.PhotonNetwork.InRoom);
            // Sent, the field has let the keyboard go: V mutes.
            Press("<Keyboard>/v");
            Assert.True(VoiceChatManager.Instance.IsMuted);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void HOpensTheHelpPanelOnItsInfoPageWithTheRoomsCodeItsCloseButtonHidesItAndTheHudsHelpButtonOpensItAgain()
        {
            using var stage = new MatchStage();
            HelpPanelHandler help = MapManager.Instance.helpPanelHandler;
            Assert.False(help.gameObject.activeSelf);
            Press("<Keyboard>/h");
            Press("<Keyboard>/h");
            Assert.True(help.gameObject.activeInHierarchy);
            Assert.True(help.IsOpen());
            // The panel shows the room name with spaces and colons removed; for example, "AB 12:3"
            // becomes "AB123".
            Assert.Equal(Photon.Pun.PhotonNetwork.CurrentRoom.Name.Replace(" ", "").Replace(":", ""), ((TMP_Text)Get(help, "roomId")).text);
            // The mode-and-size line is expected to begin with the literal text
            // "Lobbies/MaxPlayers ".
            Assert.StartsWith("Lobbies/MaxPlayers ", ((TMP_Text)Get(help, "gamemodeAndMaxPlayersText")).text);
            // The panel takes the clicks that fall on it: the lobby's Start under it is not pressed.
            Click(MatchScene.StartButton);
            Assert.True(stage.Game.IsInLobby());
            Click(MatchScene.HelpClose);
            Assert.False(help.gameObject.activeSelf);
            Click(MatchScene.HelpButton);
            Assert.True(help.IsOpen());
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void BDeafensThroughTheWorldMicsHeadphonesAndAgainOrVUndeafens()
        {
            using var stage = new MatchStage();
            VoiceChatManager voice = VoiceChatManager.Instance;
            // B deafens, and that also mutes the mic and sets Deafened on the mic input manager.
            Press("<Keyboard>/b");
            Assert.True(voice.IsDeafen);
            Assert.True(voice.IsMuted);
            Assert.True(global::Managers.SettingsManagers.MicInputManager.Instance.Deafened);
            Press("<Keyboard>/b");
            Assert.False(voice.IsDeafen);
            Assert.False(voice.IsMuted);
            // V (the mic's unmute) undeafens too.
            Press("<Keyboard>/b");
            Assert.True(voice.IsDeafen);
            Press("<Keyboard>/v");
            Assert.False(voice.IsDeafen);
            Assert.False(voice.IsMuted);
            Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
        }

        [Fact]
        public void InARoomOOpensTheFriendsPanelWhoseRowOfAnOnlineFriendOffersTheInviteWhichReachesTheFriend()
        {
            using var stage = new MatchStage();
            // The second account uses a fresh device id, so every run adds a new friend request to
            // the local user. The finally block posts removeFriend for it.
            string me = global::Handlers.VerificationHandler.I.userId;
            var other = new Social.OtherAccount("friend-device-" + System.Guid.NewGuid());
            Assert.Equal(200, other.Post("addFriend", new { friendId = me }).status);
            try
            {
                Press("<Keyboard>/o");
                Assert.True(MenuManager.Instance.friendsPanel.activeInHierarchy);
                // Row looks up the friend row anew on every call, so the checks below see rows
                // built after the panel opened.
                Friend Row() => MenuManager.Instance.friendsListHolder.GetComponentInChildren<Friend>();
                // The services backend's RunUntil is used, so the wait also covers the backend's
                // replies.
                Assert.True(ServicesBackend.RunUntil(() => Row() != null && Row().AcceptFriendGroup.activeSelf));
                Click(StartSettings.FriendRowButtons["Accept"]);
                Assert.True(ServicesBackend.RunUntil(() => Row() != null && Row().InviteButton[0].gameObject.activeSelf));
                Click(StartSettings.FriendRowButtons["Invite"]);
                // The invite is checked from the friend's side: its friends list JSON must contain
                // an invitation whose friendId starts with the local user's id.
                Assert.True(ServicesBackend.RunUntil(() => other.Post("getFriendsList", new { }).text.Contains("\"invitations\":[{\"friendId\":\"" + me)));
                Click(StartSettings.SocialPlaces["Friends Close"]);
                Assert.False(MenuManager.Instance.friendsPanel.activeSelf);
                Assert.True(stage.Errors.Count == 0, string.Join("\n", stage.Errors));
            }
            finally { other.Post("removeFriend", new { friendId = me }); }
        }

        [Fact]
        public void InTheSandboxsGameMinusAndEqualsZoomTheMainCameraOutAndIn()
        {
            string startScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                Click(StartSettings.HostPlaces["Host Game"]);
                // Clicking the "Sandbox Bubble" item selects the sandbox mode before Host is
                // clicked.
                ClickOn("Sandbox Bubble");
                Click(StartSettings.HostPlaces["Host"]);
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 120));
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => GameManager.Instance.IsInGame(), 300));
                Camera camera = Camera.main;
                // The map's own main camera must be the one Camera.main returns.
                Assert.Same(MapManager.Instance.mainCamera, camera);
                float size = camera.orthographicSize;
                // Holding minus for 20 frames must raise the orthographic size, showing more of
                // the map, and holding equals for 10 frames must lower it again.
                MatchStage.Hold("<Keyboard>/minus", 20);
                Assert.True(camera.orthographicSize > size);
                size = camera.orthographicSize;
                MatchStage.Hold("<Keyboard>/equals", 10);
                Assert.True(camera.orthographicSize < size);
            }
            finally { Leave(startScene); }
        }
    }
}
