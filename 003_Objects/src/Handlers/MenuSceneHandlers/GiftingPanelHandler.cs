/*
 * Runs a Unity panel for sending a paid gift to a friend. OpenPanel records the friend, blocks
 * input, swaps the canvas reference resolution and starts a check of the daily wait. When no wait
 * applies, InitializeGiftsScrollView loads wallet and XP, builds one gift toggle per priced gift,
 * then rebuilds the gift box toggles and gamepad navigation. The toggle handlers record the
 * selected ids, re-price the gifts and point the send button at either sending or the store,
 * depending on gold; SendGiftCoroutine checks both selections and sends through GiftsManager. The
 * daily wait in milliseconds is shared by the restriction check, the sent counter and a one-second
 * countdown, and ClosePanel undoes what OpenPanel set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.CommonHandlers;
using Handlers.GameHandlers;
using Handlers.LobbyHandlers;
using Managers;
using Photon.Pun;
using TMPro;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = System.Object;

namespace Handlers.MenuSceneHandlers
{
    public partial class GiftingPanelHandler : MonoBehaviour
    {
        public Objects.GiftBoxInfo[] giftBoxInfos;
        public GenericBubble[] allGifts;

        /// <summary>
        /// Filled in by ChangeGift and ChangeGiftBox; SendGiftCoroutine will not send while either
        /// is null or empty.
        /// </summary>
        private string selectedGiftId, selectedGiftBoxId;
        private string friendId;
        /// <summary>
        /// Saved by OpenPanel and put back by ClosePanel, so ClosePanel needs OpenPanel to have run
        /// first or it writes (0, 0).
        /// </summary>
        private Vector2 originalReferenceResolution;
        private int giftBoxCost, giftUnlockableCost;

        /// <summary>
        /// Total XP copied from the profile once the wallet request returns; UpdateXPLevelBar works
        /// from it.
        /// </summary>
        private int xp;

        /// <summary>
        /// sendingGift is true while a send request is pending, so repeated clicks start no second
        /// request.
        /// </summary>
        private bool sidePanelInitialized, sendingGift;

        /// <summary>
        /// Milliseconds left before gifting is allowed again; a value above zero means the daily
        /// limit applies.
        /// </summary>
        private long dailyGiftWaitTime;

        public TMP_InputField gifterNicknameIF;
        public EventTrigger buyGoldEventTrigger;
        [SerializeField] private CanvasScaler globalCanvasScaler;
        [SerializeField] private ModularUIButtonHandler titleLabel, sendGiftButton;
        [SerializeField] private TMP_InputField giftMessageIF;
        [SerializeField] private TMP_Text totalGoldText, giftName, goldOwnedText, levelText, xpText, giftsSentText, needToWaitMessageText;
        [SerializeField] private Slider xpSlider;
        [SerializeField] private Transform giftBoxesSidePanel, giftsContent;
        [SerializeField] private GameObject giftPrefab, buyGiftParent, notEnoughXpParent, giftsScrollRect;
        [SerializeField] private ToggleGroup giftsToggleGroup;
        [SerializeField] private Image chosenGiftBox, gooseHat, gooseClothes, nicknameInputImage, messageInputImage;
        [SerializeField] private Button backButton;

        public long GetDailyGiftWaitTime()
        {
            return dailyGiftWaitTime;
        }
        
        public void SetDailyGiftWaitTime(long time)
        {
            dailyGiftWaitTime = time;
        }

        /// <summary>
        /// Must be called before ClosePanel. The UI blocker set here is lifted either by the wallet
        /// step of the list build or by the restriction check when a wait applies.
        /// </summary>
        public void OpenPanel(string friendId, string friendName)
        {
            GameAnalytics.Instance.SetEnteringTime();
            ModularUI.ClearStack();
            UiBlockerManager.Instance.BlockUi();
            this.friendId = friendId;
            gifterNicknameIF.text = PlayerData.Instance.PlayerNickname;
            giftMessageIF.text = "";
            chosenGiftBox.sprite = GiftBoxManager.Instance.giftBoxSprites[0];

            // The resolution is saved before it is replaced with the current screen size, so
            // closing can restore it.
            originalReferenceResolution = globalCanvasScaler.referenceResolution;
            globalCanvasScaler.referenceResolution = new Vector2(Screen.width, Screen.height);
            
            titleLabel.Text = "Send a Golden Goose Gift to " + friendName;

            // Clearing first stops listeners from piling up across opens and drops any store
            // listener that a "Buy Gold" state left behind.
            sendGiftButton.onClick.RemoveAllListeners();
            sendGiftButton.onClick.AddListener(SendGift);
            

            giftBoxesSidePanel.parent.gameObject.SetActive(true);
            sidePanelInitialized = false;

            // The gift list is built only after this check, and only when no daily wait applies.
            StartCoroutine(CheckGiftingRestrictions());

            AudioHandler.Instance.TogglePanelAudio(true);
        }

        /// <summary>
        /// Starts the background refresh of the stored giftables, which ends by rebuilding the gift
        /// list.
        /// </summary>
        public void InitializeAvailableGifts(Objects.GiftableInfo[] nonExistingGiftables)
        {
            StartCoroutine(GetRelevantGifts());
        }

        private IEnumerator CheckGiftingRestrictions()
        {
            var getTimeTask = PlayerData.Instance.PlayerModel.GetGiftWaitTime();

            yield return new WaitUntil(() => getTimeTask.IsCompleted);

            if (getTimeTask.Result.Success)
            {
                // The wait is the returned time minus the current UTC time, in milliseconds. A
                // positive result stops the coroutine before the gift list is built, so the scroll
                // view stays empty while the daily limit applies; the blocker set in OpenPanel is
                // lifted, as the list's wallet step would have done.
                dailyGiftWaitTime = (long) (getTimeTask.Result.Data - DateTime.UtcNow).TotalMilliseconds;
                if (dailyGiftWaitTime > 0)
                {
                    DisableUIBlocker();
                    yield break;
                }
            }

            // Reached when the request fails or the wait is zero or less, so a failed check still
            // shows the gifts.
            InitializeGiftsScrollView();
        }

        private IEnumerator GetRelevantGifts()
        {
            var nonExistingGiftablesTask = PlayerData.Instance.PlayerModel.GetNonExistingGiftables();

            yield return new WaitUntil(() => nonExistingGiftablesTask.IsCompleted);

            // A copy of the stored giftables; on a failed request the stored array stays as it
            // was.
            var giftables = new List<Objects.GiftableInfo>(PlayerData.Instance.GiftablesData);
            if (nonExistingGiftablesTask.Result.Success)
            {
                // Except removes every giftable the server reported as missing and also returns
                // only distinct elements.
                PlayerData.Instance.GiftablesData = giftables.Except(nonExistingGiftablesTask.Result.Data.nonExistingGiftables).ToArray();
            }

            // The list is rebuilt whether or not the request succeeded.
            InitializeGiftsScrollView();
        }

        private void InitializeGiftsScrollView()
        {
            #region Wallet and Level

            var walletTask = PlayerData.Instance.PlayerModel.GetWallet();

            // The continuation may run off Unity's main thread, so the UI changes are queued
            // through UIManager to run later.
            walletTask.ContinueWith(task =>
            {
                if (task.IsCompleted)
                {
                    UIManager.Instance.AddFunctionAfterUpdate(() =>
                    {
                        // A failed wallet request falls back to the wallet already cached in
                        // PlayerData.
                        var wallet = task.Result.Success ? task.Result.Data : PlayerData.Instance.Wallet;

                        goldOwnedText.text = wallet.gold.ToString();

                        xp = PlayerData.Instance.PlayerProfileData.xp;
                        // The level label first shows the raw XP; UpdateXPLevelBar overwrites it
                        // with a level when a streak range matches.
                        levelText.text = xp.ToString();

                        UpdateXPLevelBar();

                        UiBlockerManager.Instance.DisableUiBlock();

                        // The sent counter always starts at zero here; EnableSendGiftsButton later
                        // parses the number before the slash.
                        giftsSentText.text = "0/" + wallet.maxGiftsPerDay;
                    });
                }
                else
                {
                    UiBlockerManager.Instance.DisableUiBlock();
                }
            });

            #endregion

            #region Generate Available gifts

            #region Cleanup old scrollView content

            toggleList.Clear();
            directNaviObject.Clear();

            // Destroy is deferred to the end of the frame, so childCount stays fixed while this
            // loop runs and indexing by i reaches every old child.
            for (var i = 0; i < giftsContent.childCount; i++)
            {
                var child = giftsContent.GetChild(i);
                Destroy(child.gameObject);
            }

            #endregion

            #region Generate new scrollview content based on available gifts

            // The combiner picks the lower of two prices, for example 80 and 50 give 50.
            giftPriceDictionary.CombineWhenDuplicate((a, b) => Math.Min(a, b));

            foreach (var tuple in giftPriceDictionary)
            {
                var toggle = Instantiate(giftPrefab, giftsContent).GetComponent<Toggle>();
                // The name "Gift N" holds the toggle's 0-based place in the list; ChangeGift
                // parses N back out of it.
                toggle.name = $"Gift {toggleList.Count}";

                directNaviObject.Add(toggle.gameObject);

                // Inactive children are searched too, since the scroll view is only shown a few
                // lines below.
                toggle.group = giftsScrollRect.GetComponentInChildren<ToggleGroup>(true);
                toggle.onValueChanged.AddListener(ChangeGift);
                var bubble = toggle.GetComponent<GenericBubble>();
                // The key is the gift id that ChangeGift later stores as selectedGiftId, and the
                // value is its price, kept as the bubble's first parameter.
                bubble.Text = tuple.Key;
                bubble.GetStringParameters(tuple.Value.ToString());
                bubble.ToggleSwitch(false);
                toggleList.Add(bubble);
            }

            giftsScrollRect.SetActive(true);
            var virtualScroll = giftsScrollRect.GetComponent<VirtualizedScrollView>();
            var visibleRows = (int) virtualScroll.getList().Count;

            // Columns is items over rows as a float, for example 10 gifts in 4 rows give 2.5; with
            // zero rows the float division yields infinity or NaN instead of throwing.
            StartCoroutine(SetupGamepadNavigation(giftsScrollRect, visibleRows, (float) directNaviObject.Count / visibleRows));

            InitializeGiftBoxesSidePanel();
            #endregion

            #endregion
        }

        private void InitializeGiftBoxesSidePanel()
        {
            // Each price becomes one toggle, in the order the prices are stored.
            var giftBoxesPrices = GiftBoxManager.Instance.GlobalVariables.giftBoxPrices;

            List<string> giftBoxesPricesList = new List<string>();

            foreach (var giftBox in giftBoxesPrices)
            {
                giftBoxesPricesList.Add(giftBox.ToString());
            }

            #region Cleanup old side panel toggles

            // Starting at 1 keeps child 0, which serves as the template cloned below.
            for (var i = 1; i < giftsToggleGroup.transform.childCount; i++)
            {
                var child = giftsToggleGroup.transform.GetChild(i);
                Destroy(child.gameObject);
            }

            #endregion

            #region Generate new toggles based on giftbox prices

            for (var i = 0; i < giftBoxesPricesList.Count; i++)
            {
                // Each clone is named "GiftBox i"; ChangeGiftBox reads i back as both a price
                // multiplier and an index into GiftBoxNames.
                var toggle = Instantiate(giftsToggleGroup.transform.GetChild(0).gameObject, giftsToggleGroup.transform)
                    .GetComponent<Toggle>();
                toggle.name = $"GiftBox {i}";
                toggle.onValueChanged.AddListener(_ => ChangeGiftBox());

                toggle.GetComponent<GenericBubble>().Text = giftBoxesPricesList[i].ToString();
            }

            // Resets the first bubble in hierarchy order, the template at child 0.
            giftsToggleGroup.GetComponentsInChildren<GenericBubble>()[0].ToggleSwitch(false);

            #endregion
        }

        public void ClosePanel()
        {
            // When the player is in a Photon room, the room is marked open to joining again.
            if (PhotonNetwork.InRoom) PhotonNetwork.CurrentRoom.IsOpen = true;

            globalCanvasScaler.referenceResolution = originalReferenceResolution;
            ModularUI.CloseCurrent();

            giftsScrollRect.SetActive(false);

            ModularUI.CloseAllPopUps(false);

            AudioHandler.Instance.TogglePanelAudio(false);
        }

        public void SendGift()
        {
            StartCoroutine(SendGiftCoroutine());
        }

        private IEnumerator SendGiftCoroutine()
        {
            // Ignores clicks while a request is pending.
            if (sendingGift) yield break;

            if (String.IsNullOrEmpty(selectedGiftBoxId))
            {
                PopupManager.Instance.Notify("You did not select the giftbox to send");
                yield break;
            }

            if (String.IsNullOrEmpty(selectedGiftId))
            {
                PopupManager.Instance.Notify("You did not select the gift to send");
                yield break;
            }

            // Set only after both selections pass, so a rejected click leaves the flag clear.
            sendingGift = true;

            var task = GiftsManager.Instance.SendSuperPremiumGifts(friendId, selectedGiftBoxId, selectedGiftId,
                giftMessageIF.text, gifterNicknameIF.text);

            yield return new WaitUntil(() => task.IsCompleted);

            var response = task.Result;

            if (response.Success)
            {
                // Success means the request returned; Data then carries the server's gift result,
                // and only OK closes the panel and shows the sent gift popup.
                if (response.Data == GiftsManager.GiftErrorCode.OK)
                {
                    ClosePanel();
                    GiftPopup.Instance.Open(friendId, selectedGiftBoxId, selectedGiftId, giftMessageIF.text,
                        gifterNicknameIF.text);
                }
                else
                {
                    // Result codes not listed below leave this at its default, null, and it is
                    // passed to Notify as it is.
                    string notificationText = default;

                    switch (response.Data)
                    {
                        case GiftsManager.GiftErrorCode.DailyLimitReached:
                            notificationText = "Daily gift limit reached!";
                            break;

                        case GiftsManager.GiftErrorCode.CantSendGifttoSelf:
                            notificationText = "You're trying to gift to yourself!";
                            break;

                        case GiftsManager.GiftErrorCode.InsufficientBalance:
                            notificationText = "Insufficient balance!";
                            break;
                    }

                    PopupManager.Instance.Notify(notificationText);
                }
            }

            // A request that did not succeed shows nothing and only clears the flag.
            sendingGift = false;
        }

        public void ChangeGiftBox()
        {
            var giftBoxToggle = giftsToggleGroup.ActiveToggles().FirstOrDefault();
            chosenGiftBox.sprite = giftBoxToggle.group.transform.GetChild(0).GetComponent<Image>().sprite;
            // "N/A" stays as the id when no box toggle is active.
            selectedGiftBoxId = "N/A";
            if (giftBoxToggle)
            {
                selectedGiftBoxId = giftBoxToggle.group.transform.GetChild(0).GetComponent<Image>().sprite.name;
            }


            foreach (var child in giftsContent.GetComponentsInChildren<GenericBubble>())
            {
                // Every gift's shown price is its base price times the number ending the box
                // toggle's name; for example base 50 with "GiftBox 3" shows 150.
                child.GetStringParameters((giftPriceDictionary[child.Text] * int.Parse(giftBoxToggle.name.Split(' ').Last())).ToString());
            }

            // The same number picks the box's display name from GiftBoxNames.
            var index = int.Parse(giftBoxToggle.name.Split(' ').Last());
            giftName.text = GiftBoxManager.Instance.GiftBoxNames[index];

            // The first parameter must hold a boxed long or the unboxing cast throws; when the
            // price is above the gold owned, the button turns into a link to the store.
            if ((int) (long) giftBoxToggle.group.ActiveToggles().FirstOrDefault()
                .gameObject.GetComponentInChildren<GenericBubble>().parameters[0] > PlayerData.Instance.Wallet.gold)
            {
                sendGiftButton.Text = "Buy Gold";
                sendGiftButton.onClick.RemoveAllListeners();
                sendGiftButton.onClick.AddListener(() =>
                    ModularUI.OpenUI(ModularUI.UIType.StorePanel, ModularUI.StackBehaviour.Push));
                return;
            }

            sendGiftButton.Text = "Send Gift";
            sendGiftButton.onClick.RemoveAllListeners();
            sendGiftButton.onClick.AddListener(SendGift);
        }

        public void ChangeGift(bool on)
        {
            // The gift box group must have an active toggle; otherwise the change is logged and
            // ignored.
            var activeToggle = giftsToggleGroup.GetFirstActiveToggle();
            if (!activeToggle)
            {
                Debug.LogError("no active toggle");
                return;
            }

            AudioHandler.Instance.ToggleSound(AudioHandler.ButtonSound.click);

            // The active toggle of the gifts grid, which is a different group from the gift box
            // one.
            var toggle = giftsScrollRect.GetComponentInChildren<ToggleGroup>().ActiveToggles().FirstOrDefault();
            var index = 0;

            if (toggle && toggle.name.Contains("Gift"))
            {
                // Removing the first five characters of the toggle name ("Gift N", named as the
                // toggle is made) leaves the gift's place in the list.
                var indexString = toggle.name.Remove(0, 5);
                // A name that does not parse leaves index at 0, so the first gift is picked.
                int.TryParse(indexString, out index);
            }

            // The index selects a bubble among the toggle's siblings, and that bubble's text, the
            // gift id, becomes the selection.
            selectedGiftId = toggle.transform.parent.GetComponentsInChildren<GenericBubble>()[index].Text;
            if (toggle)
            {
                // The same price rule as in ChangeGiftBox: a price above the gold owned turns the
                // button into a store link.
                var price = (long) toggle.GetComponentInChildren<GenericBubble>().parameters[0];

                if ((int) price > PlayerData.Instance.Wallet.gold)
                {
                    sendGiftButton.Text = "Buy Gold";
                    sendGiftButton.onClick.RemoveAllListeners();
                    sendGiftButton.onClick.AddListener(() =>
                        ModularUI.OpenUI(ModularUI.UIType.StorePanel, ModularUI.StackBehaviour.Push));
                    return;
                }

                sendGiftButton.Text = "Send Gift";
                sendGiftButton.onClick.RemoveAllListeners();
                sendGiftButton.onClick.AddListener(SendGift);
            }
        }

        private void SetGooseCosmetic(Sprite sprite, string cosmeticType)
        {
            // Only "hat" and "shirt" change a sprite; any other type still enables both images
            // below.
            switch (cosmeticType)
            {
                case "hat":
                    gooseHat.sprite = sprite;
                    break;

                case "shirt":
                    gooseClothes.sprite = sprite;
                    break;
            }

            gooseHat.enabled = true;
            gooseClothes.enabled = true;
        }

        public void OpenClientSettings()
        {
            // Make sure that uiblocker is also turned off because there's a bug where blocker remains when server prompt is accepted
            if (UiBlockerManager.Instance.BlockerSet.active)
            {
                UiBlockerManager.Instance.BlockerSet.SetActive(false);
            }

            StartCoroutine(SteamClientLimitManager.Instance.SystemMessageCall());
        }

        private void UpdateXPLevelBar()
        {
            // currentXp ends as XP minus xpRequired for each streak skipped before a match.
            var currentXp = xp;
            var xpRequired = GiftBoxManager.Instance.GlobalVariables.xpRequiredPerGiftbox;

            // The first streak whose minXpRange the total XP reaches wins. For example, with XP
            // 250, 100 required and ranges 300 then 200, the first fails (currentXp 150) and the
            // second shows 150/100. With no match, nothing is updated.
            foreach (var streak in LoginStreakManager.Instance.streakValues)
            {
                if (xp >= streak.minXpRange)
                {
                    xpText.text = $"{currentXp}/{xpRequired}";
                    xpSlider.maxValue = xpRequired;
                    xpSlider.value = currentXp;

                    levelText.text = streak.levelReq.ToString();

                    // Whether the buy section shows depends on total XP, not on the reduced
                    // currentXp.
                    var hasEnoughXpToSeeAvailableGifts = xp >= xpRequired;
                    buyGiftParent.SetActive(hasEnoughXpToSeeAvailableGifts);
                    notEnoughXpParent.SetActive(!hasEnoughXpToSeeAvailableGifts);

                    break;
                }
                else
                {
                    currentXp -= xpRequired;
                }
            }
        }

        public void ResetNicknameIFColor()
        {
            // A red rich-text tag in the input turns its frame red; anything else gives black.
            nicknameInputImage.color = gifterNicknameIF.text.Contains("<color=red>") ? Color.red : Color.black;
        }

        public void ResetMessageIFColor()
        {
            messageInputImage.color =
                giftMessageIF.text.Contains("<color=red>") ? Color.red : new Color(0.7f, 0.7f, 0.7f);
        }

        private void EnableUIBlocker()
        {
            UiBlockerManager.Instance.BlockUi();
        }

        private void DisableUIBlocker()
        {
            UiBlockerManager.Instance.DisableUiBlock();
        }

        private void UpdateGiftsSentText(int numGiftsSent, int maxGifts)
        {
            giftsSentText.text = $"{numGiftsSent}/{maxGifts}";
            // The button stays usable only while fewer gifts than the maximum have been sent.
            sendGiftButton.interactable = numGiftsSent < maxGifts;

            // At the limit, the wait message is queued to run later and a countdown is shown when
            // a wait remains.
            if (numGiftsSent == maxGifts)
            {
                UIManager.Instance.AddFunctionAfterUpdate(() =>
                {
                    needToWaitMessageText.gameObject.SetActive(dailyGiftWaitTime > 0);
                    if (needToWaitMessageText.gameObject.activeSelf)
                        ShowTimerOnSendGiftsButton(dailyGiftWaitTime);
                });
            }
        }

        public void ShowTimerOnSendGiftsButton(long waitTimeInMs)
        {
            var SendGiftText = needToWaitMessageText;

            if (waitTimeInMs > 0)
            {
                // One millisecond is 10,000 ticks, and the result is read as a time of day, so
                // days are dropped. For example, 5,400,000 ms becomes 1:30:00 and shows "1 Hrs and
                // 30 Mins".
                var timer = DateTime.FromBinary(waitTimeInMs * 10000);
                backButton.interactable = false;
                sendGiftButton.interactable = false;
                var stillLocked = false;
                // Each branch shows the two largest non-zero units; under one second remaining,
                // all three are zero and the else branch ends the wait.
                if (timer.Hour > 0)
                {
                    SendGiftText.text = timer.Hour + " Hrs and " + timer.Minute + " Mins before you can gift again";
                    stillLocked = true;
                }
                else if (timer.Minute > 0)
                {
                    SendGiftText.text = timer.Minute + " Mins and " + timer.Second +
                                        " Secs before you can gift again";
                    stillLocked = true;
                }
                else if (timer.Second > 0)
                {
                    SendGiftText.text = timer.Second + " Secs before you can gift again";
                    stillLocked = true;
                }
                else
                {
                    // When the wait is over, it is cleared, the counter is reset to zero out of
                    // the daily maximum, and the gift list is rebuilt.
                    dailyGiftWaitTime = 0;
                    SendGiftText.text = "";
                    UpdateGiftsSentText(0, GiftBoxManager.Instance.GlobalVariables.maxGiftBoxAllowedPerDay);
                    InitializeGiftsScrollView();
                }

                if (stillLocked)
                {
                    // Calls itself again after one second with 1000 ms less; for example 1500
                    // shows "1 Secs", and the next call with 500 ends the wait.
                    Observable.Timer(TimeSpan.FromSeconds(1)).Subscribe(_ => ShowTimerOnSendGiftsButton(waitTimeInMs - 1000));
                }
            }
            else
            {
                // A wait of zero or less gives back the back button and re-checks the send button
                // against the counter.
                backButton.interactable = true;
                EnableSendGiftsButton();
            }
        }

        public void EnableSendGiftsButton()
        {
            var maxGiftCount = GiftBoxManager.Instance.GlobalVariables.maxGiftBoxAllowedPerDay;
            // giftsSentText must already hold the "n/max" form, since the number before the slash
            // is parsed; for example "3/5" against a maximum of 5 leaves the button usable.
            sendGiftButton.interactable =
                int.Parse(giftsSentText.text.Remove(giftsSentText.text.IndexOf("/"))) < maxGiftCount;
        }

        /// <summary>The gamepad's tab buttons move between the gift boxes' side panel and the gifts' grid.</summary>
        public void ChangeVerticalTab(bool next)
        {
            Transform target = next ? giftsContent : giftBoxesSidePanel;
            Selectable first = target != null ? target.GetComponentInChildren<Selectable>() : null;
            // Nothing is selected when the target has no Selectable or no EventSystem exists.
            if (first != null && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(first.gameObject);
        }

        private IEnumerator SetupGamepadNavigation(GameObject scrollView, int visibleRows, float columns, Selectable aboveGrid = null, Selectable belowGrid = null)
        {
            // Waits until the virtualized list holds at least as many entries as the rows passed
            // in.
            yield return new WaitUntil(() => scrollView.GetComponent<VirtualizedScrollView>().getList().Count >= visibleRows);

            // The component is added once and reused by later builds of the list.
            if (gamepadNavigation == null)
            {
                gamepadNavigation = gameObject.AddComponent<GamepadNavigation>();
            }

            // directNaviObject holds every gift toggle in build order, and the first visible cell
            // is where navigation starts.
            gamepadNavigation.Initialize(directNaviObject, GetFirstItemInScrollView(), visibleRows, columns);

            if (aboveGrid != null)
            {
                gamepadNavigation.AddAbove(aboveGrid);
            }

            if (belowGrid != null)
            {
                gamepadNavigation.AddBelow(belowGrid);
            }
        }

        public GameObject GetFirstItemInScrollView()
        {
            // Only an active scroll view is searched.
            VirtualizedScrollView scr = giftsScrollRect.GetComponentInChildren<VirtualizedScrollView>(false);
            Debug.Log("content card count: " + scr.transform.childCount);
            // Returns the first cell that exists and whose parent is active, or null when there is
            // none.
            return scr.getCells().Values.FirstOrDefault(item => item && item.parent != null && item.parent.gameObject.activeSelf);
        }
    }
}
