using System.Linq;
using Handlers;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Velnodex.Friends;
using Xunit;
using static Tests.HostRun;

namespace Tests.Social
{
    /// <summary>Friends from the menu's friends button: a request accepted, a chat with the friend, the friend blocked.</summary>
    public class FriendsTests
    {
        static Rect Place(string name) => StartSettings.SocialPlaces[name];
        static Rect RowButton(string name) => StartSettings.FriendRowButtons[name];

        static Friend[] Rows() => Object.FindObjectsOfType<Friend>().Where(row => row.transform.parent.name == "Friends List").ToArray();

        [Fact]
        public void AFriendRequestReceivedIsAcceptedFromItsRowThenTheFriendIsChattedWithAndBlocked()
        {
            string startScene = SceneManager.GetActiveScene().name;
            try
            {
                StartToTheMenu();
                string me = VerificationHandler.I.userId;
                var other = new OtherAccount("friend-device-" + System.Guid.NewGuid());
                Assert.Equal(200, other.Post("addFriend", new { friendId = me }).status);

                Click(Place("Friends"));
                GameObject panel = MenuManager.Instance.friendsPanel;
                Assert.True(panel.activeSelf);
                Assert.True(RunUntil(() => Rows().Length == 1 && Rows()[0].AcceptFriendGroup.activeSelf, 900));
                Assert.Equal(other.Id, Rows()[0].friendId);

                Click(RowButton("Accept"));
                Click(RowButton("Accept"));
                Assert.True(RunUntil(() => FriendManager.Instance.friendsList.friends.Count == 1 && Rows().Length == 1 && Rows()[0].ChatButton[0].activeSelf, 900));
                Assert.Equal(other.Id, FriendManager.Instance.friendsList.friends[0].friendId);
                Assert.Empty(FriendManager.Instance.friendsList.friendRequests.receivedRequests);

                Click(RowButton("Chat"));
                // The chat takes input once its history is in.
                Assert.True(RunUntil(() => !global::Handlers.CommonHandlers.LoadingScreenHelper.open, 300));
                Click(Place("Friend Chat Field"));
                foreach (char c in "hi") Press("<Keyboard>/" + c);
                Press("<Keyboard>/enter");
                Assert.True(RunUntil(() => other.Get($"db/friends/{other.Id}/{me}/chatHistory") != "null", 300));
                Assert.Equal("hi", (string)JArray.Parse(other.Get($"db/friends/{other.Id}/{me}/chatHistory"))[0]["message"]);
                Click(Place("Friend Chat Close"));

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
    }
}
