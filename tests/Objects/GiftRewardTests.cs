/*
 * Runs LostAndFoundGiftHandler.PickUpGift as a coroutine against a GiftReward prefab. The loading
 * panel must show at once. One frame later it must be hidden, while the chest is shown open with
 * the item's unlockable id as its text and the reward sprite visible.
 */
using Assets.Scripts.Handlers.LobbyHandlers;
using UnityEngine;
using Xunit;
using static Tests.Fields;

namespace Tests.Objects
{
    public class GiftRewardTests
    {
        [Fact]
        public void APickedUpLostItemOpensTheChestOnItsNameAFrameLaterWithTheLoadingHidden()
        {
            var reward = UIParts.Prefab<GiftReward>("gift reward");
            var chest = (Animator)Get(reward, "chestAnimator");
            // The chest and the sprite start hidden, so the assertions can only pass if PickUpGift
            // turns them on.
            chest.gameObject.SetActive(false);
            reward.SetSpriteActive(false);
            reward.gameObject.SetActive(true);
            var gifts = Frames.Inactive("gifts").AddComponent<LostAndFoundGiftHandler>();
            var loading = new GameObject("loading");
            Set(gifts, "loadingPanel", loading);
            Set(gifts, "reward", reward);
            gifts.gameObject.SetActive(true);
            try
            {
                gifts.StartCoroutine(gifts.PickUpGift(new LostAndFoundItem { unlockableId = "Hat_Lost" }));
                // StartCoroutine runs the coroutine up to its first yield straight away, so the
                // loading panel is already active before any frame runs.
                Assert.True(loading.activeSelf);
                EngineLoop.RunFrame();
                Assert.False(loading.activeSelf);
                Assert.True(chest.gameObject.activeSelf);
                Assert.True(chest.GetBool("IsOpen"));
                Assert.Equal("Hat_Lost", ((TMPro.TMP_Text)Get(reward, "text")).text);
                Assert.True(((UnityEngine.UI.Image)Get(reward, "rewardSprite")).gameObject.activeSelf);
            }
            finally
            {
                foreach (var obj in new Object[] { reward.gameObject, gifts.gameObject, loading }) Object.DestroyImmediate(obj);
            }
        }
    }
}
