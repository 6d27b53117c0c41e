using System.Linq;
using Handlers;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velnodex.Friends;
using APIs.AppSync;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine.InputSystem;
using Xunit;
using static Tests.HostRun;

namespace Tests.Social
{
    /// <summary>Friends from the menu's friends button: a request accepted, a chat with the friend, the friend blocked.</summary>
    public class FriendsTests
    {
        static Rect Place(string name) => StartSettings.SocialPlaces[name];
        static Rect RowButton(string name, int row = 0) => new Rect(StartSettings.FriendRowButtons[name].position + (StartSettings.FriendRow(row).position - StartSettings.FriendRow(0).position), Vector2.one);

        static Friend[] Rows() => Object.FindObjectsOfType<Friend>().Where(row => row.transform.parent.name == "Friends List").ToArray();

        [Fact]
        public void FriendRequestsReceivedStandInRowsOfTheirOwnOneIsAcceptedThenTheFriendIsChattedWithAndBothAreBlocked()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                string me = VerificationHandler.I.userId;
                var accounts = new[] { new OtherAccount("friend-device-" + System.Guid.NewGuid()), new OtherAccount("friend-device-" + System.Guid.NewGuid()) };
                foreach (OtherAccount account in accounts) Assert.Equal(200, account.Post("addFriend", new { friendId = me }).status);

                Click(Place("Friends"));
                GameObject panel = MenuManager.Instance.friendsPanel;
                Assert.True(panel.activeSelf);
                Assert.True(RunUntil(() => Rows().Length == 2 && Rows().All(row => row.AcceptFriendGroup.activeSelf), 900));
                // The rows stand one under another, each with its own buttons: the second row's Accept accepts its player.
                OtherAccount other = accounts.Single(account => account.Id == Rows().OrderBy(row => row.transform.GetSiblingIndex()).Last().friendId);
                Click(RowButton("Accept", 1));
                Assert.True(RunUntil(() => FriendManager.Instance.friendsList.friends.Count == 1 && Rows().Length == 2 && Rows().Any(row => row.ChatButton[0].activeSelf), 900));
                Assert.Equal(other.Id, FriendManager.Instance.friendsList.friends[0].friendId);
                Assert.Single(FriendManager.Instance.friendsList.friendRequests.receivedRequests);

                Click(RowButton("Chat"));
                // The chat takes input once its history is in.
                Assert.True(RunUntil(() => !global::Handlers.CommonHandlers.LoadingScreenHelper.open, 300));
                Click(Place("Friend Chat Field"));
                Type("hi");
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => other.Get($"db/friends/{other.Id}/{me}/chatHistory") != "null", 300));
                Assert.Equal("hi", (string)JArray.Parse(other.Get($"db/friends/{other.Id}/{me}/chatHistory"))[0]["message"]);
                Click(Place("Friend Chat Close"));

                // The request's row (under the friend's) is blocked by a click whose press and release straddle a poll: the
                // rows are made again only when the friend state changes, so the click lands.
                int polls = 0;
                FriendManager.Instance.OnFriendsListUpdated += _ => polls++;
                InputQueue.Move("<Mouse>/position", RowButton("Block", 1).position);
                InputQueue.Press("<Mouse>/leftButton");
                Assert.True(RunUntil(() => polls == 1, 900));
                InputQueue.Release("<Mouse>/leftButton");
                Assert.True(RunUntil(() => FriendManager.Instance.friendsList.friendRequests.receivedRequests.Count == 0, 900));
                Click(RowButton("Block"));
                Assert.True(RunUntil(() => FriendManager.Instance.friendsList.friends.Count == 0, 900));
                Assert.Equal(403, other.Post("addFriend", new { friendId = me }).status);
                Click(Place("Friends Close"));
                Assert.False(panel.activeSelf);
            }
            finally
            {
                Leave(startScene);
            }
        }

        static JObject State(OtherAccount account) => JObject.Parse(account.Post("getFriendsList", new { }).text);

        [Fact]
        public void AFriendCodeSendsARequestAndOnceAcceptedTheFriendsRoomIsJoinedFromTheirRowWhichMarksTheirJoinRequestAndInvite()
        {
            string startScene = SceneManager.GetActiveScene().name;
            OtherAccount friend = null;
            try
            {
                StartToTheMenu();
                OtherPlayers.Start(0, 1);
                LoadBalancingClient host = OtherPlayers.Clients[0];
                friend = new OtherAccount(StartSettings.OtherPlayerName(0));
                string me = VerificationHandler.I.userId;
                Click(Place("Friends"));
                // Enter with no code shows no row; the friend's code shows theirs, whose Add sends the request.
                Click(Place("Friend Code"));
                Press("<Keyboard>/enter");
                Assert.Empty(Rows());
                Click(Place("Friend Code"));
                Type(friend.Id);
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => Rows().Length == 1 && Rows()[0].Add.gameObject.activeSelf, 900));
                Click(RowButton("Add"));
                Assert.True(ServicesBackend.RunUntil(() => State(friend)["friendRequests"]["receivedRequests"].Any(r => (string)r["from"] == me)));

                // Accepted, and the friend's game in its room sends its status: their row shows Join (no Accept on a friend).
                friend.Post("addFriend", new { friendId = me });
                string room = host.CurrentRoom.Name;
                friend.Post("setUserStatus", new { status = JsonUtility.ToJson(new DataPacketStatusObject { status = 2, roomCode = room, mapName = "GooseChapel" }) });
                friend.Post("friendJoinRequest", new { friendId = me });
                friend.Post("friendInvite", new { friendId = me });
                Assert.True(RunUntil(() => Rows().Length == 1 && Rows()[0].joinButton.gameObject.activeSelf && Rows()[0].FriendStateAcceptJoin.activeSelf, 900));
                Friend row = Rows()[0];
                Assert.False(row.AcceptFriendGroup.activeSelf);
                Assert.True(row.FriendStateRequestJoin.activeSelf && row.denyInviteButton.gameObject.activeSelf);
                // Denied, the join request is gone from the services too: the next poll marks it no more.
                Click(RowButton("Deny Join"));
                Assert.False(row.FriendStateRequestJoin.activeSelf);
                int polls = 0;
                FriendManager.Instance.OnFriendsListUpdated += _ => polls++;
                Assert.True(RunUntil(() => polls == 2, 900)); // the second poll is asked after the deny
                Assert.False(Rows()[0].FriendStateRequestJoin.activeSelf);

                // Join enters the friend's room; the player's own game then tells the friend it is in that room.
                Click(RowButton("Join"));
                Assert.True(ServicesBackend.RunUntil(() => PhotonNetwork.InRoom && PhotonNetwork.CurrentRoom.Name == room));
                Assert.True(ServicesBackend.RunUntil(() => State(friend)["friends"].Any(f => (int)f["status"] == 2 && (string)f["metadata"]["roomCode"] == room)));
            }
            finally
            {
                // The services outlive the test: the friend would be the first row of a later test's panel.
                friend?.Post("removeFriend", new { friendId = VerificationHandler.I.userId });
                Leave(startScene);
                OtherPlayers.Start(0, 0);
            }
        }
    }
}
