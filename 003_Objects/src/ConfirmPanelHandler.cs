/*
 * Drives a claw machine's purchase confirmation panel. One OpenPanel overload takes an unlockable
 * and price index; the other takes explicit currency types and a cost, which it caches for later
 * checks. Both open the panel and call SetupPanel, which picks a ConfirmPurchaseHelper by tab or
 * currency, styles the panel, refreshes the confirm text through UpdateConfirmButtonForPurchase
 * and then sets gamepad focus. The confirm, free-currency and cancel buttons close the panel and
 * call the caller's action with 1, 2 or 0. CanPurchase decides from the cached currency and cost,
 * the displayed claw item and the ignore-prompt flag whether confirming is offered. ResetPanel
 * clears that state on cancel and on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Handlers.GameHandlers;

public partial class ConfirmPanelHandler : MonoBehaviour
{
    #region Serialized Fields
    /// <summary>
    /// Panel styling for one key of confirmPurchaseHelpers, where the key is a tab name or a
    /// currency type as SetupPanel chooses.
    /// </summary>
    [System.Serializable]
    public struct ConfirmPurchaseHelper
    {
        public GameObject panelToOpen;
        public Sprite tabSprite;
        public float borderHeight;
        /// <summary>
        /// Read by IsPurchaseAPromptedPurchase, which CanPurchase uses to decide whether an
        /// unaffordable purchase may still be confirmed.
        /// </summary>
        public string[] promptedCurrencies; //If tab, is purchase prompted
        /// <summary>
        /// Read by CanCurrencyBePurchasedInShop; when the panel opens without enough balance, or
        /// with forceConfirm, the helper is styled only if the currency is listed here.
        /// </summary>
        public string[] gooseShopCurrencies; //If currency, will purchase open goose shop
        public bool hasIgnorePromptToggle;
    }

    /// <summary>
    /// Looked up by tab name or by currency type; SetupPanel and the two confirm-button refresh
    /// paths read it.
    /// </summary>
    [SerializeField]
    [SeparatorAttribute("Data", true)]
    Utilities.SerializableDictionary<string, ConfirmPurchaseHelper> confirmPurchaseHelpers = new Utilities.SerializableDictionary<string, ConfirmPurchaseHelper>();
    [SerializeField]
    ClawMachinePanelHandler panelHandler;

    [SerializeField]
    [SeparatorAttribute("Panel UI", true)]
    public GameObject panel;
    [SerializeField]
    RectTransform border;
    [SerializeField]
    Image tabIcon;
    [SerializeField]
    TextMeshProUGUI[] confirmTexts;
    [SerializeField]
    ModularUIButtonHandler[] confirmButtons;
    [SerializeField]
    GameObject ignoreButtonParent;
    [SerializeField]
    Toggle ignorePromptToggle;

    [SerializeField]
    [SeparatorAttribute("Claw UI", true)]
    GameObject meterObj;
    [SerializeField]
    Transform meterParent;
    [SerializeField]
    ClawMachinePullMeter meterPullPrefab;
    [SerializeField]
    ClawMachinePullMeter meterGuaranteedPrefab;
    [SerializeField]
    TMP_Text numOfPullsText;
    [SerializeField]
    ModularUIButtonHandler decreasePullButton;
    [SerializeField]
    ModularUIButtonHandler increasePullButton;
    #endregion

    #region Member Fields
    /// <summary>
    /// Set by ToggleIgnorePrompt, copied into the toggle by SetupPanel, read by CanPurchase and
    /// cleared by ResetPanel.
    /// </summary>
    bool ignorePrompt = false;

    string currentTab;

    /// <summary>
    /// The five cached values are written by the string OpenPanel overload. SetActionText,
    /// UpdateConfirmButtonForPurchase and CanPurchase read them afterwards. ResetPanel clears only
    /// the currency type and cost, so the free currency type and both actions survive a reset.
    /// </summary>
    string cachedCurrencyType;
    string cachedFreeCurrencyType;
    long cachedCost;
    System.Action<int> cachedBuyAction;
    System.Action<int> cachedCancelAction;

    /// <summary>
    /// Starts at 0 and only reaches the 1 to 10 range once UpdateNumOfPulls or SetPullToMinOrMax
    /// runs.
    /// </summary>
    int numOfPulls; //Num of pulls for shop claw, base can know this off the shop item SO
    const int minNumOfPulls = 1;
    const int maxNumOfPulls = 10;
    #endregion

    void OnDisable()
    {
        // Clears the cached purchase state whenever the panel object turns off, so the next
        // OpenPanel starts clean.
        ResetPanel();
    }

    /// <summary>
    /// Builds the prompt from the unlockable's display name and from the cost and currency sprite
    /// at buyingIndex. The free-currency option is shown only when that index has a non-blank free
    /// currency type.
    /// </summary>
    public void OpenPanel(Objects.UnlockableInfo unlockableInfo, int buyingIndex, string tab, System.Action<int> buyAction, System.Action<int> cancelAction = null, bool forceConfirm = false)
    {
        confirmTexts[0].text = "Are you sure you would like to buy\n\"" + unlockableInfo.rawUnlockable.GetDisplayName(true) + "\" for \n" + 
            unlockableInfo.GetCost(buyingIndex) + " <sprite name=" + unlockableInfo.GetCurrencyType(buyingIndex) + ">";
        if (!string.IsNullOrWhiteSpace(unlockableInfo.GetFreeCurrencyType(buyingIndex)))
        {
            confirmTexts[1].text = "?";

            confirmButtons[1].transform.parent.gameObject.SetActive(true);

            confirmTexts[1].transform.parent.parent.gameObject.SetActive(true);
        } else
        {
            confirmTexts[1].transform.parent.parent.gameObject.SetActive(false);

            confirmButtons[1].transform.parent.gameObject.SetActive(false);
        }
        panel.gameObject.SetActive(true);
        // One frame later the tab icon's layout group recalculates and its rect is zeroed, so the
        // layout works on the freshly activated panel.
        StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {
            tabIcon.transform.parent.GetComponent<LayoutGroup>().CalculateLayoutInputHorizontal();
            tabIcon.transform.parent.GetComponent<LayoutGroup>().CalculateLayoutInputVertical();
            RectTransform rect = tabIcon.transform.parent.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(0, 0);
            rect.anchoredPosition = new Vector2(0, 0);

        }), 1));

        // hasBalance compares the balance with the cost from the parameterless getters, not the
        // buyingIndex ones; for example, a balance of 300 against a cost of 250 makes it true.
        SetupPanel(tab, unlockableInfo.GetCurrencyType(), unlockableInfo.GetCost(), (unlockableInfo.GetCurrencyBalance() >= unlockableInfo.GetCost()), forceConfirm);

        confirmButtons[0].onClick.RemoveAllListeners();
        // ClosePanel only schedules the hide for a later frame, so buyAction runs while the panel
        // is still visible.
        confirmButtons[0].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(true); buyAction?.Invoke(1); }));
        confirmButtons[1].onClick.RemoveAllListeners();
        confirmButtons[1].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(true); buyAction?.Invoke(2); }));

        // Appending ResetPanel makes cancelAction non-null even when the caller passed null, which
        // is why the cancel listener can invoke it without a null check.
        cancelAction += (index) => ResetPanel();
        confirmButtons[2].onClick.RemoveAllListeners();
        confirmButtons[2].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(false); cancelAction.Invoke(0); }));
    }

    /// <summary>
    /// A zero cost stops here with a sound and a message box; nothing is cached and the panel stays
    /// closed. Otherwise the arguments are cached before anything else, because CanPurchase and
    /// SetupPanel read them.
    /// </summary>
    public void OpenPanel(string tab, string currencyType, string freeCurrencyType, long cost, System.Action<int> buyAction, System.Action<int> cancelAction = null, bool forceConfirm = false)
    {
        if (cost == 0)
        {
            GlobalVariables.uiAudioPlayer.PlayOneShot(GlobalVariables.fmodSettingsContainer.card_lockedOption);

            print("No Buy Action");

            Popup_MessageBox.Show("Amount Error", "Cost is 0.");

            return;
        }

        cachedCurrencyType = currencyType;
        cachedFreeCurrencyType = freeCurrencyType;
        cachedCost = cost;
        cachedBuyAction = buyAction;
        cachedCancelAction = cancelAction;

        bool enableConfirm = false;
        
        // CanPurchase reads the current lobby tab's CollectablesTabHandler. A tab without a
        // currency type always passes.
        if (CanPurchase(Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponent<Handlers.LobbyHandlers.CollectablesTabHandler>())) //Sorry, don't know the better way to do this
        {
            enableConfirm = true;
        }
        else
        {
            confirmTexts[0].transform.parent.parent.parent.gameObject.SetActive(false);
        }
        
        panel.SetActive(true);

        SetupPanel(tab, currencyType, cost, true, forceConfirm);
        // The confirm group's image is made transparent and the group hidden, then its colour is
        // restored. The group only reappears one frame later, in the delayed action, and only if
        // confirming was allowed and forceConfirm was not set.
        Color confirmColor = confirmTexts[0].transform.parent.parent.parent.GetComponent<Image>().color;
        confirmTexts[0].transform.parent.parent.parent.GetComponent<Image>().color = new Color(confirmColor.r, confirmColor.g, confirmColor.b, 0);
        confirmTexts[0].transform.parent.parent.parent.gameObject.SetActive(false);
        confirmTexts[0].transform.parent.parent.parent.GetComponent<Image>().color = confirmColor;
        StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {

            tabIcon.transform.parent.GetComponent<LayoutGroup>().CalculateLayoutInputHorizontal();
            tabIcon.transform.parent.GetComponent<LayoutGroup>().CalculateLayoutInputVertical();
            RectTransform rect = tabIcon.transform.parent.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(0, 0);
            rect.anchoredPosition = new Vector2(0, 0);

            if (enableConfirm && !forceConfirm)
                confirmTexts[0].transform.parent.parent.parent.gameObject.SetActive(true);

        }), 1));

        confirmButtons[0].onClick.RemoveAllListeners();
        confirmButtons[0].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(true); buyAction?.Invoke(1); }));
        // The free option needs a non-null free currency type here; an empty string still counts.
        // The cost test always passes at this point because a zero cost already returned.
        if (freeCurrencyType != null && !Mathf.Approximately(cost, 0.0f))
        {
            confirmButtons[1].transform.parent.gameObject.SetActive(true);

            confirmTexts[1].transform.parent.parent.gameObject.SetActive(true);

            confirmButtons[1].onClick.RemoveAllListeners();
            confirmButtons[1].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(true); buyAction?.Invoke(2); }));
        }
        else
        {
            confirmTexts[1].transform.parent.parent.gameObject.SetActive(false);

            confirmButtons[1].transform.parent.gameObject.SetActive(false);
        }

        // As in the other overload, appending ResetPanel guarantees the cancel delegate exists, so
        // a cancel always clears the cached state.
        cancelAction += (index) => ResetPanel();
        confirmButtons[2].onClick.RemoveAllListeners();
        confirmButtons[2].onClick.AddListener(new UnityEngine.Events.UnityAction(() => { ClosePanel(false); cancelAction?.Invoke(0); }));
    }

    /// <summary>
    /// hasBalance and forceConfirm choose the lookup key: with a balance and no forced confirm the
    /// tab name is used, otherwise the currency type. For example, hasBalance true with
    /// forceConfirm false looks up the tab.
    /// </summary>
    private void SetupPanel(string tab, string currencyType, long cost, bool hasBalance, bool forceConfirm)
    {
        // The border and the cancel button both get a UISubCanvasGroup tied to the CanvasGroup of
        // the panel's parent, adding the component when it is missing, so they fade with that
        // parent.
        BetterUIElements.UISubCanvasGroup borderCanvasGroup = border.GetComponent<BetterUIElements.UISubCanvasGroup>();
        if (!borderCanvasGroup)
        {
            borderCanvasGroup = border.gameObject.AddComponent<BetterUIElements.UISubCanvasGroup>();
        }
        borderCanvasGroup.SetParentCanvasGroup(((RectTransform)panel.transform).parent.GetComponent<CanvasGroup>());

        BetterUIElements.UISubCanvasGroup buttonsCanvasGroup = confirmButtons[2].canvasGroup;
        if (!buttonsCanvasGroup)
        {
            buttonsCanvasGroup = confirmButtons[2].gameObject.AddComponent<BetterUIElements.UISubCanvasGroup>();
        }
        buttonsCanvasGroup.SetParentCanvasGroup(((RectTransform)panel.transform).parent.GetComponent<CanvasGroup>());

        currentTab = tab;
        if (confirmPurchaseHelpers != null || confirmPurchaseHelpers.Count > 0)
        {
            string helperSearchKey = (hasBalance && !forceConfirm) ? tab : currencyType;

            if (confirmPurchaseHelpers.ContainsKey(helperSearchKey))
            {
                ConfirmPurchaseHelper helper = confirmPurchaseHelpers[helperSearchKey];

                // Sprite, border height and ignore toggle are applied only on the balance path, or
                // when the currency is in the helper's shop list. The claw item setup below runs
                // for any found helper.
                if ((hasBalance && !forceConfirm) || CanCurrencyBePurchasedInShop(helper, currencyType)) {
                    helper.panelToOpen.SetActive(true);

                    tabIcon.sprite = helper.tabSprite;

                    ((RectTransform)border.parent).sizeDelta = new Vector2(((RectTransform)border.parent).sizeDelta.x, helper.borderHeight);

                    ignorePromptToggle.isOn = ignorePrompt;
                    ignoreButtonParent.SetActive(helper.hasIgnorePromptToggle);
                }


                ClawMachineItemBottom bottomItem = helper.panelToOpen.GetComponentInChildren<ClawMachineItemBottom>();
                if (bottomItem)
                {
                    // In SHOP mode the item's own shop indicator is forced off and its hover
                    // indicator's forced on; other modes use the standard setup for both.
                    switch(GameHandler.gameMode)
                    {
                        case GameHandler.GameMode.SHOP:
                            bottomItem.ForceSetShopIndicator(false);
                            bottomItem.hoverIndicator.ForceSetShopIndicator(true);
                            break;

                        default:
                            bottomItem.StandardSetup();
                            bottomItem.hoverIndicator.StandardSetup();
                            break;
                    }
                }
            }
        }

        // The confirm text must be settled before gamepad navigation runs, because that navigation
        // picks its first button by checking which confirm groups are active.
        UpdateConfirmButtonForPurchase();

        SetupGamepadNavigation();
    }

    /// <summary>
    /// With setBoth, both texts state the cached cost with their own currency sprite. Otherwise
    /// only the first text changes; it shows the cost when a main currency is cached, and only the
    /// free-currency sprite when not.
    /// </summary>
    private void SetActionText(string actionText, bool setBoth)
    {
        if (setBoth)
        {
            confirmTexts[0].text = actionText + " is\ninsufficient.\n\nIt requires " + cachedCost +"\n<sprite name=" + cachedCurrencyType + ">";
            confirmTexts[1].text = actionText + " is insufficient.\n\nIt requires " + cachedCost +"\n<sprite name=" +cachedFreeCurrencyType + ">";
        }

        else
        {
            if (!string.IsNullOrWhiteSpace(cachedCurrencyType))
            {
                confirmTexts[0].text = actionText + " is\ninsufficient.\n\nIt requires " + cachedCost + "\n<sprite name=" + cachedCurrencyType + ">";
            }
            else
            {
                confirmTexts[0].text = actionText + " is\ninsufficient.\n\nIt requires\n<sprite name=" + cachedFreeCurrencyType + ">";
            }
        }
    }

    public void UpdateNumOfPulls(bool increase)
    {
        // Each click moves the count by one inside 1 to 10. For example, 10 plus one stays 10, and
        // the initial 0 minus one becomes 1.
        numOfPulls = Mathf.Clamp(numOfPulls + ((increase) ? 1 : -1), minNumOfPulls, maxNumOfPulls);
            

        UpdateClawPullInfo();
        UpdatePullButtons();
    }

    public void SetPullToMinOrMax(bool max)
    {
        numOfPulls = (max) ? maxNumOfPulls : minNumOfPulls;

        UpdateClawPullInfo();
        UpdatePullButtons();
    }

    /// <summary>
    /// On the "Shop Claw Prize Config" tab a claw machine config for this panelHandler must exist;
    /// without one it logs and stops before touching the panel.
    /// </summary>
    private void UpdateClawPullInfo()
    {
        if (currentTab == "Shop Claw Prize Config")
        {
            ClawMachineObject clawMachineObject = ShopEntityHolder.Instance.GetClawMachineConfig(panelHandler);

            if (clawMachineObject == null)
            {
                Debug.LogError("No claw machine found.");

                return;
            }
        }

        if (confirmPurchaseHelpers.ContainsKey(currentTab))
        {
            ConfirmPurchaseHelper helper = confirmPurchaseHelpers[currentTab];
            helper.panelToOpen.SetActive(true);

            ClawMachineItemBottom bottomItem = helper.panelToOpen.GetComponentInChildren<ClawMachineItemBottom>();
            if (bottomItem)
            {
                // Unlike SetupPanel, this forces the shop indicators whatever the game mode is.
                bottomItem.ForceSetShopIndicator(false);
                bottomItem.hoverIndicator.ForceSetShopIndicator(true);
            }
        }

        UpdateConfirmButtonForPurchase();
    }

    /// <summary>
    /// Listeners are cleared before each add, so repeated calls still leave one handler per button.
    /// </summary>
    private void UpdatePullButtons()
    {
        decreasePullButton.onClick.RemoveAllListeners();
        decreasePullButton.onClick.AddListener(new UnityEngine.Events.UnityAction(() => UpdateNumOfPulls(false)));
        increasePullButton.onClick.RemoveAllListeners();
        increasePullButton.onClick.AddListener(new UnityEngine.Events.UnityAction(() => UpdateNumOfPulls(true)));
    }

    /// <summary>
    /// Takes the first text under meterObj, including inactive ones, and writes "BROKEN!" at size
    /// 150. Its parent is scaled to zero first and then set to (2, 2, 1) within the same call.
    /// </summary>
    private void UpdateClawMeter()
    {
        TextMeshProUGUI broken = meterObj.GetComponentInChildren<TextMeshProUGUI>(true);
        broken.transform.parent.localScale = Vector3.zero ;
        broken.gameObject.SetActive(true);
        broken.text = "BROKEN!";
        broken.fontSize = 150;
        broken.verticalAlignment = VerticalAlignmentOptions.Middle;
        broken.transform.parent.rotation = Quaternion.Euler(0, 0, 0);
        broken.transform.parent.localScale = new Vector3(2, 2, 1);
    }

    /// <summary>
    /// With enableOverride the helper and claw setup is skipped, and the given cost and currency
    /// replace the cached ones. The default empty currency then leads to the free-currency wording.
    /// </summary>
    private void UpdateConfirmButtonForPurchase(bool enableOverride=false, long cost=0, string currencyType="")
    {
        if (!enableOverride)
        {
            if (currentTab == "Shop Claw Prize Config")
            {
                ClawMachineObject clawMachineObject = ShopEntityHolder.Instance.GetClawMachineConfig(panelHandler);

                if (clawMachineObject == null)
                {
                    Debug.LogError("No claw machine found.");

                    return;
                }
            }

            if (confirmPurchaseHelpers.ContainsKey(currentTab))
            {
                ConfirmPurchaseHelper helper = confirmPurchaseHelpers[currentTab];
                helper.panelToOpen.SetActive(true);

                ClawMachineItemBottom bottomItem = helper.panelToOpen.GetComponentInChildren<ClawMachineItemBottom>();
                if (bottomItem)
                {
                    switch(GameHandler.gameMode)
                    {
                        case GameHandler.GameMode.SHOP:
                            bottomItem.ForceSetShopIndicator(false);
                            bottomItem.hoverIndicator.ForceSetShopIndicator(true);
                            break;

                        default:
                            // Outside SHOP mode the item only gets its standard setup when
                            // CanPurchase passes; otherwise its shop indicator is forced off.
                            if (CanPurchase(Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponent<Handlers.LobbyHandlers.CollectablesTabHandler>()))
                                bottomItem.StandardSetup();
                            else bottomItem.ForceSetShopIndicator(false);
                            bottomItem.hoverIndicator.StandardSetup();
                            break;
                    }
                }
            }
        }

        // The text group is hidden while the button layout is decided. Every path that does not
        // return early shows it again at the end.
        confirmTexts[0].transform.parent.parent.gameObject.SetActive(false);
        
        bool enableConfirm = enableOverride;
        ShopActionKnowledge actionKnowledge = null;

        if (enableOverride || CanPurchase(Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponent<Handlers.LobbyHandlers.CollectablesTabHandler>())) //Sorry, don't know the better way to do this
        {
            enableConfirm = true;
        } else
        {
            confirmTexts[0].transform.parent.parent.parent.gameObject.SetActive(false);

            return;
        }

        // Walks from the current tab's ShopTabHandler through the claw-machine tab handler and its
        // dependency to the action knowledge whose dependency type implements IBuyUnlock. Any null
        // link along the way leaves actionKnowledge null.
        actionKnowledge = Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel?.GetComponent<ShopTabHandler>().
            CheckTabHandlerTypeWithinClawMachine(panelHandler)?.GetDependency()?.
            FindActionKnowledgeByActionType(
                new System.Func<DependencyTypeReference, bool>((dependencyType) => {
                    return Utilities.ReflectionHelper.IsAssignableFromWithInterface(dependencyType.GetDependencyType(), typeof(InventorySystem.IBuyUnlock));
                })
            );


        cachedCurrencyType = (enableOverride) ? currencyType : cachedCurrencyType;
        cachedCost = (enableOverride) ? cost : cachedCost;

        // While that dependency reports Timeout as enabled and the claw machine is in its CLAW
        // state, only "Waiting..." shows and all three buttons are hidden until a later refresh.
        if (Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel?.GetComponent<ShopTabHandler>().
            CheckTabHandlerTypeWithinClawMachine(panelHandler)?.GetDependency().GetActionKnowledgeEnabled(DependencyAction.Timeout, actionKnowledge) == true
            &&
            panelHandler.GetPanelStateInClaw() == ClawMachinePanelHandler.ClawMachineState.CLAW)
        {
            confirmTexts[0].text = "Waiting...";
            confirmButtons[0].transform.parent.gameObject.SetActive(false);

            confirmTexts[0].transform.parent.parent.gameObject.SetActive(true);

            confirmButtons[1].transform.parent.gameObject.SetActive(false);
            confirmButtons[2].transform.parent.gameObject.SetActive(false);

            return;
        } else if (confirmButtons[1].transform.parent.GetComponentInParent<Canvas>().enabled == false) //Must be reset
        {
            confirmButtons[0].transform.parent.gameObject.SetActive(true);

            confirmButtons[2].transform.parent.gameObject.SetActive(true);

            if (!string.IsNullOrWhiteSpace(cachedFreeCurrencyType) && !Mathf.Approximately(cachedCost, 0.0f))
            {
                confirmButtons[1].transform.parent.gameObject.SetActive(true);

                confirmTexts[1].transform.parent.parent.gameObject.SetActive(true);
            }
        }

        // For example, a cached cost of 250 and a displayed item "Hat" give "Are you sure you
        // would like to buy "Hat" for", then a line break, then 250 followed by the currency
        // sprite tag. Without a displayed item, the quoted name is left out.
        if (!string.IsNullOrWhiteSpace(cachedCurrencyType))
        {
            string currentPurchasable = Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponentInChildren<ClawMachineItemBottom>()?.GetCurrentDisplayedPurchaseItem();

            if (string.IsNullOrWhiteSpace(currentPurchasable))
                confirmTexts[0].text = "Are you sure you would like to buy for \n" + cachedCost + " <sprite name=" + cachedCurrencyType + ">";
            else
                confirmTexts[0].text = $"Are you sure you would like to buy \"{currentPurchasable}\" for \n" + cachedCost + " <sprite name=" + cachedCurrencyType + ">";
        }
        else
        {
            string currentPurchasable = Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponentInChildren<ClawMachineItemBottom>()?.GetCurrentDisplayedPurchaseItem();

            if (string.IsNullOrWhiteSpace(currentPurchasable))
                confirmTexts[0].text = "Are you sure you would like to buy for <sprite name=" + cachedFreeCurrencyType + ">";
            else
                confirmTexts[0].text = $"Are you sure you would like to buy \"{currentPurchasable}\" for <sprite name=" + cachedFreeCurrencyType + ">";
        }
        confirmTexts[0].transform.parent.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// The close sound plays at once. One frame later the prize bin door closes and the panel
    /// hides. Two frames after that, and only on cancel, the claw machine panel turns off, the claw
    /// clone is destroyed, the claw camera is switched off and the exit control is hidden.
    /// </summary>
    public void ClosePanel(bool confirm)
    {
        GlobalVariables.uiAudioPlayer.PlayOneShot(GlobalVariables.fmodSettingsContainer.card_close);

        StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {
            panelHandler.prizeBin.UpdateDoorState(false);

            panel.gameObject.SetActive(false);

            StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {
                if (!confirm)
                {
                    panelHandler.gameObject.SetActive(false);
                    panelHandler.claw.DestroyClone();
                    panelHandler.claw.UpdateCameraState(false);

                    panelHandler.claw.exitClaw.gameObject.SetActive(false);
                }
            }), 2));
        }), 1));
    }

    /// <summary>
    /// After one frame the panel hides either way. The sound and, a frame later, the door close
    /// only happen if the panel was visible at that moment.
    /// </summary>
    public void ForceClosePanel()
    {
        StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {
            if (panel.activeInHierarchy)
            {
                GlobalVariables.uiAudioPlayer.PlayOneShot(GlobalVariables.fmodSettingsContainer.card_close);

                StartCoroutine(Helpers.DelayedActionByFrame(new System.Action(() => {
                    panelHandler.prizeBin.UpdateDoorState(false);
                }), 1));
            }

            panel.gameObject.SetActive(false);
        }), 1));

        
    }

    /// <summary>
    /// Called on disable and appended to every cancel delegate.
    /// </summary>
    private void ResetPanel()
    {
        ignorePrompt = false;
        currentTab = null;
        cachedCurrencyType = null;
        cachedCost = 0;
    }

    public bool IsOpen()
    {
        // Returns false for an active panel under an inactive parent, because it checks
        // activeInHierarchy.
        return panel.gameObject.activeInHierarchy;
    }

    public void ToggleIgnorePrompt(bool value)
    {
        ignorePrompt = value;
    }

    /// <summary>
    /// A tab with no currency type always passes. Otherwise the purchase passes if either currency
    /// is affordable: the main currency (or the free one if the main is blank) at cachedCost, or
    /// the free currency (or the main one) at the summed free cost. When affordable and the tab
    /// lists broken packs, the selected pack's item must also be in the claw inventory. If the
    /// broken-pack match fails, the ignore-prompt rule below decides. An unaffordable purchase
    /// fails unless the tab has a shop URL, its currency is prompted for currentTab, and
    /// ignorePrompt is set.
    /// </summary>
    private bool CanPurchase(Handlers.LobbyHandlers.CollectablesTabHandler tab)
    {
        if (string.IsNullOrWhiteSpace(tab?.currencyType))
            return true;

        switch (tab?.currencyType)
        {
            case null:
                return true;

            default:
                string currentPurchasable = Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponentInChildren<ClawMachineItemBottom>()?.GetCurrentDisplayedPurchaseItem();

                long cachedFreeCost = 0;

                // Adds GetCost(1) of every inventory entry named like the displayed item; for
                // example, two entries named "Hat" costing 50 and 70 give 120.
                if (!string.IsNullOrWhiteSpace(currentPurchasable))
                {
                    foreach (KeyValuePair<Objects.UnlockableInfo, int> keyValuePair in panelHandler.claw.inventory)
                    {
                        if (keyValuePair.Key.itemName == currentPurchasable)
                        {
                            cachedFreeCost += keyValuePair.Key.GetCost(1);

                            continue;
                        }
                    }
                }

                if (ConfirmPurchaseHelpers.IsPurchasableInCurrency(!string.IsNullOrWhiteSpace(cachedCurrencyType) ? cachedCurrencyType : cachedFreeCurrencyType, cachedCost) ||
                    ConfirmPurchaseHelpers.IsPurchasableInCurrency(!string.IsNullOrWhiteSpace(cachedFreeCurrencyType) ? cachedFreeCurrencyType : cachedCurrencyType, cachedFreeCost))
                {
                    switch (tab?.brokenPacks.Count)
                    {
                        case null:
                        case 0:
                            return true;

                        default:
                            // The displayed index is clamped into the broken-pack list; with 3
                            // packs, index 5 becomes 2.
                            int amount = Mathf.Clamp(Handlers.LobbyHandlers.LobbyHandler.CurrentTabPanel.GetComponentInChildren<ClawMachineItemBottom>().currentDisplayInventoryItemIndex, 0, tab?.brokenPacks.Count - 1 ?? 0);

                            string itemName = tab?.brokenPacks[amount].GetItemName();

                            foreach (KeyValuePair<Objects.UnlockableInfo, int> keyValuePair in panelHandler.claw.inventory)
                            {
                                if (keyValuePair.Key.itemName == itemName)
                                    return true;
                            }

                            break;
                    }
                }
                else if (string.IsNullOrWhiteSpace(tab?.shopURL) || !IsPurchaseAPromptedPurchase(confirmPurchaseHelpers[currentTab], !string.IsNullOrWhiteSpace(cachedCurrencyType) ? cachedCurrencyType : cachedFreeCurrencyType))
                {
                    return false;
                }

                if (!ignorePrompt || !IsPurchaseAPromptedPurchase(confirmPurchaseHelpers[currentTab], !string.IsNullOrWhiteSpace(cachedCurrencyType) ? cachedCurrencyType : cachedFreeCurrencyType))
                {
                    return false;
                }

                return true;
        }
    }

    private bool IsPurchaseAPromptedPurchase(ConfirmPurchaseHelper purchaseHelper, string currencyType)
    {
        return ((IList)purchaseHelper.promptedCurrencies).Contains(currencyType);
    }

    private bool CanCurrencyBePurchasedInShop(ConfirmPurchaseHelper purchaseHelper, string currencyType)
    {
        return ((IList)purchaseHelper.gooseShopCurrencies).Contains(currencyType);
    }

    /// <summary>
    /// Runs only with a gamepad. First focus goes to the confirm button when its group is active,
    /// otherwise to the free-currency button, otherwise to cancel. Selectables are then refreshed,
    /// focus moves to the first found point, and the controller UI at the cancel button's gateway
    /// is disabled.
    /// </summary>
    private void SetupGamepadNavigation()
    {
        if (GlobalVariables.isGamepad)
        {
            UI.UIPlayerControllerUINavigation uINav = panel.GetComponentInChildren<UI.UIPlayerControllerUINavigation>(true);
            if (confirmTexts[0].transform.parent.parent.parent.gameObject.activeInHierarchy)
                uINav.SetMinControllerObject(new GameObject[] { confirmButtons[0].gameObject });
            else if (confirmTexts[1].transform.parent.parent.parent.gameObject.activeInHierarchy)
                uINav.SetMinControllerObject(new GameObject[] { confirmButtons[1].gameObject });
            else
                uINav.SetMinControllerObject(new GameObject[] { confirmButtons[2].gameObject });
            if (uINav)
            {
                uINav.ForceUpdateSelectable(); //Must do in order to locate controller children for this canvas

                bool foundFocus = uINav.SearchChildrenFocusPointAndTransferFocus();

                if (foundFocus)
                {
                    uINav.SetAndInvokeCurrentFocusPointIndex(0);
                }
            }

            UIPlayerControllerUIHandler controllerUI = BetterUIElements.GamepadNavigationKnowledge.GetGamepadNavigationGatewayInHierarchy(confirmButtons[2].transform).GetComponent<UIPlayerControllerUIHandler>();
            if (controllerUI)
            {
                controllerUI.ForceDisableControllerUI();
            }
        }
    }
}
