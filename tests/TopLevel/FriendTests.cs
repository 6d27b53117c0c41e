/*
 * Builds a friend row and checks what AllowFriend(true) shows and hides. It also checks how
 * GetFriendRowNav orders and links the row's controls. Row keeps the object inactive while its
 * parts are filled, and its buttons start hidden or disabled, so the assertions show that
 * AllowFriend is what changes them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.TopLevel
{
    public class FriendTests
    {
        static Friend Row()
        {
            var go = Frames.Inactive("friend row");
            var row = go.AddComponent<Friend>();
            Parts.Fill(row);
            // AllowFriend is expected to hide this child, which the test finds by its name.
            new GameObject("FriendStateAcceptFriends").transform.SetParent(go.transform);
            row.Add = Parts.Child(row, "add").AddComponent<MainUIButtonHandler>();
            row.ChatButton = Enumerable.Range(0, 2).Select(i =>
            {
                var chat = Parts.Child(row, "chat" + i);
                // The chat images start disabled, and an accepted friend must enable each chat
                // button's target graphic.
                chat.AddComponent<Image>().enabled = false;
                chat.AddComponent<MainUIButtonHandler>();
                return chat;
            }).ToArray();
            row.Delete = new[] { Parts.Child(row, "delete").AddComponent<Image>() };
            row.GiftButton.SetActive(false);
            row.Delete[0].gameObject.SetActive(false);
            go.SetActive(true);
            return row;
        }

        [Fact]
        public void AnAcceptedFriendsRowShowsItsChatGiftAndDeleteButtons()
        {
            var row = Row();
            try
            {
                row.AllowFriend(true);
                Assert.False(row.transform.Find("FriendStateAcceptFriends").gameObject.activeSelf);
                Assert.False(row.Add.gameObject.activeSelf);
                Assert.True(row.GiftButton.activeSelf);
                Assert.True(row.Delete[0].gameObject.activeSelf);
                Assert.All(row.ChatButton, c => Assert.True(c.GetComponent<MainUIButtonHandler>().targetGraphics.enabled));
            }
            finally
            {
                Object.DestroyImmediate(row.gameObject);
            }
        }

        [Fact]
        public void TheRowsGamepadChainLinksItsChatButtonsSideBySideThenItsOtherShownControls()
        {
            var row = Row();
            var first = Parts.Child(row.ChatButton[0].transform, "send").AddComponent<Button>();
            var second = Parts.Child(row.ChatButton[0].transform, "voice").AddComponent<Button>();
            var other = Parts.Child(row, "block").AddComponent<Button>();
            var hidden = Parts.Child(row, "hidden").AddComponent<Button>();
            hidden.gameObject.SetActive(false);
            // Only the shown block button is expected in the chain; the deactivated one is left
            // out.
            Tests.Fields.Set(row, "allSelectables", new List<Selectable> { other, hidden });
            try
            {
                var chain = row.GetFriendRowNav().chainHelpers;
                // The two buttons under the first chat button come first, linked to each other,
                // and are followed by the other shown controls.
                Assert.Equal(new Selectable[] { first, second, other }, chain.Select(h => h.selectable));
                Assert.Same(second, chain[0].right);
                Assert.Same(first, chain[1].left);
                // The second chat button has no right link, so the chain does not join it to the
                // block button.
                Assert.Null(chain[1].right);
                row.gameObject.SetActive(false);
                // An inactive row is expected to give no navigation at all.
                Assert.Null(row.GetFriendRowNav());
            }
            finally { Object.DestroyImmediate(row.gameObject); }
        }
    }
}
