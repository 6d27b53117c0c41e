using System.Collections.Generic;
using Handlers.MenuSceneHandlers;
using Host;
using Objects;
using UnityEngine;
using Velnodex.Friends;
using Xunit;
using static Tests.HostRun;

namespace Tests.Progress
{
    /// <summary>Opening the gifts the player received, from screen 0 (issue 51).</summary>
    public class GiftTests
    {
        [Fact]
        public void TheGiftsPanelOpensAReceivedGiftOnTheBackendOnceAndKeepsAGiftTheBackendDoesNotKnow()
        {
            try
            {
                GameBackend.Account account = ProgressStart.Account(0);
                GameBackend.Account sender = GameBackend.SignIn("Gift Sender", true, out _);
                Assert.True(GameBackend.GiveGift(sender, account, "SpringHat", "Basic", "Honker", "Happy honking!"));
                ProgressStart.ToTheMenu();
                // The friends' poll reports the gift the backend keeps; one the backend never had is added to what it reported.
                FriendManager friends = FriendManager.Instance;
                Assert.True(ServicesBackend.RunUntil(() => friends.friendsList?.gifts?.ContainsKey("SpringHat") == true));
                Gift spring = friends.friendsList.gifts["SpringHat"], ghost = new Gift { giftFrom = "Nobody" };
                friends.friendsList.gifts["GhostHat"] = ghost;

                Click(StartSettings.GiftsButton);
                var panel = Object.FindObjectOfType<OpeningGiftPanelHandler>();
                Assert.True(panel.gameObject.activeInHierarchy);
                var open = (MainUIButtonHandler)Fields.Get(panel, "openGiftButton");
                Assert.True(open.interactable);

                Click(StartSettings.OpenGiftButton);
                Assert.True(ServicesBackend.RunUntil(() => GameBackend.GiftsOf(account)["SpringHat"].OpenedAt != 0));
                Assert.True(ServicesBackend.RunUntil(() => !(bool)Fields.Get(panel, "openingGift")));
                Assert.NotEqual(0, spring.giftOpenedAt);

                // The one left: the backend has no such gift, so it stays to open.
                Click(StartSettings.OpenGiftButton);
                Assert.True(ServicesBackend.RunUntil(() => !(bool)Fields.Get(panel, "openingGift")));
                Assert.Equal(0, ghost.giftOpenedAt);
                Assert.True(open.interactable);
                Assert.False(GameBackend.GiftsOf(account).ContainsKey("GhostHat"));
            }
            finally { ProgressStart.Unload(); }
        }
    }
}
