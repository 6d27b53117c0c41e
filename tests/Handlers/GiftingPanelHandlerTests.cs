using System.Linq;
using System.Threading.Tasks;
using Handlers.MenuSceneHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Handlers
{
    public class GiftingPanelHandlerTests
    {
        [Fact]
        public void AGiftIsNotSentUntilBothItsBoxAndTheGiftAreChosen()
        {
            var panel = UIParts.Prefab<GiftingPanelHandler>("Gifting Panel");
            panel.gameObject.SetActive(true);

            panel.SendGift();
            Assert.Equal("You did not select the giftbox to send", PopupManager.Current.text);
            PopupManager.Press(0);

            Fields.Set(panel, "selectedGiftBoxId", "Gold Box");
            panel.SendGift();
            Assert.Equal("You did not select the gift to send", PopupManager.Current.text);
            PopupManager.Press(0);
            Assert.False((bool)Fields.Get(panel, "sendingGift"));
        }

        private static GenericBubble Bubble(string name)
        {
            var bubble = UIParts.Prefab<GenericBubble>(name);
            bubble.gameObject.AddComponent<Toggle>();
            return bubble;
        }

        [Fact]
        public void OpeningThePanelForAFriendListsEachGiftAtItsLowestPriceTheBoxesAndTheWalletsGold()
        {
            new GameObject("UI").AddComponent<UIManager>();
            GiftBoxManager.Instance.GlobalVariables.giftBoxPrices.AddRange(new[] { 1, 2 });
            string nickname = PlayerData.Instance.PlayerNickname;
            PlayerData.Instance.PlayerNickname = "Honk";
            var panel = UIParts.Prefab<GiftingPanelHandler>("Gifting Panel");
            Fields.Set(panel, "giftPrefab", Bubble("Gift").gameObject);
            var boxes = (ToggleGroup)Fields.Get(panel, "giftsToggleGroup");
            Bubble("Box").transform.SetParent(boxes.transform);
            ((GameObject)Fields.Get(panel, "giftsScrollRect")).AddComponent<VirtualizedScrollView>();
            var prices = (KeyValueList<string, long>)Fields.Get(panel, "giftPriceDictionary");
            prices.Add("Hat", 50);
            prices.Add("Cape", 80);
            prices.Add("Hat", 30);
            panel.gameObject.SetActive(true);
            try
            {
                using (var backend = new LocalBackend())
                {
                    panel.OpenPanel("friend-1", "Gander");
                    Assert.Equal("/users/gifts/wait-time", backend.Answer("\"2099-01-01T00:00:00Z\"").path);
                    var wallet = Task.Run(() => backend.Answer("{\"gold\":250,\"maxGiftsPerDay\":3}"));
                    var gold = (TMP_Text)Fields.Get(panel, "goldOwnedText");
                    Assert.True(ServicesBackend.RunUntil(() => gold.text == "250"));
                    Assert.Equal("/users/wallet", wallet.Result.path);
                }
                Assert.Equal("Honk", panel.gifterNicknameIF.text);
                Assert.Equal("Send a Golden Goose Gift to Gander", ((ModularUIButtonHandler)Fields.Get(panel, "titleLabel")).Text);
                var gifts = ((Transform)Fields.Get(panel, "giftsContent")).GetComponentsInChildren<GenericBubble>(true);
                Assert.Equal(new[] { "Hat 30", "Cape 80" }, gifts.Select(g => g.Text + " " + g.parameters[0]));
                Assert.Equal(new[] { "Box", "GiftBox 0", "GiftBox 1" }, boxes.GetComponentsInChildren<Toggle>(true).Select(t => t.name));
                Assert.Equal("0/3", ((TMP_Text)Fields.Get(panel, "giftsSentText")).text);
            }
            finally
            {
                PlayerData.Instance.PlayerNickname = nickname;
                PlayerData.Instance.Wallet = new PlayerWallet();
                AudioListener.volume = 1f;
            }
        }
    }
}
