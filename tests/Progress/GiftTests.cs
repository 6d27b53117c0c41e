/*
 * Gift tests driven through screen clicks. Each one starts from StartWithAFriend: a new machine,
 * this account with a set PAX balance, the menu (or a lobby), and a freshly made friend whose
 * request has been accepted. The tests send a gift from the gifting panel, hit the daily gift
 * limit, close the panel with Back, and receive, open and wear a gift. Each finally leaves the
 * scene and calls NewMachine again, so the next test's account starts fresh.
 */
using System.Linq;
using Handlers;
using Handlers.MenuSceneHandlers;
using Host;
using Managers.GameManagers;
using Managers.InfoManagers;
using Newtonsoft.Json.Linq;
using Tests.Social;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velnodex.Friends;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>Gifts: a friend gifted from the friends panel in a room's lobby, a gift received opened and worn.</summary>
    public class GiftTests
    {
        /// <summary>
        /// The start to the menu (or to the lobby of the room Enter on the menu creates) with the PAX given, and another
        /// machine's player who is the local player's friend (its request accepted on its row in the friends panel).
        /// </summary>
        static OtherAccount StartWithAFriend(long pax, bool inALobby = false)
        {
            // NewMachine runs before the account is set, so the friend list and gift counters
            // start empty.
            ServicesBackend.NewMachine();
            ProgressStart.Account(pax);
            HostRun.StartToTheMenuScene();
            if (inALobby)
            {
                Press("<Keyboard>/enter");
                // Instance is null until the room's scene has loaded, which is why it is checked
                // before IsInLobby.
                Assert.True(RunUntil(() => GameManager.Instance != null && GameManager.Instance.IsInLobby(), 60));
            }
            // A Guid in the name makes the friend a new account on each run, so friendships from
            // earlier tests cannot match.
            var friend = new OtherAccount("gift-friend-" + System.Guid.NewGuid());
            // The friend asks this machine's user to be a friend; 200 means the backend accepted
            // the request.
            Assert.Equal(200, friend.Post("addFriend", new { friendId = VerificationHandler.I.userId }).status);
            // The friends panel opens from a different place in the lobby than on the menu.
            Click(inALobby ? MatchScene.FriendsButton : StartSettings.SocialPlaces["Friends"]);
            // A row with a visible accept group means the pending request has reached the panel.
            Assert.True(ServicesBackend.RunUntil(() => Object.FindObjectsOfType<Friend>().Any(row => row.AcceptFriendGroup.activeInHierarchy)));
            Click(StartSettings.FriendRowButtons["Accept"]);
            // After Accept, a visible gift button on a row means the friendship is in place;
            // FriendRowGiftButton in the tests relies on that row.
            Assert.True(ServicesBackend.RunUntil(() => Object.FindObjectsOfType<Friend>().Any(row => row.GiftButton.activeInHierarchy)));
            return friend;
        }

        [Fact]
        public void InARoomsLobbyAFriendIsGiftedFromItsRowTheGiftClickedIsSentThePanelClosesAndTheFriendsPollBringsTheGift()
        {
            // Recorded so the finally can return to the scene the test began in.
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                OtherAccount friend = StartWithAFriend(100, inALobby: true);
                Click(StartSettings.FriendRowGiftButton);
                var panel = Object.FindObjectOfType<GiftingPanelHandler>();
                Assert.True(panel.gameObject.activeInHierarchy);
                // The gifts are listed, and the wallet's gold (the backend's PAX) shown.
                Assert.True(ServicesBackend.RunUntil(() => ((TMPro.TMP_Text)Fields.Get(panel, "goldOwnedText")).text == "100"));
                // The panel is expected to list two gifts.
                Assert.Equal(2, ((Transform)Fields.Get(panel, "giftsContent")).childCount);

                // Send with nothing chosen: the panel says what is missing, and nothing is sent.
                Click(StartSettings.GiftingPlaces["Send"]);
                // PopupManager.Press(0) closes the popup with its first button, so the next clicks
                // reach the panel.
                Assert.Equal("You did not select the giftbox to send", PopupManager.Current.text);
                PopupManager.Press(0);

                // Box 1, then the second gift, the viking helm (its price, 80, the gold pays).
                Click(new Rect(835, 800, 1, 1));
                Click(new Rect(710, 560, 1, 1));
                Assert.Equal((StartSettings.GiftBoxId, "VikingHelm"), ((string)Fields.Get(panel, "selectedGiftBoxId"), (string)Fields.Get(panel, "selectedGiftId")));
                // Once a box and a gift are chosen, the send button reads "Send Gift".
                Assert.Equal("Send Gift", ((ModularUIButtonHandler)Fields.Get(panel, "sendGiftButton")).Text);
                Click(StartSettings.GiftingPlaces["Message"]);
                Type("happy honking");
                Click(StartSettings.GiftingPlaces["Send"]);
                // The test first waits until the backend holds one gift for the friend. It then
                // reads the gift as the friend's own client would, through getFriendsList, where
                // gifts are keyed by the unlockable's id.
                Assert.True(ServicesBackend.RunUntil(() => GameBackend.GiftsOf(GameBackend.FindAccount(friend.Id)).Count == 1));
                var gifts = (JObject)JObject.Parse(friend.Post("getFriendsList", new { }).text)["gifts"];
                Assert.Equal(StartSettings.GiftBoxId, (string)gifts["VikingHelm"]["giftBoxId"]);
                Assert.Equal(VerificationHandler.I.userId, (string)gifts["VikingHelm"]["senderFid"]);
                Assert.Equal("happy honking", (string)gifts["VikingHelm"]["giftMessage"]);
                // The panel closes by its own close, which sets the room open.
                Assert.True(RunUntil(() => !panel.gameObject.activeInHierarchy, 60));
            }
            finally
            {
                Leave(startScene);
                ServicesBackend.NewMachine();
            }
        }

        [Fact]
        public void AtTheDaysGiftLimitThePanelOpensWithNoGiftListedAndLiftsTheBlockerItSet()
        {
            string startScene = SceneManager.GetActiveScene().name;
            // Declared outside the try so the finally can release it even if setup fails.
            GameObject blocker = null;
            try
            {
                StartWithAFriend(100, inALobby: true);
                blocker = new GameObject("UI Blocker");
                GameBackend.Account account = GameBackend.FindAccount(VerificationHandler.I.userId);
                (account.GiftsSentDay, account.GiftsSent) = (System.DateTime.UtcNow.Date, GameBackend.MaxGiftsPerDay);
                // The panel is expected to deactivate this registered blocker once it has heard of
                // the limit.
                UiBlockerManager.Instance.BlockerSet = blocker;
                Click(StartSettings.FriendRowGiftButton);
                var panel = Object.FindObjectOfType<GiftingPanelHandler>();
                // A positive wait time means the panel has received the limit from the backend;
                // only then are the blocker and the empty list checked.
                Assert.True(ServicesBackend.RunUntil(() => panel.GetDailyGiftWaitTime() > 0));
                Assert.False(blocker.activeSelf);
                Assert.Equal(0, ((Transform)Fields.Get(panel, "giftsContent")).childCount);
            }
            finally
            {
                // The blocker is unregistered before it is destroyed, so the manager keeps no
                // reference to it.
                UiBlockerManager.Instance.BlockerSet = null;
                Object.Destroy(blocker);
                Leave(startScene);
                ServicesBackend.NewMachine();
            }
        }

        [Fact]
        public void OnTheMenuWithNoRoomThePanelOpenedFromAFriendsRowClosesByBack()
        {
            try
            {
                // No lobby here: the panel is opened from the menu's friends panel.
                StartWithAFriend(100);
                Click(StartSettings.FriendRowGiftButton);
                var panel = Object.FindObjectOfType<GiftingPanelHandler>();
                Assert.True(ServicesBackend.RunUntil(() => ((TMPro.TMP_Text)Fields.Get(panel, "goldOwnedText")).text == "100"));
                Click(StartSettings.PanelButtons["Back"]);
                Assert.True(RunUntil(() => !panel.gameObject.activeInHierarchy, 60));
            }
            finally
            {
                HostRun.LeaveTheRoom();
                ServicesBackend.NewMachine();
            }
        }

        [Fact]
        public void AGiftAFriendSentIsOpenedFromTheGiftsPanelThenListedInTheCustomizationPanelAndWorn()
        {
            try
            {
                // The account starts with 0 PAX, so this test does not depend on the balance.
                OtherAccount friend = StartWithAFriend(0);
                // The friends panel is closed first so that the Gifts button click reaches the
                // menu.
                Click(StartSettings.SocialPlaces["Friends Close"]);
                // backend: true sends the gift by the backend's own route; the reply's body is
                // expected to be 0.
                Assert.Equal("{\"body\":0}", friend.Post($"users/{VerificationHandler.I.userId}/give-gift",
                    new { unlockableId = "VikingHelm", giftBoxType = StartSettings.GiftBoxId, gifterNickname = "Gander", giftMessage = "Honk!" }, backend: true).text);
                // gifts may be null until the friends poll fills it, hence ?. and the comparison
                // with true.
                Assert.True(ServicesBackend.RunUntil(() => FriendManager.Instance.friendsList.gifts?.ContainsKey("VikingHelm") == true));
                // The friend is named by the nickname they gave the gift under.
                Assert.Equal("Gander", FriendManager.Instance.friendsList.friends.Single().friendName);

                Click(StartSettings.GiftsButton);
                Click(StartSettings.OpenGiftButton);
                GameBackend.Account account = GameBackend.FindAccount(VerificationHandler.I.userId);
                // Opening the gift has to unlock the item on the backend.
                Assert.True(ServicesBackend.RunUntil(() => GameBackend.Unlocked(account).Contains("VikingHelm")));
                Click(StartSettings.PanelButtons["Back"]);

                Click(StartSettings.MenuButtons["Customize"]);
                Assert.True(ServicesBackend.RunUntil(() => Object.FindObjectsOfType<BaseUnlockablePrefabHandler>().Any(tile => tile.unlockableInfo.uniqueName == "VikingHelm")));
                // One frame after the tile appears, before the click at the first tile's position.
                EngineLoop.RunFrame();
                Click(new Rect(StartSettings.FirstTile, Vector2.one));
                // Wearing it is read from the cosmetics the client keeps for the player.
                Assert.Equal("VikingHelm", UserInfoManager.I.Cosmetics.Hat);
            }
            finally
            {
                HostRun.LeaveTheRoom();
                ServicesBackend.NewMachine();
                // The Photon client's player outlives the test: its choice goes with it.
                Photon.Pun.PhotonNetwork.LocalPlayer.CustomProperties.Remove("Cosmetics");
            }
        }
    }
}
