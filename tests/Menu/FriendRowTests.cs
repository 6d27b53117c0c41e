/*
 * Checks a Friend row built by hand from its parts, backed by a FriendManager that holds the given
 * FriendsList. The first test changes the listed friend's status and metadata, and checks which
 * buttons UpdateFriendButtons shows. The second signs in to the services backend. There, a
 * stranger's add request must be sent once however often it is clicked. Deleting a real friend
 * must wait for the prompt's answer, then drop the friend locally and on the backend.
 */
using System.Collections.Generic;
using System.Linq;
using Handlers.CommonHandlers.UIHandlers;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Friends;
using Xunit;

namespace Tests.Menu
{
    /// <summary>A friend's row in the friends list: its buttons from the friend's presence, and the calls its buttons make.</summary>
    public class FriendRowTests
    {
        static MainUIButtonHandler Button(Friend row, string name)
        {
            // Every button gets both the handler and a Unity Button, which the handler references.
            var button = Parts.Child(row, name).AddComponent<MainUIButtonHandler>();
            button.button = button.gameObject.AddComponent<Button>();
            return button;
        }

        static Friend Row(FriendsList list)
        {
            // Each row gets its own new FriendManager, which holds the list passed in.
            var manager = new GameObject("Friends").AddComponent<FriendManager>();
            manager.friendsList = list;
            // The row stays inactive until all its references are set, and is activated last.
            var row = Frames.Inactive("friend row").AddComponent<Friend>();
            Parts.Fill(row);
            new GameObject("FriendStateAcceptFriends").transform.SetParent(row.transform);
            Parts.Child(row.Note, "note text").AddComponent<TMPro.TextMeshProUGUI>();
            row.joinButton = Button(row, "join");
            row.requestButton = Button(row, "request");
            row.denyJoinButton = Button(row, "deny join");
            row.Add = Button(row, "add");
            row.InviteButton = new[] { Button(row, "invite") };
            row.ChatButton = new GameObject[0];
            row.Delete = new[] { Parts.Child(row, "delete").AddComponent<Image>() };
            row.gameObject.SetActive(true);
            return row;
        }

        /// <summary>
        /// Every friend is named "Mallard" with the fixed value 1; only the id, the status byte and
        /// the metadata change.
        /// </summary>
        static FriendData Data(string id, byte status, FriendMetaData metadata) => new FriendData(id, "Mallard", status, 1, metadata);

        [Fact]
        public void AFriendInAGameCanBeJoinedUnlessItDeniesJoiningAndABusyFriendShowsItsMark()
        {
            // Status 2 with a room and a map, and joining allowed.
            var list = new FriendsList { friends = new List<FriendData> { Data("f1", 2, new FriendMetaData("ROOM1", "en", "GooseChapel", false)) } };
            Friend row = Row(list);
            row.Init("f1", true, true);
            Assert.Equal("Mallard", row.nameTextObj.text);
            Assert.Equal(2, row.GetLocalStatus());
            Assert.True(row.joinButton.gameObject.activeSelf);
            Assert.False(row.requestButton.gameObject.activeSelf);
            // The map name from the metadata is shown as the row's metadata text.
            Assert.Equal("GooseChapel", row.metaDataObj.text);

            // The same metadata object the row reads is changed, so UpdateFriendButtons picks up
            // the change.
            list.friends[0].metadata.denyRoomJoin = true;
            row.UpdateFriendButtons();
            Assert.False(row.joinButton.gameObject.activeSelf);
            Assert.True(row.requestButton.gameObject.activeSelf);

            // Status 3 is expected to show the FriendStateDND mark and hide both the request and
            // invite buttons.
            list.friends[0].status = 3;
            row.UpdateFriendButtons();
            Assert.True(row.FriendStateDND.activeSelf);
            Assert.False(row.requestButton.gameObject.activeSelf);
            Assert.False(row.InviteButton[0].gameObject.activeSelf);
        }

        [Fact]
        public void AddingWaitsForTheAnswerOnceAndRemovingAsksFirstThenCallsTheBackendAndDropsTheFriend()
        {
            ServicesBackend.SignIn();
            try
            {
                string me = global::Handlers.VerificationHandler.I.userId;
                // A GUID in each id gives every run new accounts.
                var other = new Social.OtherAccount("row-stranger-" + System.Guid.NewGuid());
                // A friend: its request, accepted by this machine's player on the services.
                var mallard = new Social.OtherAccount("row-friend-" + System.Guid.NewGuid());
                mallard.Post("addFriend", new { friendId = me });
                // The account for this device's id sends the answering request back.
                new Social.OtherAccount(SystemInfo.deviceUniqueIdentifier).Post("addFriend", new { friendId = mallard.Id });
                var list = new FriendsList { friends = new List<FriendData> { Data(mallard.Id, 1, new FriendMetaData(null, null, null, false)) } };
                Friend stranger = Row(new FriendsList());
                stranger.Init(other.Id, "Stranger", null, null);
                stranger.AddFriend();
                // The second AddFriend is expected to send nothing more; the row keeps waiting,
                // with Add hidden.
                stranger.AddFriend();
                Assert.True(stranger.Waiting.activeSelf);
                Assert.False(stranger.Add.gameObject.activeSelf);

                Friend row = Row(list);
                row.Init(mallard.Id, true, true);
                var panels = UIParts.Prefab<GlobalPanelsHandler>("Global Panels");
                var prompt = UIParts.Prefab<GenericPopupHandler>("Two Buttons");
                Button yes = new GameObject("yes").AddComponent<Button>(), no = new GameObject("no").AddComponent<Button>();
                // The popup's buttons are swapped for yes and no buttons that the test can invoke
                // directly.
                Fields.Set(prompt, "buttons", new[] { yes, no });
                Fields.Set(panels, "genericPopups", new Utilities.SerializableDictionary<GenericPopupHandler.PopupVariant, GenericPopupHandler> { [GenericPopupHandler.PopupVariant.TwoButtons] = prompt });
                panels.gameObject.SetActive(true);

                row.DeleteFriend();
                Assert.True(prompt.IsOpen());
                // Answering no leaves the friend in the list.
                no.onClick.Invoke();
                Assert.Single(list.friends);
                row.DeleteFriend();
                yes.onClick.Invoke();
                Assert.Empty(list.friends);
                // The backend call completes on its own schedule, so the other account's list is
                // polled until it no longer contains this player.
                Assert.True(ServicesBackend.RunUntil(() => !mallard.Post("getFriendsList", new { }).text.Contains(me)));
                // The stranger's list must contain this player, so the add request did reach the
                // backend.
                Assert.Contains(me, other.Post("getFriendsList", new { }).text);
            }
            // Its account is left with a friend's request: the next tests' machine is a new one.
            finally { ServicesBackend.NewMachine(); }
        }
    }
}
