/*
 * Feeds AchievementRewardUI.Initialize two rewards on the same row and checks which groups,
 * sprites and checkmarks each call leaves visible, so the second call must switch off what the
 * first switched on.
 */
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Tests.Fields;

namespace Tests.TopLevel
{
    public class AchievementRewardUITests
    {
        [Fact]
        public void ARewardRowShowsOnlyItsRewardsGroupWithItsAmountAndChecksItOffWhenTheAchievementIsDone()
        {
            var go = Frames.Inactive("reward");
            var row = Parts.Fill(go.AddComponent<AchievementRewardUI>());
            go.SetActive(true);
            // Reads a private GameObject field of the row by its name.
            GameObject Obj(string field) => (GameObject)Get(row, field);
            Sprite coin = Parts.Picture(), border = Parts.Picture();

            // The last argument marks the achievement done; true here is what shows the currency
            // checkmark.
            row.Initialize(null, new CurrencyInfo { m_currencyType = CurrencyInfo.CurrencyType.DUCAT, sprite = coin }, 50, true);
            Assert.True(Obj("currencyObj").activeSelf);
            Assert.False(Obj("cardBannerObj").activeSelf);
            Assert.Equal("+50", ((TMP_Text)Get(row, "amountText")).text);
            Assert.Same(coin, ((Image)Get(row, "currencySprite")).sprite);
            Assert.True(Obj("currencyCheckmark").activeSelf);

            // The row reused for a border not yet earned: the currency group and its check go.
            row.Initialize(null, new CurrencyInfo { m_currencyType = CurrencyInfo.CurrencyType.PROFILE_BORDER, sprite = border }, 0, false);
            Assert.False(Obj("currencyObj").activeSelf);
            Assert.False(Obj("currencyCheckmark").activeSelf);
            Assert.True(Obj("cardBannerObj").activeSelf);
            // A border reward puts its one sprite on both the banner image and the border image.
            Assert.Same(border, ((Image)Get(row, "bannerObj")).sprite);
            Assert.Same(border, ((Image)Get(row, "border")).sprite);
            Assert.False(Obj("cardBannerUnlockableCheckmark").activeSelf);
        }
    }
}
