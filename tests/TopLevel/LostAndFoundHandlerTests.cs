/*
 * Checks that the lost-and-found room shows its item interactable while the package lists
 * something the player has not picked up. PickUpItem hides the item. RefreshData removes list
 * entries that are already in playerData.pickedUpLostAndFound, and an empty list keeps the item
 * hidden. The shared PlayerDataManager.playerData is replaced with a fresh instance and restored
 * in finally.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class LostAndFoundHandlerTests
    {
        [Fact]
        public void TheLostItemShowsUntilPickedUpAndAnItemAlreadyPickedUpLeavesTheList()
        {
            var room = new GameObject("lost and found").AddComponent<LostAndFoundHandler>();
            var item = Parts.Child(room, "lost item");
            Set(room, "itemInteractable", item);
            var saved = PlayerDataManager.playerData;
            PlayerDataManager.playerData = new PlayerData();
            try
            {
                var lost = new LostAndFound { Items = new List<LostAndFoundItem> { new LostAndFoundItem { unlockableId = "hat_07" }, new LostAndFoundItem { unlockableId = "hat_08" } } };
                var package = new MallPackage { MallTitleData = new MallTitleData { lostAndFound = lost } };

                room.OnMapLoad(package);
                Assert.True(item.activeSelf);
                room.PickUpItem();
                Assert.False(item.activeSelf);
                // One frame passes after the pickup before the refresh steps run.
                EngineLoop.RunFrame();

                PlayerDataManager.playerData.pickedUpLostAndFound.Add("hat_07");
                // With hat_07 marked as picked up, the refresh removes it from lost.Items in
                // place, leaving hat_08, and the item stays hidden on this pass.
                room.RefreshData(package);
                Assert.False(item.activeSelf);
                Assert.Equal("hat_08", Assert.Single(lost.Items).unlockableId);
                // A second refresh, with hat_08 still unpicked, shows the item again.
                room.RefreshData(package);
                Assert.True(item.activeSelf);

                lost.Items.Clear();
                room.RefreshData(package);
                Assert.False(item.activeSelf);
            }
            finally
            {
                PlayerDataManager.playerData = saved;
                Object.DestroyImmediate(room.gameObject);
            }
        }
    }
}
