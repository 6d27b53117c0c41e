/*
 * Fills one reward slot of an achievement popup from either a currency reward or an unlockable
 * item. Each Initialize overload stores a non-null tab, hides every group and checkmark through
 * ResetReward, shows only the group that matches the reward type and fills its sprites or amount
 * text. A checkmark is then shown when the reward is completed or owned. The goose group also
 * takes its cosmetic design from the stored tab's goose designer when a tab is present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Newtonsoft.Json.Linq;
using Handlers.LobbyHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Objects;
using UniRx;
using StateDecryptor = ValueDecryptor<System.UInt64>;
using TypeDecryptor = StringDecryptor<System.UInt64>;


/// <summary>
/// Script for the Reward UI in AchievementPopupUI.
/// Toggles objects that will display the appropriate reward.
/// </summary>
public partial class AchievementRewardUI : MonoBehaviour
{
    [Separator("Goose Object")]
    #region Goose Object
    [SerializeField] private GameObject gooseObj;
    [SerializeField] private GooseCosmeticUIHandler gooseUIHandler;
    [SerializeField] private GameObject gooseUnlockableCheckmark;
    #endregion

    [Separator("Banner/Card Object")]
    #region Banner/Card Object
    [SerializeField] private GameObject cardBannerObj;
    [SerializeField] private Image border;
    [SerializeField] private GameObject loadingAnim;
    [SerializeField] private Image cardObj;
    [SerializeField] private Image bannerObj;
    [SerializeField] private GameObject cardBannerUnlockableCheckmark;
    public ModularUIButtonHandler buyButtonModular;
    public Button buyButton;
    #endregion

    [Separator("Currency Object")]
    #region Currency Object
    [SerializeField] private GameObject currencyObj;
    [SerializeField] private Image currencySprite;
    [SerializeField] private TMP_Text amountText;
    [SerializeField] private GameObject currencyCheckmark;
    #endregion

    /// <summary>
    /// Kept across calls, so a later call with a null tab still uses the tab from an earlier call.
    /// </summary>
    private CollectablesTabHandler progressTab;

    /// <summary>
    /// Initializes the Reward UI with a Currency Type.
    /// </summary>
    public void Initialize(CollectablesTabHandler tab, CurrencyInfo currencyInfo, int amount, bool isCompleted)
    {
        if (tab != null)
            progressTab = tab;

        // Clears whatever an earlier call showed, so only the group chosen below stays visible
        // when this component is reused.
        ResetReward();

        if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.PROFILE_BORDER)
        {
            cardBannerObj.SetActive(true);

            // The chained assignment gives the banner and the border image the same sprite.
            bannerObj.sprite = border.sprite = currencyInfo.sprite;
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.PROFILE_CARD)
        {
            cardBannerObj.SetActive(true);

            cardObj.sprite = currencyInfo.sprite;
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.COSMETIC_ITEM)
        {
            cardBannerObj.SetActive(true);

            bannerObj.sprite = border.sprite = currencyInfo.m_profileBanner;
            cardObj.sprite = currencyInfo.m_profileTag;
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.DUCAT)
        {
            currencyObj.SetActive(true);

            currencySprite.sprite = currencyInfo.sprite;
            // Positive amounts get a plus sign: 50 shows "+50", while 0 shows "0" and -5 shows
            // "-5".
            amountText.text = amount > 0 ? "+" + amount.ToString() : amount.ToString();
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.GOOSE)
        {
            gooseObj.SetActive(true);

            // Unity's bool conversion on the tab is false when it was never set or has been
            // destroyed, and then the cosmetic design step is skipped. SetGoose still runs either
            // way.
            if (progressTab) 
                gooseUIHandler.SetGooseCosmeticDesign(progressTab.gooseDesigner, currencyInfo.m_gooseCosmeticIndex);

            gooseUIHandler.SetGoose(currencyInfo);
        }
        else
        {
            // Unknown currency types leave every group hidden and return before any checkmark can
            // be shown.
            Debug.LogWarning("Empty Reward Object. Probably will not respond to the viewer.");
            return;
        }

        // Checkmarks are only added for completed rewards, and only for the group that was made
        // visible above.
        if (!isCompleted)
            return;

        if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.PROFILE_BORDER)
        {
            cardBannerUnlockableCheckmark.SetActive(true);
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.PROFILE_CARD)
        {
            cardBannerUnlockableCheckmark.SetActive(true);
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.COSMETIC_ITEM)
        {
            cardBannerUnlockableCheckmark.SetActive(true);
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.DUCAT)
        {
            currencyCheckmark.SetActive(true);
        }
        else if (currencyInfo.m_currencyType == CurrencyInfo.CurrencyType.GOOSE)
        {
            gooseUnlockableCheckmark.SetActive(true);
        }
    }

    public void Initialize(CollectablesTabHandler tab, UnlockableInfo unlockableInfo, bool isOwned)
    {
        if (tab != null)
            progressTab = tab;

        ResetReward();

        // Runs before the obtainability check below, so the buy button is set even when nothing
        // else is shown.
        SetBuyButton(unlockableInfo, isOwned);

        // When the recipe's currency type equals this decrypted value and the recipe is not yet
        // obtainable, it becomes obtainable once the player is at most one level below the recipe
        // level. For example, with recipe level 5, player level 4 passes (4 >= 4) and level 3 does
        // not. The result is written back into unlockableInfo.
        if (unlockableInfo.m_shopRecipe.m_currencyType == StateDecryptor.Decrypt(TypeDecryptor.Decrypt("˭ټݺުڜ۽֯کԿҎЯϳ̭")) && !unlockableInfo.m_isRecipeObtainable)
            unlockableInfo.m_isRecipeObtainable = LocalPlayerData.Instance.m_fbData.m_currentLevel >= unlockableInfo.m_shopRecipe.m_recipeLevel - 1;

        // A reward that is not obtainable leaves every group and checkmark hidden.
        if (!unlockableInfo.m_isRecipeObtainable)
            return;

        //Card/Banner/Border
        if (unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_CARD ||
            unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_BANNER ||
            unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_BORDER)
        {
            cardBannerObj.SetActive(true);

            // The card image is passed for all three profile types, including banner and border.
            SetUnlockableSprite(cardObj, unlockableInfo);
        }
        //Goose
        else if (unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.GOOSE_CHARACTER || unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.GOOSE_COSMETIC)
        {
            gooseObj.SetActive(true);
            if (progressTab)
                gooseUIHandler.SetGooseCosmeticDesign(progressTab.gooseDesigner, unlockableInfo.m_gooseCosmeticIndex);
            gooseUIHandler.SetGoose(unlockableInfo);
        }

        // Only the two type families shown above get a checkmark. Any other unlockable type shows
        // no group and no checkmark.
        if (isOwned)
        {
            if (unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_CARD ||
                unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_BANNER ||
                unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.PROFILE_BORDER)
            {
                cardBannerUnlockableCheckmark.SetActive(true);
                return;
            }

            if (unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.GOOSE_CHARACTER || unlockableInfo.m_unlockableType == UnlockableInfo.UnlockableType.GOOSE_COSMETIC)
            {
                gooseUnlockableCheckmark.SetActive(true);
                return;
            }
        }
    }

    #region Helper Functions

    /// <summary>
    /// Hides the card, currency and goose groups and all checkmarks.
    /// </summary>
    private void ResetReward()
    {
        // Turns off the three groups first and then their three checkmarks, so both Initialize
        // overloads start from a blank slot.
        cardBannerObj.SetActive(false);
        currencyObj.SetActive(false);
        gooseObj.SetActive(false);

        gooseUnlockableCheckmark.SetActive(false);
        cardBannerUnlockableCheckmark.SetActive(false);
        currencyCheckmark.SetActive(false);

    }

    #endregion
}
