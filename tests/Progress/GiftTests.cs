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
                // The friends' poll reports the gifts: one sent through the backend, one opened already, one it never had.
                var friends = new GameObject("Friends").AddComponent<FriendManager>();
                friends.friendsList = new FriendsList
                {
                    gifts = new Dictionary<string, Gift>
                    {
                        ["SpringHat"] = new Gift { senderFid = sender.Id, giftFrom = "Honker", giftMessage = "Happy honking!" },
                        ["OldHat"] = new Gift { giftFrom = "Honker", giftOpenedAt = 1 },
                        ["GhostHat"] = new Gift { giftFrom = "Nobody" },
                    }
                };

                Click(StartSettings.GiftsButton);
                var panel = Object.FindObjectOfType<OpeningGiftPanelHandler>();
                Assert.True(panel.gameObject.activeInHierarchy);
                var open = (MainUIButtonHandler)Fields.Get(panel, "openGiftButton");
                Assert.True(open.interactable);

                Click(StartSettings.OpenGiftButton);
                Assert.True(ServicesBackend.RunUntil(() => GameBackend.GiftsOf(account)["SpringHat"].OpenedAt != 0));
                Assert.True(RunUntil(() => !(bool)Fields.Get(panel, "openingGift"), 60));
                Assert.NotEqual(0, friends.friendsList.gifts["SpringHat"].giftOpenedAt);

                // The one left: the backend has no such gift, so it stays to open.
                Click(StartSettings.OpenGiftButton);
                Assert.True(ServicesBackend.RunUntil(() => !(bool)Fields.Get(panel, "openingGift")));
                Assert.Equal(0, friends.friendsList.gifts["GhostHat"].giftOpenedAt);
                Assert.True(open.interactable);
                Assert.False(GameBackend.GiftsOf(account).ContainsKey("GhostHat"));
            }
            finally { ProgressStart.Unload(); }
        }
    }
}
