/*
 * Sets up a friend manager with one lobby invitation and no join requests. Activating the request
 * toggle should select the lobby tab, show its panel, swap the tab buttons and dim the target
 * image. InMenu and InLobby should then show or hide the panels and friend buttons. Most parts are
 * separate root objects, so the finally block destroys each one.
 */
using System.Collections.Generic;
using Objects;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Friends;
using Velnodex.Translation;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class FriendsRequestToggleHandlerTests
    {
        [Fact]
        public void AnInviteToALobbyOpensTheLobbyTabAndTheMenuHidesFriendButtonsWhileNoFriendRequestWaits()
        {
            var scene = new GameObject("friends");
            var friends = scene.AddComponent<FriendManager>();
            friends.friendsList = new FriendsList { invitations = new List<FriendInvite> { new FriendInvite() }, joinRequests = new List<FriendJoinRequest>() };
            var go = Frames.Inactive("toggle");
            go.transform.SetParent(scene.transform);
            go.AddComponent<RectTransform>();
            new GameObject("first").transform.SetParent(scene.transform);
            var toggle = go.AddComponent<FriendsRequestToggleHandler>();
            toggle.buttons = new[] { new GameObject("friends tab"), new GameObject("lobby tab") };
            var friendButton = new GameObject("friend button");
            toggle.FriendPanel = new GameObject("friend panel");
            // The friend button reaches the toggle only through the friend panel's handler, and
            // InMenu is expected to hide it.
            Set(toggle.FriendPanel.AddComponent<FriendPanelHandler>(), "friendsButtons", new[] { friendButton });
            toggle.LobbyPanel = new GameObject("lobby panel", typeof(RectTransform));
            toggle.RequestPanel = new GameObject("request panel", typeof(RectTransform));
            toggle.LobbyPanel.SetActive(false);
            toggle.target = new GameObject("target").AddComponent<Image>();
            toggle.TranslateHelpers = new TranslationHelper[0];
            try
            {
                go.SetActive(true);
                Assert.True(toggle.LobbySelected);
                Assert.True(toggle.LobbyPanel.activeSelf);
                Assert.True(toggle.buttons[0].activeSelf);
                Assert.False(toggle.buttons[1].activeSelf);
                // The target's alpha is expected to be 1 / 1.5, about 0.667, checked to three
                // decimals.
                Assert.Equal(1f / 1.5f, toggle.target.color.a, 3);
                Assert.Equal(0, go.transform.GetSiblingIndex());

                toggle.LobbyPanel.SetActive(false);
                toggle.InMenu();
                Assert.False(friendButton.activeSelf);
                Assert.True(toggle.LobbyPanel.activeSelf);
                // With no invitation left, InLobby is expected to hide the request panel.
                friends.friendsList.invitations.Clear();
                toggle.InLobby();
                Assert.False(toggle.RequestPanel.activeSelf);
            }
            finally
            {
                foreach (var o in new Object[] { scene, toggle.buttons[0], toggle.buttons[1], friendButton, toggle.FriendPanel, toggle.LobbyPanel, toggle.RequestPanel, toggle.target.gameObject })
                    Object.DestroyImmediate(o);
            }
        }
    }
}
