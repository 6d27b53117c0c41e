/*
 * Drives the daily login reward panels: a server-supplied day index and countdown decide which day
 * slots show as redeemed, available or locked, and a once-per-second tick toggles both claim
 * buttons, their countdown labels and a notification marker. OpenPanels sets up the chest glyphs
 * for either an active loop pack or scratch tokens, then redraws the slots and starts the tick.
 * CollectReward runs one claim coroutine at a time. That coroutine calls the login bonus API,
 * shows the chest and a panel for each deposit, credits local balances and moves the next unlock
 * time. The initial and loop screens mirror the same state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Objects;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers
{
    public partial class DailyLoginManager : MonoBehaviour
    {
     
        /// <summary>
        /// Points at the most recently awakened or enabled instance, and is cleared on disable only
        /// if it still points here.
        /// </summary>
        public static DailyLoginManager Instance;
        public GameObject initialLoginRewardScreen;
        public GameObject loopLoginRewardScreen;
        
        /// <summary>
        /// Absolute local time when the next claim unlocks, set from server countdowns or after a
        /// claim; every claimable check compares DateTime.Now against it.
        /// </summary>
        private DateTime timeUntilUnlock;
        /// <summary>
        /// Zero-based day slot that is next to claim, and slots below it show as redeemed. It is
        /// reset to 0 on disable and whenever a redraw finds it above 6.
        /// </summary>
        public int lastRewardIndex;
        public DailyUnlockRewardHandler[] items;

        [Serializable]
        private class CurrencyIcon { public string type; public Sprite icon; public float minValue; public float maxValue; }

        [SerializeField] private CurrencyIcon[] currencyIcons;

        public GameObject notificationObj;

        public MainUIButtonHandler initialLoginRewardClaimButton;
        public MainUIButtonHandler loopLoginRewardClaimButton;

        public TextMeshProUGUI initialLoginRewardClaimButtonDisabledTimer;
        public TextMeshProUGUI loopLoginRewardClaimButtonDisabledTimer;
        
        /// <summary>
        /// Countdown text rebuilt on every tick and copied to both disabled-timer labels.
        /// </summary>
        private string timeRemaining;

        /// <summary>
        /// Lets CollectReward ignore presses while a claim coroutine is still running.
        /// </summary>
        private bool currentlyCollecting;
        /// <summary>
        /// Last state applied by SetChestOpen, so repeated calls with the same value do nothing.
        /// </summary>
        private bool treasureChestOpen;
        
        public TreasureGlyphHandler initialTreasureGlyphHandler;
        public TreasureGlyphHandler loopTreasureGlyphHandler;
        
        public Animator initialTreasureAnimator;
        public Animator loopTreasureAnimator;

        private void Awake()
        {
            Instance = this;
            currentlyCollecting = false;
            ResourceManager.SharedResourceUpdated += OnResourceUpdated;
        }

        private void OnEnable()
        {
            Instance = this;
            // Removing before adding keeps a single subscription across Awake followed by OnEnable
            // and across repeated enable cycles.
            ResourceManager.SharedResourceUpdated -= OnResourceUpdated;
            ResourceManager.SharedResourceUpdated += OnResourceUpdated;
        }

        private void OnDisable()
        {
            // Stops the once-per-second countdown tick started by UpdateDailyRewardPanel.
            CancelInvoke(nameof(FixedUpdate));
            if (Instance != null && Instance == this) Instance = null;
            // Unless UpdateRewardPanel is called again, the next OpenPanels starts from slot 0.
            lastRewardIndex = 0;
            
            ResourceManager.SharedResourceUpdated -= OnResourceUpdated;
        }

        /// <summary>
        /// Stores the server's day index and turns its countdown in seconds into an absolute unlock
        /// time; nothing is redrawn here, so OpenPanels must follow for the change to show.
        /// </summary>
        public void UpdateRewardPanel(int rewardIndex, int timeRemaining)
        {
            lastRewardIndex = rewardIndex;
            UpdateTimeRemaining(timeRemaining);
        }

        private void UpdateTimeRemaining(float timeRemaining)
        {
            // Example: 3600 seconds at 12:00 local time unlocks at 13:00; zero or negative values
            // make the reward claimable at once.
            timeUntilUnlock = DateTime.Now.AddSeconds(timeRemaining);
        }

        private void SetUpDailyRewardPanel()
        {
            // Stops any running tick before rebuilding; UpdateDailyRewardPanel restarts it.
            CancelInvoke(nameof(FixedUpdate));

            // If the current slot already shows its check mark from the last redraw, the index
            // moves to the next day so a claimed day is not offered again.
            if (items[lastRewardIndex].checkMark.activeSelf)
                lastRewardIndex++;
            
            int activePack = PackRewardManager.GetActiveLoopPack();
            // Loop-pack chests are used only when a pack is active and the index has reached 7,
            // which it can still hold here because the wrap to 0 happens later in
            // UpdateDailyRewardPanel.
            if (activePack > 0 && lastRewardIndex >= 7)
            {
                PackRewardManager.PackTreasurePair treasure = PackRewardManager.GetNextUndergroundTreasure(activePack);
                loopTreasureGlyphHandler.ConfigureUndergroundChest(treasure.treasureKey, treasure.layer, true);
                initialTreasureGlyphHandler.ConfigureDayTreasure(activePack == 1 ? "true" : "2day", lastRewardIndex, true, activePack == 2);

                // Limited-currency treasures pay REWARD_GTK and every other key pays REWARD_SD;
                // the first SetRewards argument marks the shadow-dollar case.
                int reward = treasure.treasureKey == WalletCurrency.limiteds ? 
                    PackRewardManager.REWARD_GTK : PackRewardManager.REWARD_SD;
                initialTreasureGlyphHandler.ConfigureDayTreasure(treasure.treasureKey,lastRewardIndex,true,true);
                loopTreasureGlyphHandler.SetRewards(treasure.treasureKey == WalletCurrency.shadowDollars, reward, 0);
            }
            else
            {
                // With no active pack, or before day 7, both chests fall back to scratch tokens,
                // with -1 passed as the underground layer.
                loopTreasureGlyphHandler.ConfigureUndergroundChest(WalletCurrency.scratchTokens, -1,  true);
                initialTreasureGlyphHandler.ConfigureDayTreasure(WalletCurrency.scratchTokens,lastRewardIndex,true,true);
            }
            
            // The redraw runs after the index change above, so slot states and the wrap to 0 use
            // the updated value.
            UpdateDailyRewardPanel();
            
            initialLoginRewardClaimButton.Initialize(false, true, null);
            loopLoginRewardClaimButton.Initialize(false, true, null);
            
            // Both buttons start interactable, and the tick then shows, hides or disables them
            // from the countdown.
            initialLoginRewardClaimButton.SetInteractable(true);
            loopLoginRewardClaimButton.SetInteractable(true);
        }

        private void UpdateDailyRewardPanel()
        {
            // Example with index 3: slots 0 to 2 show redeemed, slot 3 shows available and later
            // slots show unavailable. At index 7, every slot up to 6 shows redeemed.
            for (int i = 0; i < items.Length; i++)
            {
                items[i].UpdateStatus(i < lastRewardIndex ? DailyUnlockRewardHandler.RewardIconStatus.redeemed :
                    i == lastRewardIndex ? DailyUnlockRewardHandler.RewardIconStatus.available :
                    DailyUnlockRewardHandler.RewardIconStatus.unavailable);
            }

            // The wrap happens after the statuses are drawn, so a finished week still shows all
            // its check marks while the next cycle starts at 0.
            if (lastRewardIndex > 6) lastRewardIndex = 0;
            bool claimable = (DateTime.Now - timeUntilUnlock).TotalSeconds >= 0;

            initialLoginRewardClaimButtonDisabledTimer.gameObject.SetActive(!claimable);
            initialLoginRewardClaimButton.gameObject.SetActive(claimable);
            
            loopLoginRewardClaimButtonDisabledTimer.gameObject.SetActive(!claimable);
            loopLoginRewardClaimButton.gameObject.SetActive(claimable);

            notificationObj.SetActive(claimable);
            CancelInvoke(nameof(FixedUpdate));
            // Starts the per-second tick with no initial delay, replacing any earlier one.
            InvokeRepeating(nameof(FixedUpdate), 0,1);
        }

        public void OpenPanels()
        {
            SetUpDailyRewardPanel();
        }

        /// <summary>
        /// Unity also calls a method with this name every physics step while the component is
        /// enabled, on top of the InvokeRepeating tick. The body derives everything from
        /// timeUntilUnlock, so extra calls only repeat the same work.
        /// </summary>
        private void FixedUpdate()
        {
            if (!gameObject.activeInHierarchy)
            {
                CancelInvoke(nameof(FixedUpdate));
                return;
            }
            
            // Because the remaining seconds are rounded, claimable turns true only once rounding
            // gives a negative value, a little over half a second after the unlock time.
            int remSec = Mathf.RoundToInt((float)((timeUntilUnlock - DateTime.Now).TotalSeconds));
            bool claimable = remSec < 0;

            initialLoginRewardClaimButtonDisabledTimer.gameObject.SetActive(!claimable);
            initialLoginRewardClaimButton.gameObject.SetActive(claimable);
            initialLoginRewardClaimButton.SetInteractable(claimable);
            
            loopLoginRewardClaimButtonDisabledTimer.gameObject.SetActive(!claimable);
            loopLoginRewardClaimButton.gameObject.SetActive(claimable);
            loopLoginRewardClaimButton.SetInteractable(claimable);
            
            notificationObj.SetActive(claimable);
            
            timeRemaining = "";
            // Splits the seconds into hours, minutes and seconds; for example, 3725 gives 1, 2 and
            // 5 and the label "1Hr 02:05".
            int hrs = remSec / 3600; remSec -= hrs * 3600;
            int min = remSec / 60; remSec -= min * 60;
            
            // Minutes and seconds are each padded to two digits, so 65 seconds reads "01:05".
            if (min < 10)
                timeRemaining = "0";
            timeRemaining += $"{min}:";
            if (remSec < 10)
                timeRemaining += "0";
            timeRemaining += $"{remSec}";

            // Hours appear whenever at least one hour remains; e.g. 1 h shows as "1Hr 00:00".
            // Fewer than 1 hour leaves only minutes and seconds.
            if (hrs > 0)
            {
                timeRemaining = $"{hrs}Hr {timeRemaining}";
            }

            if (timeRemaining.Length == 4)
                timeRemaining = $"0{timeRemaining}";

            initialLoginRewardClaimButtonDisabledTimer.text = timeRemaining;
            loopLoginRewardClaimButtonDisabledTimer.text = timeRemaining;
        }

        public void CollectReward()
        {
            // Presses during a running claim are ignored.
            if (currentlyCollecting) return;
            StartCoroutine(CollectRewardCo());
        }

        private IEnumerator CollectRewardCo()
        {
            currentlyCollecting = true;
            Task<RequestResponse<LoginBonusResponseBody>> task =
                APIMethods.CollectDailyLoginBonus(ResourceManager.PlayerInformation.Username,
                    ResourceManager.PlayerInformation.Token);
            // Checks once per frame until the API task finishes, so the coroutine never blocks the
            // main thread.
            yield return new WaitUntil(() => task.IsCompleted);
            
            RequestResponse<LoginBonusResponseBody> result = task.Result;

            // On success, one daily reward is recorded in the statistics before any deposit is
            // shown.
            if (result.Status == EApiResponse.SUCCESS)
            {
                PlayerStatisticsHandler.Statistics.SetDailyRewards(1);
                
                // With no deposits nothing is animated, but the next unlock is still pushed a day
                // ahead.
                if (result.Data.deposits != null && result.Data.deposits.Length > 0)
                {
                    initialTreasureAnimator.Play("TreasureChestOpen");
                    loopTreasureAnimator.Play("TreasureChestOpen");
                    foreach (LoginBonusDeposit deposit in result.Data.deposits)
                    {
                        // A deposit whose currency has no configured icon is skipped completely:
                        // no wait, no panel and no balance change.
                        CurrencyIcon icon = Array.Find(currencyIcons, x => x.type == deposit.currencyType);
                        if (icon != default)
                        {
                            yield return new WaitForSeconds(0.5f);
                            SetChestOpen(true);
                            // The callback gets the opened panel's item and acts only if that item
                            // carries a LoginBonusIconHandler.
                            GameObject openedPanel = LoadingScreen.OpenPanel(BuiltInLoadingScreen.loginBonus,
                                item =>
                                {
                                    if (item.TryGetComponent(out LoginBonusIconHandler iconHandler))
                                    {
                                        // Balances are credited locally only when the stored day
                                        // counter already equals the server's dayAfter. Gold,
                                        // shadow dollars, limiteds and mission tokens map to gold,
                                        // rubies, stars and mission resources; any other currency
                                        // only updates the icon.
                                        if (ResourceManager.DailyRewards == result.Data.dayAfter)
                                        {
                                            switch (deposit.currencyType)
                                            {
                                                case WalletCurrency.gold:
                                                {
                                                    ResourceManager.PlayerInformation.SetTotalGold(
                                                        ResourceManager.PlayerInformation.Gold + deposit.value);
                                                    break;
                                                }
                                                case WalletCurrency.shadowDollars:
                                                {
                                                    ResourceManager.PlayerInformation.SetTotalRubies
                                                        (ResourceManager.PlayerInformation.Rubies +
                                                         deposit.value);
                                                    break;
                                                }
                                                case WalletCurrency.limiteds:
                                                {
                                                    ResourceManager.PlayerInformation.SetTotalStars
                                                        (ResourceManager.PlayerInformation.Stars + 
                                                         deposit.value);
                                                    break;
                                                }
                                                case WalletCurrency.missionTokens:
                                                {
                                                    ResourceManager.PlayerInformation.SetTotalMissionResources
                                                        (ResourceManager.PlayerInformation.MissionResource + 
                                                         deposit.value);
                                                    break;
                                                }
                                            }
                                        }

                                        iconHandler.UpdateIconData(icon.icon, icon.minValue,
                                            icon.maxValue, deposit);
                                    }
                                });
                            // A destroyed Unity object compares as false, so the next deposit
                            // waits until this bonus panel has been closed and destroyed.
                            yield return new WaitUntil(() => !openedPanel);
                            // Stores the server's day counter after each shown deposit, so later
                            // deposits in the same response meet the credit condition above.
                            ResourceManager.DailyRewards = result.Data.dayAfter;
                            SetChestOpen(false);
                            yield return new WaitForSeconds(0.5f);
                        }
                    }
                }
                
                // The next claim opens one day after a successful collect, counted from local time
                // now.
                timeUntilUnlock = DateTime.Now.AddDays(1);
            }else if (result.ErrorObject != null && result.ErrorObject.status == "timeout")
            {
                // On a timeout error, the server's remaining seconds set the unlock time; any
                // other failure leaves it unchanged.
                timeUntilUnlock = DateTime.Now.AddSeconds(result.ErrorObject.timeRemaining);
            }

            currentlyCollecting = false;
        }

        private void SetChestOpen(bool open, bool skipAnim = false)
        {
            // A call with the current state returns early, so the animations are not restarted.
            if (open == treasureChestOpen) return;
            
            // The chest animators are enabled only while the chest is open.
            initialTreasureAnimator.enabled = open;
            loopTreasureAnimator.enabled = open;
            
            if (open)
            {
                if (!skipAnim)
                {
                    initialTreasureAnimator?.Play("TreasureChestOpen");
                    loopTreasureAnimator?.Play("TreasureChestOpen");
                }
                // The glyph handlers animate on every state change, even when skipAnim suppresses
                // the animator clips.
                initialTreasureGlyphHandler.PlayAnimation(TreasureGlyphHandler.AnimationState.Open);
                loopTreasureGlyphHandler.PlayAnimation(TreasureGlyphHandler.AnimationState.Open);
            }
            else
            {
                if (!skipAnim)
                {
                    initialTreasureAnimator?.Play("Idle");
                    loopTreasureAnimator?.Play("Idle");
                }
                initialTreasureGlyphHandler.PlayAnimation(TreasureGlyphHandler.AnimationState.Close);
                loopTreasureGlyphHandler.PlayAnimation(TreasureGlyphHandler.AnimationState.Close);
            }
            treasureChestOpen = open;
        }
    }
}
