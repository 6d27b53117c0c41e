/*
 * Runs a flight pass panel: it builds toggle tabs for the global current flight and each ongoing
 * pass whose status is Active, shows the chosen pass's summary with paged reward handlers, pages
 * through archived passes, and sends purchases through the IAP manager to the server's auto-claim
 * result. C_RefreshAllFlights is the central reload: it fetches global flight data, tears the tabs
 * down with UnInitialize, rebuilds them through Initialize and InitializeFlights, then replays the
 * current summary. Shared fields tie Update, Cancel handling and the purchase callbacks together.
 * canClose is cleared while a refresh or purchase runs and set again when it ends, and currentPass
 * and page remember what the summary shows. Gamepad focus alternates between the tab toggles and
 * the main grid through onGrid, lastIndex and releasedAfterSelecting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Objects;
using Photon.Pun;
using Shop;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Slider = UnityEngine.UI.Slider;
using TMPro;
using Random = UnityEngine.Random;

public partial class BattlePassPanelHandler : MonoBehaviour, IStorePurchase
{
    /// <summary>
    /// Sprites and colors exposed through the read-only getters below; RewardStep tints its step
    /// image with the two disabled colors.
    /// </summary>
    [Separator("Data", true)] 
    [SerializeField] private Sprite[] rewardSprites;
    [SerializeField] private Sprite flightEnabledSprite;
    [SerializeField] private Sprite flightDisabledSprite;
    
    /// <summary>
    /// Free steps and the default slider fill use passDisabledColor, while premium steps in
    /// RewardStep.SetStep use passRewardDisabledColor.
    /// </summary>
    [SerializeField] private Color passDisabledColor;
    [SerializeField] private Color passRewardDisabledColor;

    public Sprite[] RewardSprites => this.rewardSprites;
    
    public Color PassDisabledColor => this.passDisabledColor;
    public Color PassRewardDisabledColor => this.passRewardDisabledColor;
    
    [Separator("Managers", true)]
    [SerializeField] private IAPManager iapManager;

    public IAPManager IAPManager => this.iapManager;

    [Separator("Prefabs", true)] 
    [SerializeField] private BattlePassTabHandler flightPassTabPrefab;

    [Separator("Tabs", true)] 
    [SerializeField] private Transform tabContainer;
    [SerializeField] private ToggleGroup tabToggleGroup;

    /// <summary>
    /// Serialized pass used as a container by SetRewards: for a non-yearly archived pass, the
    /// archived flight is written into its indexer at 0 and this object is laid out in place of the
    /// archived one.
    /// </summary>
    [SerializeField] private FlightPass archivePass;

    /// <summary>
    /// Update keeps this button non-interactable until refreshTime passes MAX_TIME_TO_NEXT_REFRESH
    /// seconds, or while a refresh is running.
    /// </summary>
    [SerializeField] private Button refreshButton;

    [Separator("Currency", true)] 
    [SerializeField] private CurrencyCustomizationHandler[] currencyHandlers;

    [Separator("Collected Mid-Pass", true)] 
    [SerializeField] private ShopConfirmationHandler confirmationHandler;

    /// <summary>
    /// The player's current auto-claim record. It is read in OnEnable and UpdateCurrencyInfo,
    /// replaced by the purchase result in CheckToAutoClaimRewards, and supplies the reward list,
    /// the free and premium steps and the pay level.
    /// </summary>
    private FlightPassCurrentAutoClaims currentAutoClaims;

    [Separator("Summary", true)]
    [Header("Title Layout")]
    [SerializeField] private GameObject summaryObj;
    
    [SerializeField] private RectTransform passTitleRect;
    [SerializeField] private TMP_Text passName;

    [SerializeField] private Image passImageBanner;
    
    [SerializeField] private GameObject ownedTimerObj;
    [SerializeField] private Image ownedTimerImage;
    
    [SerializeField] private GameObject passTimerObj;
    [SerializeField] private Image passTimerImage;
    [SerializeField] private TMP_Text passEndTime;

    [SerializeField] private Button backToArchivesButton;

    [SerializeField] private Slider passStepSlider;
    [SerializeField] private TMP_Text passStepSliderText;
    [SerializeField] private Image passStepSliderIcon;
    [SerializeField] private Image passStepSliderFill;

    [Serializable] public partial struct RewardStep
    {
        /// <summary>
        /// Step badge: the text shows the zero-based step plus one and the image takes a master
        /// color. master is null until SetMaster runs in Start, so SetStep needs that call first.
        /// </summary>
        [SerializeField] private TMP_Text stepText;
        [SerializeField] private Image stepImage;

        private BattlePassPanelHandler master;

        public void SetMaster(BattlePassPanelHandler handler) =>
            this.master = handler;

        /// <summary>
        /// Example: step 4 shows "5". isPremium picks PassRewardDisabledColor, otherwise
        /// PassDisabledColor.
        /// </summary>
        public void SetStep(int step, bool isPremium = false)
        {
            this.stepText.text = $"{step + 1}";
            this.SetImageColor(isPremium ? this.master.PassRewardDisabledColor : this.master.PassDisabledColor);
        }

        public void SetImageColor(Color color)
        {
            this.stepImage.color = color;
        }
    }

    /// <summary>
    /// A struct field. Start calls SetMaster on the field itself, so the assigned master stays in
    /// this stored value; a copied RewardStep would not carry it.
    /// </summary>
    [SerializeField] private RewardStep passCurrentStep;

    [SerializeField] private TMP_Text passStatus;

    /// <summary>
    /// Only checked for null in SetPurchaseButton, where an assigned value turns on the "already
    /// the auto-claims pass" test.
    /// </summary>
    [SerializeField] private ModularUIButtonHandler setActiveButtonModular;
    [SerializeField] private Button setActiveButton;

    [Header("Purchase Layout")]
    [SerializeField] private GameObject purchaseContainer;
    [SerializeField] private Image purchaseContainerImage;
    
    [SerializeField] private TMP_Text purchasePassName;
    
    [SerializeField] private GameObject purchaseCheckmarkObj;

    [SerializeField] private ModularUIButtonHandler purchaseButtonModular;
    [SerializeField] private Button purchaseButton;
    
    [SerializeField] private GameObject alreadyPurchasedContainer;
    
    [Header("Reward Layout")]
    [SerializeField] private Button leftArrowButton;
    [SerializeField] private MainUIButtonHandler leftArrowButtonModular;
    [SerializeField] private Button rightArrowButton;
    [SerializeField] private MainUIButtonHandler rightArrowButtonModular;

    [SerializeField] private BattlePassRewardHandler[] passRewards;

    [SerializeField] private Slider passRewardFillSlider;
    [SerializeField] private Image passRewardFillSliderFill;

    [Header("Selected Reward")]
    [SerializeField] private BattlePassRewardHandler selectedReward;

    [Header("Swipe Detection")]
    [SerializeField] private RectTransform swipeDetection;
    /// <summary>
    /// Swipe state is cleared by LateUpdate on Submit, Cancel or any touch, and by
    /// ResetSwipeCooldown. While isSwiping is set, Update skips the automatic archive selection.
    /// </summary>
    private bool isSwiping, hasSwiped;
    private Vector3 lastInputPos;

    private bool inSwipeCooldown;
    private float swipeCooldown;
    private const float MAX_SWIPE_COOLDOWN = 0.1f;
    private const float SWIPE_THRESHOLD = 25f;

    [Separator("Archive", true)]
    [SerializeField] private GameObject archiveObj;
    [SerializeField] private GameObject noArchivesContainer;
    [SerializeField] private GameObject archivesContainer;
    [SerializeField] private GameObject pagingContainer;
    [SerializeField] private Button upArrowButton;
    [SerializeField] private Button downArrowButton;
    [SerializeField] private TMP_Text archivePagingText;

    [SerializeField] private BattlePassArchiveHandler[] archiveHandlers;
    
    /// <summary>
    /// MAX_ARCHIVES_PER_ROW caps how many archive handlers SetArchives fills per page.
    /// </summary>
    public const int MAX_REWARDS_PER_ROW = 5;
    public const int MAX_ARCHIVES_PER_ROW = 5;

    [Separator("Info Panel", true)]
    [SerializeField] private GameObject infoPanel;
    [SerializeField] private GameObject[] infoPages;

    [SerializeField] private Button infoLeftArrowButton;
    [SerializeField] private MainUIButtonHandler infoLeftArrowButtonModular;
    [SerializeField] private Button infoRightArrowButton;
    [SerializeField] private MainUIButtonHandler infoRightArrowButtonModular;

    [SerializeField] private TMP_Text pointsCollectedText;
    [SerializeField] private TMP_Text dailyResetTimeText;
    [SerializeField] private GameObject dailyResetTimeParent;

    /// <summary>
    /// SetDailyResetTime writes both fields. Update refreshes the flights once the local clock
    /// reaches dailyLimitResetTime, then clears runResetTime.
    /// </summary>
    private DateTime dailyLimitResetTime;
    private bool runResetTime;
    
    /// <summary>
    /// Seconds of active-button time that Update counts in refreshTime before refreshButton is
    /// interactable again.
    /// </summary>
    public const int MAX_TIME_TO_NEXT_REFRESH = 30;
    public const int MAX_DAILY_FLIGHT_POINTS = 2000;

    [Separator("Loading", true)]
    [SerializeField] private GameObject loadingObj;

    /// <summary>
    /// TriggerReset is passed as showLoading when the daily reset fires in Update. It is set after
    /// a successful purchase and cleared when the player starts a manual refresh.
    /// </summary>
    public static int ClaimRewardStart, ClaimRewardIdle;
    public static bool TriggerReset;

    /// <summary>
    /// Tabs keyed by FlightPass.Id. InitializeFlights rebuilds the dictionary and UnInitialize
    /// destroys each tab object and clears it.
    /// </summary>
    private Dictionary<string, BattlePassTabHandler> flightPassTabs;

    /// <summary>
    /// Copies of the global config's ongoing and archived dictionaries, made by the Dictionary copy
    /// constructor in InitializeFlights. Later edits to the config dictionaries do not show here
    /// until the next refresh.
    /// </summary>
    private Dictionary<string, FlightPass> onGoingPasses;
    private Dictionary<string, FlightPass> archivedPasses;

    /// <summary>
    /// claimRewardCoroutine keeps ClaimReward to one request at a time. A non-null
    /// fixSummaryCoroutine makes Update and LateUpdate skip their work until the layout pass ends.
    /// </summary>
    private string selectedPass;
    private Coroutine claimRewardCoroutine, fixSummaryCoroutine;

    /// <summary>
    /// canClose is false while C_RefreshAllFlights or a purchase runs. CanClosePanel also allows
    /// closing when the confirmation canvas is disabled or the user panel is open.
    /// </summary>
    private bool canClose;
    private bool isRefreshing;

    /// <summary>
    /// Set when the currency fetch fails off wifi, and cleared when a running refresh is cancelled
    /// or a purchase completes.
    /// </summary>
    private bool closeAfterAction;

    private float refreshTime;

    /// <summary>
    /// Written by SetTimer; ResetTimer clears timerSet.
    /// </summary>
    private DateTime currentEndTime;
    private bool timerSet;

    /// <summary>
    /// Id of the pass whose summary is shown and whether it came from the archived dictionary.
    /// RefreshCurrentSummary replays SelectSummary with both.
    /// </summary>
    private string currentPass;
    private bool currentPassArchived;

    /// <summary>
    /// page and totalPages drive the reward arrows. infoPage indexes infoPages, and
    /// SetInfoPageActive hides that page first when it is above -1.
    /// </summary>
    private int page, totalPages;
    private int infoPage;

    [Separator("Gamepad", true)]
    [SerializeField] private GamepadNavHelper gamepadNavHelper;
    [SerializeField] private GamepadNavigationGridElement backTabToggleElement;

    /// <summary>
    /// onGrid is true when gamepad focus is on the main grid and false on the tab toggles.
    /// lastIndex is the sibling index of the tab last found on, or -1 for none.
    /// </summary>
    private bool onGrid;
    private int lastIndex;

    /// <summary>
    /// rJoystickAction is the "RStickPress" input from the player's gamepad inputs.
    /// releasedAfterSelecting gates the right-stick info shortcut in RStickPressed. movedGrid is
    /// set by EnableGamepadNavigation and cleared by SetupTabToggleNavigation.
    /// </summary>
    private InputAction rJoystickAction;
    private bool releasedAfterSelecting, movedGrid;

    private void Start()
    {
        // RewardStep reads its master's colors, so this must run before any SetStep call,
        // including those from UpdateCurrencyInfo.
        this.passCurrentStep.SetMaster(this);

        totalPages = Mathf.CeilToInt(passRewards.Length / 5);
    }

    private void OnEnable()
    {
        // Tabs are selected and labelled first; the refresh below then rebuilds them from fetched
        // data.
        this.SelectFirstTab();
        
        // showLoading false skips the transition wait and fade, and selectFirstTab false avoids
        // selecting again right after the call above.
        this.StartCoroutine(this.C_RefreshAllFlights(false, false));

        Main.UIManager.ToggleButtonIcon(false);
        
        Main.InventoryManager.UpdateAllCosmeticPlayerPrefs();
        
        // Paired with RemoveUpdateListener in OnDisable, so currency changes only update labels
        // while the panel is enabled.
        Main.CurrencyManager.AddUpdateListener(this.UpdateCurrencyInfo);
        
        // A pair with a null value hides the selected-reward view. ShowSelectedReward returns
        // before that if the summary is not active.
        this.ShowSelectedReward(
            new KeyValuePair<string, FlightPassReward>(string.Empty, null),
            0,
            false
        );

        // Reads the player chain without null checks; OnDisable checks the same chain before its
        // last unsubscribe.
        currentAutoClaims = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims;

        // Gamepad state starts on the toggles with no remembered tab, and releasedAfterSelecting
        // is true so the first right-stick press can open the info panel.
        lastIndex = -1;
        onGrid = false;
        releasedAfterSelecting = true;
        movedGrid = false;

        rJoystickAction = CommunicationClient.instance.Player.PlayerObject.GamepadInputs.GetInput("RStickPress");
        
        // Subscribed on every enable; OnDisable always unsubscribes it again.
        rJoystickAction.started += RStickPressed;
    }

    private void OnDisable()
    {
        // ClearCoroutine only stops the coroutine, so the handle is nulled here; otherwise
        // ClaimReward would refuse every later claim.
        this.ClearCoroutine(this.claimRewardCoroutine);
        this.claimRewardCoroutine = null;
        
        // Restores the button icon hidden in OnEnable.
        Main.UIManager.ToggleButtonIcon(true);
        
        Main.CurrencyManager.RemoveUpdateListener(this.UpdateCurrencyInfo);

        if (rJoystickAction != null)
            rJoystickAction.started -= RStickPressed;

        // Coroutine, icon, currency listener and input cleanup above always run, even on the early
        // return.
        if (CommunicationClient.instance == null ||
            CommunicationClient.instance.Player == null ||
            CommunicationClient.instance.Player.PlayerObject == null ||
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight == null ||
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims == null)
            return;

        rJoystickAction.started -= RStickPressed;
    }
    private void Update()
    {
        // The whole frame is skipped while C_FixSummaryLayout runs, so Cancel input and the
        // refresh cooldown pause for those frames.
        if (this.fixSummaryCoroutine != null)
            return;
        
        this.CheckToCloseCustomizePanel();

        // Fires once per armed reset time: runResetTime goes back to false until SetDailyResetTime
        // arms it again. The refresh is handed to Main.CoroutineHandler instead of this component.
        if (this.runResetTime && DateTime.Now >= this.dailyLimitResetTime)
        {
            Main.CoroutineHandler.WaitForMethod(this.C_RefreshAllFlights(TriggerReset, false));
            this.runResetTime = false;
        }

        // Example: with MAX_TIME_TO_NEXT_REFRESH at 30, a just-reset refreshTime re-enables the
        // button after a little over 30 seconds, counted only in frames where the button is active
        // in the hierarchy.
        if (refreshButton.gameObject.activeInHierarchy)
        {
            if (refreshTime > MAX_TIME_TO_NEXT_REFRESH || isRefreshing)
                refreshButton.interactable = true;
            else
            {
                refreshButton.interactable = false;
                refreshTime += Time.deltaTime;
            }
        }

        // Check if an archive has to be automatically selected
        if (!this.isSwiping && this.archiveObj != null && this.archiveObj.activeInHierarchy &&
            this.archiveHandlers != null && this.archiveHandlers.Length > 0)
        {
            // Index of the current selected tab
            var current = this.tabToggleGroup.GetFirstActiveToggle()?.gameObject.GetComponent<BattlePassTabHandler>();
            
            // An archive handler matching the active tab's pass, or currentPass by Id, Config.Id
            // or PlatformId, is deselected. Any other handler found selected becomes currentPass.
            // Example: with currentPass "A" and B's handler selected, currentPass becomes B's Id,
            // and the next frame B's handler matches and is deselected.
            for (var i = 0; i < this.archiveHandlers.Length; i++)
            {
                if (this.archiveHandlers[i] == null)
                    continue;

                if ((current != null && current.FlightPass.Id == this.archiveHandlers[i].FlightPass.Id) ||
                    (this.currentPass == this.archiveHandlers[i].FlightPass.Id || this.currentPass == this.archiveHandlers[i].FlightPass.Config.Id || this.currentPass == this.archiveHandlers[i].FlightPass.Config.PlatformId))
                {
                    this.archiveHandlers[i].Selected(false);
                    continue;
                }

                if (this.archiveHandlers[i].IsSelected())
                    this.currentPass = this.archiveHandlers[i].FlightPass.Id;
            }   
        }
    }

    private void LateUpdate()
    {
        if (this.fixSummaryCoroutine != null)
            return;
        
        // Any Submit, Cancel or touch clears the same swipe fields that ResetSwipeCooldown clears.
        if (Input.GetButtonDown("Submit") || Input.GetButtonDown("Cancel") || Input.touches.Length > 0)
        {
            this.isSwiping = false;
            this.hasSwiped = false;
            this.lastInputPos = default;

            this.inSwipeCooldown = false;
            this.swipeCooldown = 0.0f;
        }
    }

    private void Initialize(FlightPassConfig config)
    {
        // Resets the reward page and recounts the pages from the number of reward handlers.
        page = 0;
        totalPages = Mathf.CeilToInt(passRewards.Length / 5);
        
        // The archive view is shown only when a config was found; with null it is hidden.
        this.archiveObj.SetActive(config != null);

        // Arrows here follow the reward page counters; SetArchives later sets them from
        // archivePage when the archive view is filled.
        this.SetArchiveArrowActive(true, page > 0);
        this.SetArchiveArrowActive(false, (page + 1) < totalPages);
    }
    
    private void UnInitialize()
    {
        // Nothing to tear down before the first InitializeFlights.
        if (this.flightPassTabs == null)
            return;

        foreach (var key in this.flightPassTabs.Keys)
        {
            if (this.flightPassTabs[key] == null)
                continue;

            // Removes each tab object; the dictionaries are then emptied so InitializeFlights
            // starts from nothing.
            Destroy(this.flightPassTabs[key].gameObject);
        }
        
        this.flightPassTabs.Clear();
        
        this.onGoingPasses?.Clear();
        this.archivedPasses?.Clear();
    }

    private void InitializeFlights(FlightPassConfig config)
    {
        // A fresh dictionary on each call, so tabs from an earlier build are only reachable if
        // UnInitialize already destroyed them.
        this.flightPassTabs = new Dictionary<string, BattlePassTabHandler>();

        // The global current flight gets the first tab when Active, so it comes before the ongoing
        // passes in the container.
        if (config.FlightPassConfigGlobal.CurrentFlight is { Status: FlightPassStatus.Active })
            this.TryCreateBattlePassTab(config.FlightPassConfigGlobal.CurrentFlight);
        
        this.onGoingPasses = new Dictionary<string, FlightPass>(config.FlightPassConfigGlobal.OnGoingFlights);
        this.archivedPasses = new Dictionary<string, FlightPass>(config.FlightPassConfigGlobal.ArchivedFlights);
        
        // Ongoing passes are added in dictionary enumeration order, and only those with status
        // Active get a tab.
        foreach (var pass in this.onGoingPasses.Select(keyValuePair => keyValuePair.Value).Where(flightPass => flightPass is { Status: FlightPassStatus.Active }))
            this.TryCreateBattlePassTab(pass);

        // Selection and label keys are computed once all tabs exist.
        this.CheckTabsForSelectedAndNotification();
    }

    /// <summary>
    /// Creates a tab under tabContainer in the shared toggle group. Returns false only for a null
    /// pass.
    /// </summary>
    private bool TryCreateBattlePassTab(FlightPass flightPass)
    {
        // Return if data unassigned
        if (flightPass == null)
            return false;

        var pass = Instantiate(this.flightPassTabPrefab, this.tabContainer);
        pass.SetToggleGroup(this.tabToggleGroup);

        pass.SetMaster(this);
        pass.SetData(flightPass);

        // TryAdd keeps the first tab stored for an Id; a second pass with the same Id is not
        // stored in the dictionary.
        this.flightPassTabs.TryAdd(flightPass.Id, pass);
        return true;
    }

    public void ClosePanel()
    {
        // Clearing the handle also lets Update and LateUpdate run again.
        this.ClearCoroutine(this.fixSummaryCoroutine);
        this.fixSummaryCoroutine = null;

        this.isRefreshing = false;
        
        // Hides the selected reward and info panel before the HUD takes over, so they are closed
        // when the panel next opens.
        this.CloseSelectedReward(false);
        this.CloseInfoPanel();
        
        this.CloseOpenedPanels();

        // The HUD steps run in this order: close this panel, open the menu, show it without
        // animation, then select the profile tab.
        HUDManager.Instance.ClosePanel();
        HUDManager.Instance.OpenMenu(true);
        HUDManager.Instance.OpenMenuWithoutAnimation();
        
        HUDManager.Instance.SelectProfileTab();
    }

    /// <summary>
    /// Cancel handling, one step per press. First any open sub panel closes, then a running refresh
    /// is cancelled, then the view steps back from the summary or archive to the tabs, and
    /// otherwise the whole panel closes.
    /// </summary>
    private void CheckToCloseCustomizePanel()
    {
        // Nothing happens while a refresh or purchase has closing locked, or with no confirmation
        // handler assigned.
        if (!this.CanClosePanel() || this.confirmationHandler == null)
            return;

        if (Main.Inputs.GetButtonDown(InputButton.CancelButton))
        {
            if (this.CloseOpenedPanels())
                return;
            
            // Cancelling a refresh only stops the layout coroutine and clears the flags; the
            // flight reload coroutine itself keeps running.
            if (this.isRefreshing)
            {
                this.ClearCoroutine(this.fixSummaryCoroutine);
                this.fixSummaryCoroutine = null;

                this.isRefreshing = false;
                
                this.closeAfterAction = false;
                return;
            }
            
            // While the purchase layout is visible, Cancel skips the step-back and closes the
            // whole panel.
            if (!this.purchaseContainer.activeInHierarchy)
            {
                if (this.summaryObj != null && this.summaryObj.activeInHierarchy)
                {
                    this.summaryObj.SetActive(false);
                    this.SelectFirstTab();

                    this.CheckTabsForSelectedAndNotification();
                    return;
                }
                
                if (this.archiveObj != null && this.archiveObj.activeInHierarchy)
                {
                    this.archiveObj.SetActive(false);
                    this.SelectFirstTab();

                    this.CheckTabsForSelectedAndNotification();
                    return;   
                }
            }

            this.ClosePanel();
        }
    }

    /// <summary>
    /// Returns true when it closed something, so the caller stops; the checks run in order,
    /// selected reward, then info panel, then the HUD user panel.
    /// </summary>
    private bool CloseOpenedPanels()
    {
        // Check if the selected reward panel is open
        if (this.selectedReward != null && this.selectedReward.gameObject.activeInHierarchy)
        {
            this.CloseSelectedReward(true);
            return true;
        }

        // Check if the info panel is open
        if (this.infoPanel != null && this.infoPanel.activeInHierarchy)
        {
            // Close it
            this.CloseInfoPanel();
            return true;
        }

        // Check if the userPanel is open
        if (HUDManager.Instance == null || HUDManager.Instance.UserPanel == null || !HUDManager.Instance.UserPanel.gameObject.activeInHierarchy)
            return false;
        
        // Close it
        HUDManager.Instance.UserPanel.ClosePanel();
        
        // Set true to not have the battle pass canvas turn off
        return true;
    }

    /// <summary>
    /// Also true when only the info panel is active, even with this object inactive.
    /// </summary>
    public bool IsPanelOpen() => 
        gameObject.activeInHierarchy || (this.infoPanel != null && this.infoPanel.activeInHierarchy);

    /// <summary>
    /// Closing is allowed when canClose is set, when the confirmation canvas exists but is
    /// disabled, or when the HUD user panel is open; UserPanel is not null-checked here.
    /// </summary>
    private bool CanClosePanel()
    {
        return (this.canClose || (this.confirmationHandler != null && this.confirmationHandler.Canvas is
            { enabled: false }) || HUDManager.Instance.UserPanel.IsPanelOpen());
    }
    
    public bool IsFetchingOrPurchasing() => this.canClose && !this.CanClosePanel();

    private void UpdateCurrencyInfo()
    {
        // Registered as a currency listener in OnEnable, so the auto-claim record is re-read on
        // every currency update.
        this.currentAutoClaims = Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims;

        // SetStep adds one for display, so PremiumStep 3 is passed as 2 and shows "3". A zero or
        // missing premium step leaves the badge as it was.
        if (this.currentAutoClaims is { PremiumStep: > 0 })
            this.passCurrentStep.SetStep((int)this.currentAutoClaims.PremiumStep - 1);

        // With no currency handlers there are no labels to fill, so the rest is skipped.
        if (this.currencyHandlers.Length <= 0)
            return;

        // cash starts at 0, so mode 3 without physical currency shows 0 cash; coins is assigned on
        // every branch.
        int coins, cash = 0;
        var username = string.Empty;

        // Mode 1 reads the currency manager and the player's alias. Other modes use the UI coin
        // counters when physical currency is on, otherwise the currency manager, with cash left at
        // 0 in mode 3.
        switch (Main.CommunicationMode)
        {
            case 1: // Steam
                coins = Main.CurrencyManager.GetPlayerCoins();
                cash = Main.CurrencyManager.GetPlayerCash();
                username = Main.Player.PlayerObject.Alias;
                break;
            default: // Mobile or PlayFab
                // Check to use physical currency
                if (Main.IsUsingPhysicalCurrency())
                {
                    cash = (int)Main.UIManager.FireCoinUI.Amount;
                    coins = (int)Main.UIManager.IceCoinUI.Amount;
                }
                else
                {
                    // Set values
                    coins = Main.CurrencyManager.GetPlayerCoins();
                    
                    // Set item amounts
                    if (Main.CommunicationMode != 3)
                        cash = Main.CurrencyManager.GetPlayerCash();
                }

                // Set the player ID
                if (CommunicationClient.instance != null &&
                    CommunicationClient.instance.Player != null &&
                    !string.IsNullOrEmpty(CommunicationClient.instance.Player.PlayFabID))
                {
                    username = CommunicationClient.instance.Player.PlayFabID;
                }
                else if (CommunicationClient.Vera != null &&
                         CommunicationClient.Vera.currPlayer != null &&
                         !string.IsNullOrEmpty(CommunicationClient.Vera.currPlayer.Id))
                {
                    username = CommunicationClient.Vera.currPlayer.Id;
                }

                break;
        }

        // Every currency handler gets the same labels: slot 1 cash, slot 2 coins, slot 3 username.
        foreach (var handler in currencyHandlers)
        {
            handler.SetButtonLabel(1, ((int)(cash)).ToString());
            handler.SetButtonLabel(2, ((int)(coins)).ToString());
            handler.SetButtonLabel(3, username);
        }
    }

    public void OpenShop()
    {
        // With no UIManager nothing happens; otherwise the swipe state is reset and the shop opens
        // only after the 0.75-second fade.
        if (Main.UIManager != null)
            Main.UIManager.FadeOut(
                0.75f,
                () =>
                {
                    this.ResetSwipeCooldown();
                    HUDManager.Instance.OpenShopPanelOnly();

                    Main.CommonManager.ChangeCamera(CommonManager.CameraView.SHOP);
                }
            );
    }

    private void ResetSwipeCooldown()
    {
        this.isSwiping = false;
        this.hasSwiped = false;
        this.lastInputPos = default;
        
        this.inSwipeCooldown = false;
        this.swipeCooldown = 0.0f;
    }
    
    // ReSharper disable once SuggestBaseTypeForParameter
    private void FetchOrInitializeIAPs(List<IAPCatalog> catalogs)
    {
        // Make sure the Provider is initialized and verify if it's on wifi
        if (Application.isEditor || PhotonNetwork.OfflineMode || Main.CheckIfOnWifi())
        {
            // In the editor the receipts are always fetched. Elsewhere they are fetched only when
            // the provider is initialized and either the store inventory is empty or the update
            // version is VERSION_2; otherwise new IAPs are fetched. Both callbacks end in
            // RefreshPurchases.
            if (Application.isEditor || Main.CurrencyProvider.IsInitialized() && (HUDManager.Instance.GetStoreInventoryItems().Count == 0 || UpdateCheckHandler.GetUpdateVersion() == UpdateVersion.VERSION_2))
            {
                // Fetch the receipts
                this.iapManager.FetchReceipts(
                    HUDManager.Instance.GetStoreInventoryItems(),
                    catalogs,
                    this.OnFetchedAdditionalIAPs
                );
            }
            else
            {
                // Fetch the new IAPs
                this.iapManager.FetchIAPs(
                    HUDManager.Instance.GetStoreInventoryItems(),
                    catalogs,
                    this.OnInitialized
                );
            }
        }
        else
        {
            // Disable panel
            this.canClose = true;

            // Set closeAfterAction to true
            this.closeAfterAction = true;

            // Show error
            HUDManager.Instance.ErrorPanel.Open(
                "Oops! A problem occurred trying to fetch the game's currency. Please check your connection to make sure it is on wifi and enabled before fetching again. If this issue persists, try restarting your device.",
                "OK",
                this.ClosePanel,
                string.Empty,
                () => { },
                true
            );
        }
    }
    
    /// <summary>
    /// The initialized flag is not read; any completion clears isRefreshing through
    /// RefreshPurchases.
    /// </summary>
    public void OnInitialized(bool initialized)
    {
        this.RefreshPurchases();
    }

    /// <summary>
    /// As with OnInitialized, success or failure only clears isRefreshing.
    /// </summary>
    public void OnFetchedAdditionalIAPs(bool success)
    {
        this.RefreshPurchases();
    }

    private void RefreshPurchases()
    {
        this.isRefreshing = false;
    }

    private void MakePurchase(FlightPass pass, string storeId)
    {
        // A null pass or no wifi stops here with closing unlocked. A null pass fails the Active
        // pattern and returns without an error. An Active pass already in onGoingPasses also
        // returns silently; any other pass shows the error.
        if (pass == null || !Main.CheckIfOnWifi())
        {
            canClose = true;

            if (!(pass is { Status: FlightPassStatus.Active }) || this.onGoingPasses.ContainsKey(pass.Id))
                return;

            HUDManager.Instance.ErrorPanel.Open(
                "An error has occurred while purchasing. This pass seems to be out of date for your build. Don't worry, we are working on it! Please try again in a few minutes. Sorry for the inconvenience.",
                "OK",
                () =>
                {
                    // The error's OK button re-fetches using only the flight catalog container.
                    FetchOrInitializeIAPs(
                        new List<IAPCatalog>
                        {
                            CatalogManager.GetFlightCatalogContainer()
                        }
                    );
                }
            );

            return;
        }

        // Try to get the IAP
        this.iapManager.TryGetIAP(
            storeId,
            purchase =>
            {
                // Disable the panel
                this.canClose = false;

                // Set the purchase process
                this.iapManager.SetPurchaseProcess(true);

                // Do the purchasing
                HUDManager.Instance.GetHasPurchased().SetPurchasing();

                Main.CurrencyProvider.BuyProduct(purchase, this.OnPurchaseSuccess, this.OnPurchaseFailed);
            }
        );
    }

    public void OnPurchaseSuccess(IAPManager.IAPPurchase purchase, IAPPurchaseBody body)
    {
        HUDManager.Instance.UpdatePlayerPurchases();
        
        this.canClose = true;

        // Outside the archive view the purchased pass is the HUD's player pass; in it, the pass of
        // the first selected archive handler, or null if none is selected.
        var pass = archiveObj == null || !this.archiveObj.activeInHierarchy ?
            HUDManager.Instance.GetPlayerBattlePass() :
            archiveHandlers.FirstOrDefault(handler => handler.IsSelected())?.FlightPass;

        if (pass == null)
            return;

        // Buying the pass the auto-claims belong to marks it as paid (PayLevel 1) locally before
        // the server result arrives.
        if (CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.Id ==
            pass.Id)
        {
            this.currentAutoClaims.PayLevel = 1;
        }
        
        // The product id keeps the pass's StoreId when it equals the current flight's StoreId and
        // otherwise appends "_flight". Example: current "x", bought "y" gives "y_flight".
        var argument = 
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight.StoreId ==
            pass.StoreId ?
            pass.StoreId :
            pass.StoreId + "_flight";
            
        // In mode 3 the body is closed without "completedTrigger", except for the two store ids
        // named here. Other modes always send "completedTrigger": true.
        var natalnaLuna = Main.CommunicationMode == 3;
        var isAurora = natalnaLuna && pass.StoreId == "aurora_flight";
        var isMoon = natalnaLuna && pass.StoreId == "hulk_flight";

        // The request body is built by string concatenation: conversion id, then sentData with the
        // store id, transaction id and the product id chosen above.
        var args = "{ \"conversionID\": \"" + body.ConversionId + "\", \"sentData\": { \"storeId\": \"" + body.StoreId + "\", \"transactionID\": \"" + body.TransactionID + "\", \"productId\": \"" + argument + "\" }";
        args += (natalnaLuna && !isAurora && !isMoon) ? " }" : ", \"completedTrigger\": true }";

        HUDManager.Instance.OpenLoading(true);

        loadingObj.SetActive(true);
        
        // The server result goes to CheckToAutoClaimRewards, which adopts the new claims, closes
        // the panel and hides loadingObj again.
        this.StartCoroutine(this.CheckToAutoClaimRewards(Main.Player.GetFlightReceiveAutoClaimRewards(pass.Id, args)));
        
        SFXManager.Instance.PlayFromUIPanel("Purchase", 0.75f, SFXManager.PlayType.SINGLE);
    }

    public void OnPurchaseFailed(IAPManager.IAPPurchase? purchase, string reason)
    {
        // Closing unlocks on every failure, whatever the reason.
        loadingObj.SetActive(false);
        
        HUDManager.Instance.UpdatePlayerPurchases();

        if (HUDManager.Instance.GetHasPurchased() != null)
            HUDManager.Instance.GetHasPurchased().UpdateVisibility();

        // Set panel to active
        this.canClose = true;

        // A non-null reason is a real failure: telemetry records the reason and an error panel
        // opens.
        if (reason != null)
        {
            // Add impression
            if (purchase != null)
                ServerTelemetry.TriggerPurchaseFlightPassTelemetry(CDNProxy.COMMUNICATION_TYPE, ServerTelemetry.PURCHASE_IMPRESSION_KEY, purchase.Value.productId, HUDManager.Instance.GetPlayerBattlePass() is not { } battlePass ? string.Empty : battlePass.StoreId, reason);

            HUDManager.Instance.ErrorPanel.Open(
                "Oops! A problem has occurred trying to process your purchase. Please check your connection to make sure it is on wifi and enabled before purchasing again. This may also be a problem on our end. Don't worry, you have not been charged and we will refund your coins if needed. If this issue persists, attempt to carry out the purchase process again later. The Game's staff will not be liable for any lost Coins in the event of a complaint.",
                "OK",
                () => { }
            );
        }
        else
        {
            // Add impression
            if (purchase != null)
                ServerTelemetry.TriggerPurchaseFlightPassTelemetry(CDNProxy.COMMUNICATION_TYPE, ServerTelemetry.PURCHASE_IMPRESSION_KEY, purchase.Value.productId, HUDManager.Instance.GetPlayerBattlePass() is not { } battlePass ? string.Empty : battlePass.StoreId, "Success");

            this.closeAfterAction = false;
            this.ClosePanel();
            
            Main.BattlePassPanelHandler.SelectSummary(false, HUDManager.Instance.GetPlayerBattlePass().Id, false);
            BattlePassPanelHandler.TriggerReset = true;

            this.StartCoroutine(this.C_RefreshAllFlights(true));
        }
    }

    private void SelectFirstTab()
    {
        // Tab selection and labels are recomputed first; the tab sound plays only while
        // IsPanelOpen holds.
        this.CheckTabsForSelectedAndNotification();

        if (this.IsPanelOpen())
            SFXManager.Instance.PlayFromUIPanel("Battle_Pass_Tab 1", 0.5f);
    }
    
    /// <summary>
    /// Hides child 0 of every tab, the object that CheckTabsForSelectedAndNotification reads the
    /// Toggle from.
    /// </summary>
    public void SwitchOffAllTabs()
    {
        if (this.tabToggleGroup == null)
            return;

        var toggles = this.tabToggleGroup.GetComponentsInChildren<BattlePassTabHandler>();

        for (var i = 0; i < toggles.Length; i++)
        {
            var handler = toggles[i].transform.GetChild(0);

            // ReSharper disable once InvertIf
            if (handler != null && handler.gameObject.activeInHierarchy)
                handler.gameObject.SetActive(false);
        }
    }

    private void CheckTabsForSelectedAndNotification()
    {
        // Walks the tabs in hierarchy order. A tab triggers when it is the player's Active pass
        // and either its completed miles reach the config's MaxMiles or a primary reward IsNew.
        // Trace with tabs A, B, C and A triggering: all toggle children hide, B is selected and
        // labelled COMPLETED with OPTION_4, and C's toggle child is shown again (C deselected if
        // on) before the loop ends.
        var toggles = this.tabToggleGroup.GetComponentsInChildren<BattlePassTabHandler>();

        var showNext = false;

        var subtitle = FlightPassLabelHandler.TabSubtitle.CURRENT;
        var label = FlightPassLabelHandler.Label.OPTION_1;

        for (var i = 0; i < toggles.Length; i++)
        {
            if (toggles[i] == null || toggles[i].FlightPass == null)
                continue;

            // Before a tab triggers, each tab is labelled with the CURRENT subtitle and OPTION_1.
            if (!showNext)
            {
                // Check if current tab has a new reward or passes one tab
                var currentTab = HUDManager.Instance.GetPlayerBattlePass().Id == toggles[i].FlightPass.Id &&
                                 toggles[i].FlightPass.Status == FlightPassStatus.Active;
                
                var nextTab = currentTab && HUDManager.Instance.GetPlayerBattlePass().CompletedMiles >=
                                        HUDManager.Instance.GetPlayerBattlePass().Config.MaxMiles;
                
                var hasNew = currentTab &&
                             Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims != null &&
                             Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.PrimaryRewards.Any(r => r.IsNew);
                
                if (nextTab || hasNew)
                {
                    this.SwitchOffAllTabs();

                    showNext = true;
                    subtitle = FlightPassLabelHandler.TabSubtitle.COMPLETED;
                    label = FlightPassLabelHandler.Label.OPTION_4;

                    // A trigger on the last tab selects nothing and leaves its label unchanged.
                    if (i >= toggles.Length - 1)
                        break;
                    
                    i++;
                    toggles[i].SetSelected(true);
                }
            }
            else
            {
                // After a trigger only one more tab is visited; its toggle child is shown again
                // and the loop ends.
                var handler = toggles[i].transform.GetChild(0);

                // ReSharper disable once InvertIf
                if (handler != null && (!toggles[i].IsOn || !handler.gameObject.activeInHierarchy))
                {
                    if (toggles[i].IsOn)
                        toggles[i].SetSelected(false);
                    
                    handler.gameObject.SetActive(true);
                }

                break;
            }

            // The localization key is the pass's name key for the subtitle, then "_", then the
            // label, set on the ModularUIButtonHandler of the toggle child.
            var toggle = toggles[i].transform.GetChild(0)?.GetComponent<Toggle>();

            if (toggle == null)
                continue;

            toggle.gameObject.GetComponent<ModularUIButtonHandler>().LocalizeKey =
                FlightPassLabelHandler.GetNameLocalization(toggles[i].FlightPass, subtitle) + "_" + label;
        }
    }

    /// <summary>
    /// keepCurrentPage defaults to true, so a refresh keeps the reward arrows as they were.
    /// </summary>
    private void RefreshCurrentSummary(bool keepCurrentPage = true)
    {
        this.SelectSummary(false, this.currentPass, this.currentPassArchived, false, keepCurrentPage);
    }

    public void SelectSummary(bool value, string flightPassId, bool wasArchived, bool forced = false, bool keepCurrentPage = false)
    {
        // Needs a pass id and the player's flight data; otherwise nothing changes.
        if (string.IsNullOrEmpty(flightPassId) ||
            Main.Player == null ||
            Main.Player.PlayerObject == null ||
            Main.Player.PlayerObject.PlayerFlight == null)
            return;
        
        // Looks in the archived dictionary or the live flights. The id may be a dictionary key or
        // a StoreId, and an id matching neither returns.
        var allFlights = wasArchived ? Main.Player.PlayerObject.PlayerFlight.ArchivedFlightPass : Main.Player.PlayerObject.PlayerFlight.Flights;
        if (flightPassId == null || (!allFlights.ContainsKey(flightPassId) && !allFlights.Values.Any(flight => flight.StoreId == flightPassId)))
            return;

        if (allFlights.TryGetValue(flightPassId, out var pass) || (pass = allFlights.Values.FirstOrDefault(flight => flight.StoreId == flightPassId)) != null)
        {
            // Check if the user has not selected the right pass to start a new season
            if ((!wasArchived && pass is not { Config.IsBlockedByArchive: false }) || 
                (!wasArchived && pass.Status == FlightPassStatus.Archived && pass.Definition.IsYearly))
            {
                // Check if the pass is the first session or if the player has no archives at all
                if (pass is
                        { Config.Definition.IsYearly: false } or
                        { PlayerCurrentArchivedVersions.Count: <= 0 } or
                        { PlayerCurrentArchivedVersions.Count: >= 1 } and var _ and not null &&
                    // Or... the user has selected the correct season to archive
                    string.Format(Main.GetText(TextId.MissionDescription_0), Main.GetText(BattlePassLabelHandler.GetTitleSeasonLocalization(pass))) ==
                    HUDManager.Instance.ConfirmationPanel.GetCurrentCanvasText())
                {
                    this.ClosePanel();
                    
                    HUDManager.Instance.ErrorPanel.Open(
                        Main.GetText(TextId.Store_THANKS_FOR_SUPPORT),
                        Main.GetText(TextId.UI_Button_Okay),
                        () => { },
                        string.Empty,
                        () => { },
                        true
                    );

                    return;
                }
            }

            // For an archived pass, the tab whose key or Config.Id matches is selected with its
            // notification and toggle child hidden. With no match, FirstOrDefault gives a pair
            // with a null Value and no tab changes.
            if (wasArchived)
            {
                var flightPass = this.flightPassTabs.FirstOrDefault(
                    keyValue => keyValue.Key == pass.Config.Id || keyValue.Value.FlightPass.Config.Id == pass.Config.Id);
            
                if (flightPass.Value != null)
                {
                    this.SwitchOffAllTabs();
                    
                    flightPass.Value.SetSelected(true);
                    
                    flightPass.Value.ShowNotification(false);
                    flightPass.Value.transform.GetChild(0).gameObject.SetActive(false);
                }
            }

            // Switches the view to the summary and hides the confirmation.
            if (this.archiveObj != null)
                this.archiveObj.SetActive(false);

            if (this.summaryObj != null)
                this.summaryObj.SetActive(true);

            if (this.confirmationHandler != null)
                this.confirmationHandler.gameObject.SetActive(false);

            // The HUD's pass is cleared, then set again. A pass sharing the global current
            // flight's Config.Id is replaced by that current flight object.
            HUDManager.Instance.SetCurrentBattlePass(null);
            
            pass = pass.Config.Id == CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight.Config.Id ? 
                CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight : 
                pass;

            HUDManager.Instance.SetCurrentBattlePass(pass);

            // currentPass only changes when the given id was the pass's Config.Id; a lookup by
            // StoreId leaves it.
            if (flightPassId == pass.Config.Id)
                this.currentPass = pass.Id;

            this.currentPassArchived = wasArchived;
            
            HUDManager.Instance.SecondBattlePassSummaryContainer.SetActive(wasArchived && HUDManager.Instance.GetPlayerBattlePass() != null);

            // An archived-status pass reached from the archive list is swapped for its config's
            // current flight.
            if (wasArchived && pass.Status is FlightPassStatus.Archived)
            {
                var config = HUDManager.Instance.GetPlayerBattlePass().Config as FlightPassConfig;
                pass = config.FlightPassConfigGlobal.CurrentFlight;
            }
            
            var playerBattlePass = HUDManager.Instance.GetPlayerBattlePass();
            var flights = wasArchived ? Main.Player.PlayerObject.PlayerFlight.ArchivedFlightPass : 
                                                Main.Player.PlayerObject.PlayerFlight.Flights;

            // Picks the archived version matching the pass's YearVersion when the player's pass
            // has at least that many versions. Example: YearVersion 2 with versions numbered 1, 2,
            // 3 picks version 2; with a single stored version the count is below 2 and pass is
            // kept.
            var currentPass = 
                playerBattlePass != null && 
                flights.TryGetValue(playerBattlePass.Config.Id, out var bp) && 
                bp.PlayerCurrentArchivedVersions != null &&
                bp.PlayerCurrentArchivedVersions.Count >= pass.Definition.YearVersion ? 
                    bp.PlayerCurrentArchivedVersions.FirstOrDefault(v => v.VersionNumber == pass.Definition.YearVersion) ?? 
                    pass : 
                    pass;

            // Check if the pass doesn't match the selected flight pass
            if (currentPass != pass && currentPass.StoreId != HUDManager.Instance.GetPlayerBattlePass().StoreId &&
                HUDManager.Instance.GetPlayerBattlePass() != null)
            {
                if (HUDManager.Instance.GetPlayerBattlePass() is { Status: FlightPassStatus.Archived } && 
                    Main.Player.PlayerObject.PlayerFlight.ArchivedFlightPass.Count > 0)
                {
                    foreach (var flight in Main.Player.PlayerObject.PlayerFlight.ArchivedFlightPass
                                 .Where(flight =>
                                     flight.Value == HUDManager.Instance.GetPlayerBattlePass() ||
                                     string.IsNullOrEmpty(HUDManager.Instance.GetPlayerBattlePass().StoreId) &&
                                     flight.Value != null && 
                                     flight.Value.StoreId == HUDManager.Instance.GetPlayerBattlePass().StoreId)
                                 .Where(flight => flight.Value.IsCompleted))
                        HUDManager.Instance.SetCurrentBattlePass(flight.Value);
                }
                else
                    HUDManager.Instance.SetCurrentBattlePass(currentPass);
            }

            pass = currentPass;
            
            // A non-yearly archived pass shows the global current flight instead.
            if (pass.Status == FlightPassStatus.Archived && pass.Definition.IsYearly == false)
            {
                pass = Main.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
                HUDManager.Instance.SetCurrentBattlePass(pass);
            }

            if (selectedReward != null)
                this.selectedReward.gameObject.SetActive(false);
            
            // The assignment resets the page field to 0 before the call, whatever keepCurrentPage
            // is; that flag only decides whether the arrows are reset below.
            this.SetRewards(pass, page = 0);

            if (!keepCurrentPage)
            {
                // On a fresh summary the left arrow hides and the right arrow shows when
                // totalPages is above 0.
                this.SetRewardArrowActive(true, false);
                this.SetRewardArrowActive(false, totalPages > 0);
            }

            this.selectedPass = pass.Id;
            
            // The panel is activated here, so SelectSummary can open the panel from outside.
            this.gameObject.SetActive(true);
            
            // Reset if debug mode is enabled
            if (Main.IsDebugMode())
                Main.Debug.ResetBattlePassReward();
        }

        // Runs after every lookup that got past the early returns; Update and LateUpdate pause
        // until the layout pass ends.
        this.FixSummaryLayout();
    }

    public void SetPurchaseButton(FlightPass pass, ModularUIButtonHandler modularButton, Button button, bool wasPurchased, bool setLabel = true)
    {
        // Stop purchase request if the pass is disabled or was purchased
        if (wasPurchased || this.alreadyPurchasedContainer.activeInHierarchy ||
            (this.setActiveButtonModular != null &&
             Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.Id == pass.Id ) ||
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.OnGoingFlights.Any(
                f => f.Value.Id == pass.Id) ||
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.ArchivedFlights.Any(
                f => f.Value.Id == pass.Id))
        {
            if (purchaseCheckmarkObj != null)
                purchaseCheckmarkObj.SetActive(false);
            
            return;
        }
        else if (purchaseCheckmarkObj != null)
            purchaseCheckmarkObj.SetActive(true);

        // isArchive is true for every pass except a non-yearly archived one, so a null pass also
        // counts.
        var isActive = pass is { Status: FlightPassStatus.Active };
        var isArchive = pass is not { Status: FlightPassStatus.Archived, Definition.IsYearly: false };
        var currentFlights = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.OnGoingFlights;
        
        if (isActive || isArchive || currentFlights.ContainsKey(HUDManager.Instance.GetPlayerBattlePass().Id) ||
            Main.IsDebugMode())
        {
            // Example: Price 500 gives the label "CASH 500".
            if(setLabel)
                modularButton.OverrideLabelObj("CASH " + pass.Price);
            
            // Old listeners are removed first, so repeated calls leave one purchase handler on the
            // button.
            button.onClick.RemoveAllListeners();

            button.onClick.AddListener(
                () =>
                {
                    this.MakePurchase(
                        pass,
                        pass.StoreId
                    );
                }
            );
        }
        else if (setLabel)
            modularButton.OverrideLabelObj(Main.GetText(TextId.BattlePass_PurchaseExpired));
    }

    private void FixSummaryLayout()
    {
        // Restarting keeps at most one layout coroutine running, and the handle stays non-null for
        // its whole run.
        if (fixSummaryCoroutine != null) 
            this.StopCoroutine(fixSummaryCoroutine);
        
        fixSummaryCoroutine = StartCoroutine(this.C_FixSummaryLayout());
    }

    private IEnumerator C_FixSummaryLayout()
    {
        // In the "Mobile" communication type the pass name and status are centred horizontally,
        // and the name gets a new pivot and a wider outline before the rebuild.
        if (CDNProxy.COMMUNICATION_TYPE == "Mobile")
        {
            var localPos = this.passName.rectTransform.anchoredPosition;
            
            localPos.x = 0;
            this.passName.rectTransform.pivot = new Vector2(0.5f, 0.75f);

            this.passName.rectTransform.anchoredPosition = localPos;
            
            if(this.passName.TryGetComponent(out Outline outline))
                outline.effectDistance = Vector2.one * 12.5f;
            
            localPos = this.passStatus.rectTransform.anchoredPosition;
            
            localPos.x = 0;
            
            this.passStatus.rectTransform.anchoredPosition = localPos;
        }
        
        // Waiting for end of frame lets this frame's layout apply before canvases are forced and
        // the name's layout is rebuilt.
        yield return new WaitForEndOfFrame();

        Canvas.ForceUpdateCanvases();

        LayoutRebuilder.ForceRebuildLayoutImmediate(this.passName.rectTransform);
        this.passStatus.rectTransform.ForceUpdateRectTransforms();

        // One more frame passes before the handle is cleared, which resumes Update and LateUpdate.
        yield return null;

        this.fixSummaryCoroutine = null;
    }

    private void SetupRewards(FlightPass pass, bool keepCurrentPage = false)
    {
        // keepCurrentPage false resets page; a pass with no rewards returns with nothing else
        // changed.
        if (!keepCurrentPage)
            page = 0;
        
        if (pass.Rewards.Count <= 0)
            return;
        
        totalPages = Mathf.CeilToInt(passRewards.Length / 5);
        
        // Lays out the auto-claim rewards five to a handler page. Example: reward 7 gives page 7 /
        // 5 + 1 = 2, so SetRewards shows page index 1 and handler 7 % 5 = 2 is labelled.
        var rewards = this.currentAutoClaims.Rewards;
        for (var i = 0; i < rewards.Count; i++)
        {
            var info = this.currentAutoClaims.Rewards.ElementAt(i);

            var rewardPage = Mathf.FloorToInt(i / 5) + 1;

            SetRewards(pass, rewardPage - 1);

            var handler = passRewards[i % 5];

            switch (CDNProxy.COMMUNICATION_TYPE)
            {
                case "Steam":
                    // For the "Steam" communication type the label is the reward target with
                    // underscores turned to spaces, and CapitalizeFirstLetter is called once per
                    // character index.
                    var steamText = info.Value.RewardDefinition.Target.Replace("_", " ");
                    
                    for (var word = 0; word < steamText.Length; word++)
                        Main.Localization.CapitalizeFirstLetter(ref steamText, word);
                    
                    handler.SetLabel(steamText);
                    break;
                default:
                    handler.SetLabel(info.Value.RewardDefinition.Target == "BPoints" ? string.Format(Main.GetText(TextId.BattlePass_NotificationMessage_0), Main.GetText(TextId.BattlePass_Points)) : Main.GetText(TextId.BattlePass_NotificationMessage_0).Replace("!", ""));
                    break;
            }

            // Label colors (Green)
            handler.labelObj.GetComponent<TMP_Text>().color = Color.green;
            handler.labelObj.GetComponent<Outline>().effectColor = Color.black;
            handler.labelObj.GetComponent<Outline>().effectDistance = Vector2.one * 5.0f;
            handler.labelObj.GetComponent<Outline>().enabled = true;
        }

        // Shows the reward already open in the selected-reward view, or the first auto-claim
        // reward.
        this.ShowSelectedReward(this.selectedReward.GetRewardInfo() ?? rewards.ElementAt(0), 0, true);
    }

    public void SwitchRewardPage(bool next)
    {
        switch (next)
        {
            case true:
                // Example with totalPages 2: from page 1, next returns without sound or redraw.
                // Previous at page 0 still plays the sound and redraws page 0.
                if (page + 1 < totalPages)
                    page++;
                else
                    return;
                break;
            default:
                if (page - 1 >= 0)
                    page--;
                break;
        }

        SFXManager.Instance.PlayFromUIPanel("Battle_Pass_Tab_Right", 0.5f);

        // Always redraws the HUD's player pass, not necessarily the one in currentPass.
        this.SetRewards(HUDManager.Instance.GetPlayerBattlePass(), page);
    }

    private void SetRewards(FlightPass pass, int page)
    {
        // An archived pass needs an entry for its Config.Id in ArchivedFlightPass; the dictionary
        // indexer throws KeyNotFoundException otherwise.
        if (pass.Status == FlightPassStatus.Archived)
        {
            if (pass.Definition.IsYearly == false)
            {
                // Non-yearly: when that entry's Id equals the Config.Id, the archived flight goes
                // into archivePass, which is drawn instead. Yearly: the same match swaps in the
                // archived entry itself.
                if (pass.Config.Id == CommunicationClient.instance.Player.PlayerObject.PlayerFlight.ArchivedFlightPass[pass.Config.Id].Id)
                {
                    var archivedFlight = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.ArchivedFlightPass[pass.Config.Id];
                    pass = archivePass;
                    pass[0] = archivedFlight;
                }
            }
            else if (pass.Config.Id == CommunicationClient.instance.Player.PlayerObject.PlayerFlight.ArchivedFlightPass[pass.Config.Id].Id)
                pass = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.ArchivedFlightPass[pass.Config.Id];
        }
        
        for (var i = 0; i < passRewards.Length; i++)
        {
            var handler = this.passRewards[i];

            switch (CDNProxy.COMMUNICATION_TYPE)
            {
                case "Steam":
                    // The "Steam" branch labels every handler with the BattleRoyale text, spaced
                    // and capitalized per character index as in SetupRewards.
                    var steamText = Main.GetText(TextId.BattleRoyale).ToString().Replace("_", " ");

                    for (var word = 0; word < steamText.Length; word++)
                        Main.Localization.CapitalizeFirstLetter(ref steamText, word);

                    handler.SetLabel(steamText);
                    break;
                default:
                    handler.SetLabel(Main.GetText(TextId.BattlePass_NotificationMessage_0).Replace("!", ""));
                    break;
            }

            // Label colors (White)
            handler.labelObj.GetComponent<TMP_Text>().color = Color.white;
            handler.labelObj.GetComponent<Outline>().effectColor = Color.black;
            handler.labelObj.GetComponent<Outline>().effectDistance = Vector2.one * 5.0f;
            handler.labelObj.GetComponent<Outline>().enabled = true;

            // The page's rewards, one a handler (the handlers past the pass's last reward hidden).
            var reward = pass.Rewards?.ElementAtOrDefault(page * passRewards.Length + i) ?? default;
            // Example: with 5 handlers on page 2, handler 3 shows reward 13. Past the last reward,
            // ElementAtOrDefault returns a pair with a null Value and the handler hides.
            handler.gameObject.SetActive(reward.Value != null);
            if (reward.Value != null)
                handler.SetReward(reward, pass, reward.Value.Step);
        }

        rightArrowButton.gameObject.SetActive(page != passRewards.Length);
    }
    
    /// <summary>Back from the archives to the selected pass's path: its rewards, on the page shown.</summary>
    public void SelectPath()
    {
        if (this.archiveObj != null)
            this.archiveObj.SetActive(false);
        // Uses the page field as it stands, so the page last shown comes back.
        var pass = HUDManager.Instance.GetPlayerBattlePass();
        if (pass != null)
            this.SetRewards(pass, page);
    }
    
    public void ClaimReward(string rewardId)
    {
        // A second claim is ignored until the first coroutine clears its handle.
        if (claimRewardCoroutine != null)
            return;
        
        claimRewardCoroutine = StartCoroutine(this.C_ClaimReward(rewardId));
    }

    private IEnumerator C_ClaimReward(string rewardId)
    {
        // Polls every frame until the claim task completes; a Status other than 1 is logged and
        // ends the claim.
        var task = Main.Player.GetFlightClaimReward(rewardId);
        var handle = Main.Wait.UntilCondition(() => task != null && task.IsCompleted);
        
        yield return handle;

        var response = task.Result;
        
        if (response.Status != 1)
        {
            Debug.LogError($"C_ClaimReward() Error: {response}");

            claimRewardCoroutine = null;
            yield break;
        }
        
        // Popups and point updates only happen while the summary shows the HUD's player pass and
        // auto-claims exist.
        if (this.summaryObj != null && this.summaryObj.activeInHierarchy && 
            this.currentPass == HUDManager.Instance.GetPlayerBattlePass().Id &&
            this.currentAutoClaims?.PrimaryRewards != null)
        {
            for (var i = 0; i < this.currentAutoClaims?.PrimaryRewards.Length; i++)
            {
                // The first primary reward with the claimed definition's Id triggers the feedback;
                // the loop ends after it.
                if (this.currentAutoClaims?.PrimaryRewards[i].Definition.Id != response.Definition.Id)
                    continue;

                SFXManager.Instance.PlayFromUIPanel("Battle_Pass_Notification", 0.5f, SFXManager.PlayType.SINGLE_LIMIT);

                try
                {
                    // One popup per amount. Each line is the amount, text-holder entry 22 and the
                    // target with underscores as spaces. Example: amounts [100, 50] give two
                    // popups.
                    foreach (var line in response.Definition.AmountDistribution.Select(v =>
                                 v.ToString() + CommonManager.GetTextHolder()[22].language +
                                 response.Target.Replace("_", " ")))
                    {
                        var languageLine = Main.GetText(TextId.BattlePass_NotificationMessage_2) + " " + line;
                            
                        HUDManager.Instance.GetPopupQueue()?.Add(
                            languageLine,
                            string.Empty,
                            positive: true,
                            subtype: PopupSubtype.REWARD
                        );
                        
                        Debug.Log($"Reward: {languageLine}");
                    }

                    // BPoints rewards add the sum of all amounts, so 100 and 50 add 150.
                    if (response.Definition.Target == "BPoints")
                        Main.Player.GetPlayerObject().AddCollectedBPoints(
                            response.Definition.AmountDistribution.Sum(), Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims);
                }
                catch (Exception e)
                {
                    // A failure while building popups or adding points is logged; the claim itself
                    // already succeeded on the server.
                    Debug.LogError($"Error occurred while setting claimed reward.\n{e.Message}\nReward: {response}");
                }
                
                break;
            }
        }

        // Runs after any successful claim, even when no primary reward matched.
        this.CloseSelectedReward(false);

        claimRewardCoroutine = null;
    }

    public void ShowSelectedReward(KeyValuePair<string, FlightPassReward> reward, int step, bool playSound)
    {
        // Does nothing unless the summary is active and the reward view is assigned.
        if (this.summaryObj == null || !this.summaryObj.activeInHierarchy || this.selectedReward == null)
            return;

        if (reward.Value == null)
        {
            this.selectedReward.gameObject.SetActive(false);
            return;
        }

        this.selectedReward.gameObject.SetActive(true);

        if (playSound)
            Main.UIManager.PlayPanelSound(ConstantManager.UICommonSerializeReferences.SelectSFX);

        // The equipped check uses the pass config's reward item category at the reward's step. The
        // last argument is true when the HUD pass's Config.Id equals currentPass.
        this.selectedReward.SetData(reward, 
            CommunicationClient.instance.Player.PlayerObject.PlayerInventory.PlayerCosmetics.GetEquipped(
                HUDManager.Instance.GetPlayerBattlePass().Config.Definition.RewardsItemCategory, reward.Value.Step),
            HUDManager.Instance.GetPlayerBattlePass().Config.Id == this.currentPass
            );
        
        // Only sound-playing calls rebuild the layout; silent calls leave it as is.
        if(playSound)
            this.FixSummaryLayout();
    }

    public void CloseSelectedReward(bool playSound)
    {
        // A default pair has a null Value, so this always hides the reward view.
        this.ShowSelectedReward(new KeyValuePair<string, FlightPassReward>(), 0, playSound);
    }
    
    public void SelectArchive(bool selectButton)
    {
        // Handlers are filled before the archive view becomes visible.
        SetArchives();
        
        this.archiveObj.SetActive(true);

        // A completed (99 miles or more) non-yearly archived HUD pass hides the back-to-archives
        // button.
        if (HUDManager.Instance.GetPlayerBattlePass() is
            {
                Config.Definition.IsYearly: false,
                Status: FlightPassStatus.Archived,
                CompletedMiles: >= 99
            })
        {
            backToArchivesButton.gameObject.SetActive(false);
        }
        
        if(this.confirmationHandler != null)
            this.confirmationHandler.gameObject.SetActive(false);
    }

    /// <summary>The archive page shown (MAX_ARCHIVES_PER_ROW archives a page, at most one per handler).</summary>
    private int archivePage;

    /// <summary>
    /// Shows the archived passes of the page in the archive handlers (the pass in play marked), the paging and its
    /// arrows; with no archive, the empty view.
    /// </summary>
    private void SetArchives()
    {
        // Example: 12 archives and 5 handlers give perPage 5 and pages ceil(12 / 5.0) = 3. On page
        // index 2, archives 10 and 11 fill handlers 0 and 1, handlers 2 to 4 hide and the text
        // reads "3/3". No archives give pages 1 and "1/1".
        var archives = this.archivedPasses?.Values.Where(pass => pass != null).ToList() ?? new List<FlightPass>();
        bool any = archives.Count > 0;
        if (this.noArchivesContainer != null)
            this.noArchivesContainer.SetActive(!any);
        if (this.archivesContainer != null)
            this.archivesContainer.SetActive(any);
        // perPage is at least 1 even with no handlers, so the page division never divides by zero.
        int perPage = Mathf.Max(1, Mathf.Min(MAX_ARCHIVES_PER_ROW, this.archiveHandlers?.Length ?? 0));
        int pages = Mathf.Max(1, Mathf.CeilToInt(archives.Count / (float)perPage));
        this.archivePage = Mathf.Clamp(this.archivePage, 0, pages - 1);
        // Handlers past perPage are always hidden. A handler is marked when its pass Id equals
        // currentPass.
        for (int i = 0; this.archiveHandlers != null && i < this.archiveHandlers.Length; i++)
        {
            int index = this.archivePage * perPage + i;
            bool shown = i < perPage && index < archives.Count;
            this.archiveHandlers[i].gameObject.SetActive(shown);
            if (!shown)
                continue;
            this.archiveHandlers[i].FlightPass = archives[index];
            this.archiveHandlers[i].Initialize(this, archives[index], archives[index].Id == this.currentPass);
        }
        if (this.pagingContainer != null)
            this.pagingContainer.SetActive(pages > 1);
        if (this.archivePagingText != null)
            this.archivePagingText.text = $"{this.archivePage + 1}/{pages}";
        this.SetArchiveArrowActive(true, this.archivePage > 0);
        this.SetArchiveArrowActive(false, this.archivePage + 1 < pages);
    }

    /// <summary>The next or previous archive page; past the first or last, nothing changes.</summary>
    public void SwitchArchivePage(bool next)
    {
        // Same page count as SetArchives but counted on the raw dictionary. Example: 3 pages at
        // index 2, next targets 3 and nothing changes.
        int pages = Mathf.Max(1, Mathf.CeilToInt((this.archivedPasses?.Count ?? 0) / (float)Mathf.Max(1, Mathf.Min(MAX_ARCHIVES_PER_ROW, this.archiveHandlers?.Length ?? 0))));
        int target = this.archivePage + (next ? 1 : -1);
        if (target < 0 || target >= pages)
            return;
        this.archivePage = target;
        this.SetArchives();
    }

    public void RefreshAllFlights()
    {
        // The refresh offer needs Shards plus Infrequent of at least 15, for example 10 + 5. Below
        // that the confirmation offers the shop instead.
        if (CommunicationClient.instance.Player.Shards + CommunicationClient.instance.Player.Infrequent >= 15)
        {
            HUDManager.Instance.ConfirmationPanel.Open(
                Main.GetText(TextId.Refresh_Pass_1),
                Main.GetText(TextId.Refresh_Pass_0),
                delegate
                {
                    // On confirm: the button locks, the cooldown restarts from 0, a daily reset is
                    // not pending, and flights reload without the loading fade.
                    refreshButton.interactable = false;

                    isRefreshing = true;
                    refreshTime = 0.0f;

                    TriggerReset = false;

                    StartCoroutine(this.C_RefreshAllFlights(false));
                },
                string.Empty,
                () =>
                {
                        
                }
            );
        }
        else
        {
            HUDManager.Instance.ConfirmationPanel.Open(
                Main.GetText(TextId.Refresh_11),
                Main.GetText(TextId.Store_BuyNow),
                () =>
                {
                    this.OpenShop();
                },
                Main.GetText(TextId.Cancel),
                ()=>{}
            );
        }
    }

    public IEnumerator C_RefreshAllFlights(bool showLoading, bool selectFirstTab = true)
    {
        // With showLoading, waits for any HUD transition to end. A profile change aborts before
        // closing is locked.
        if (showLoading && HUDManager.Instance.IsDoingTransition())
        {
            yield return new WaitForEndOfFrame();

            yield return new WaitUntil(() => !HUDManager.Instance.IsDoingTransition());
        }
            
        if (HUDManager.Instance.IsChangingProfile())
            yield break;
        
        // Closing is locked until this reload finishes.
        this.canClose = false;

        if (Main.IsConnectedToNetworkForAPI() && showLoading)
            Main.UIManager.FadeOut(0.75f);
        
        if (gameObject.activeInHierarchy)
            loadingObj.SetActive(true);

        Main.Player.CheckFlightGlobalDataTime();

        // The fetch must finish before anything reads the rebuilt global flight data.
        yield return StartCoroutine(Main.Player.C_FetchFlightGlobalData());
        
        if (Main.Player.LobbyInfo != null)
            this.SetDailyCollectedPoints(Main.Player.LobbyInfo.DailyCollectedPoints);
        
        yield return null;
        
        // Old tabs go one frame after the fetch. Initialize uses the HUD pass's config when there
        // is one, otherwise the current flight's. InitializeFlights always uses the current
        // flight's config.
        this.UnInitialize();

        this.Initialize(HUDManager.Instance.GetPlayerBattlePass() != null ? 
                            HUDManager.Instance.GetPlayerBattlePass().Config as FlightPassConfig :
                            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight.Config as FlightPassConfig
                        );

        this.InitializeFlights(CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight.Config as FlightPassConfig);

        yield return null;

        // With the panel active, the summary is replayed on the page kept and the first tab may be
        // reselected.
        if (gameObject.activeInHierarchy)
        {
            RefreshCurrentSummary();
            
            if (selectFirstTab)
                SelectFirstTab();
        }

        // Closing unlocks only after HUD transitions and, while active, the end of frame.
        yield return new WaitUntil(() => !HUDManager.Instance.IsDoingTransition());
        
        if (gameObject.activeInHierarchy)
            yield return new WaitForEndOfFrame();

        this.canClose = true;

        this.isRefreshing = false;

        // A loading refresh re-arms the right-stick shortcut and, while active, redoes tab
        // selection and layout.
        if (showLoading)
        {
            this.releasedAfterSelecting = true;

            if (gameObject.activeInHierarchy)
            {
                this.CheckTabsForSelectedAndNotification();
                this.FixSummaryLayout();
            }
        }

        this.loadingObj.SetActive(false);
    }

    public IEnumerator CheckToAutoClaimRewards(FlightAutoClaimResult result, bool addRewards = true)
    {
        // Waits one frame, then adopts the claims from the purchase result.
        yield return null;

        this.currentAutoClaims = result.PlayerCurrentAutoClaims;
        
        if (addRewards)
            this.CloseInfoPanel();

        // The panel closes before the refresh, which only starts if this object is still active.
        this.ClosePanel();

        if (gameObject.activeInHierarchy)
            this.StartCoroutine(this.C_RefreshAllFlights(false));
        
        Popup.instance.pop.Add(string.Empty);

        // Stops here when rewards are not to be added, or when the player has no auto-claims or a
        // Level of 0 or less.
        if (!addRewards || this.CheckToShowAutoClaimedRewards())
        {
            this.loadingObj.SetActive(false);
            yield break;
        }

        // The confirmation shows only for a result with rewards, one frame later.
        if (result.Rewards is { Count: > 0 })
        {
            yield return null;
            
            this.ShowAutoClaimedRewardsConfirmation();
        }

        yield return null;
        
        this.loadingObj.SetActive(false);
    }

    private bool CheckToShowAutoClaimedRewards()
    {
        return Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims == null || 
               Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.Level is <= 0;
    }

    private void ShowAutoClaimedRewardsConfirmation()
    {
        // Example: PremiumStep 3 and FreeStep 4 show 7 levels, with one reward definition per
        // auto-claim reward.
        var totalLevels = this.currentAutoClaims.PremiumStep + this.currentAutoClaims.FreeStep;
        
        HUDManager.Instance.LicensePanel.ShowLicenses(new FlightLicenseConfirmation(
        Levels: totalLevels,
        Rewards: this.currentAutoClaims.Rewards.Select(rewardPair => rewardPair.Value.RewardDefinition).ToList()
    ));
    }

    private void ShowAutoClaimedRewardsConfirmationClosed()
    {
        Popup.instance.clearList();
    }

    public bool IsConfirmationOpen() =>
        this.confirmationHandler != null && 
        this.confirmationHandler.gameObject.activeInHierarchy;

    public void OpenInfoPanel()
    {
        this.infoPanel.SetActive(true);
        // Flips onGrid, so gamepad focus moves between the tabs and the grid while the info panel
        // opens.
        this.SwitchBetweenGridAndToggles();
    }
    
    public void CloseInfoPanel()
    {
        this.infoPanel.SetActive(false);
        // Gamepad control returns to the main grid controller.
        this.gamepadNavHelper.SetController(gamepadNavHelper.MainGridController);
    }

    public bool IsInfoPanelOpen() => this.infoPanel.activeInHierarchy;

    private void SetInfoPageActive(int newPage)
    {
        // Toggle off the current page
        if (this.infoPage > -1)
        {
            // Pages show and hide through their child 0. newPage must be a valid index into
            // infoPages.
            var prevPage = this.infoPages[this.infoPage]?.transform.GetChild(0).gameObject;

            if (prevPage != null)
                prevPage.SetActive(false);
        }

        this.infoPage = newPage;
        
        // Toggle on the next page
        var nextPage = this.infoPages[this.infoPage]?.transform.GetChild(0).gameObject;

        if (nextPage != null)
            nextPage.SetActive(true);
        
        // Set title page number
        var infoTitlePage = infoPanel.transform.GetChild(1).GetChild(2).GetComponent<TMP_Text>();

        // At the last page, or when the HUD pass is not non-yearly, the right arrow shows exactly
        // when newPage is not the last page.
        if ((newPage == this.infoPages.Length - 1 || HUDManager.Instance.GetPlayerBattlePass() is not
            {
                Config.Definition.IsYearly: false
            }) && this.infoRightArrowButton != null)
            this.infoRightArrowButton.gameObject.SetActive(newPage != this.infoPages.Length - 1);

        // ReSharper disable once InvertIf
        if (infoTitlePage != null)
        {
            infoTitlePage.text = string.Empty;

            // The title is cleared, then rebuilt with the one-based page number newPage + 1.
            CommonUI.UpdateTextWithPageRanges(
                infoTitlePage,
                string.Format(Main.GetText(TextId.Refresh_18), 5, 4),
                () => Main.UIManager.SetPopupLanguageLine(infoTitlePage),
                ConstantManager.UICommonSerializeReferences.BattlePassLabelColor,
                ConstantManager.UICommonSerializeReferences.BattlePassFont,
                ConstantManager.UICommonSerializeReferences.BattlePassFontScale,
                89f,
                26,
                newPage + 1,
                0,
                1,
                3,
                InformationPanelHandler.INDEX_GROUPS
            );
        }
    }

    private void SetDailyCollectedPoints(long points)
    {
        if (this.pointsCollectedText == null)
            return;

        // Starts at DAILY_FLIGHT_POINTS_LIMIT and uses the player's DailyFlightPoints when flight
        // data exists. Example: 750 points and a 2000 cap show "750 / 2000".
        var maxPoints = DefinitionValueLimits.DAILY_FLIGHT_POINTS_LIMIT;

        if (CommunicationClient.instance.Player?.PlayerObject?.PlayerFlight != null)
            maxPoints = (long)CommunicationClient.instance.Player.PlayerObject.PlayerFlight.DailyFlightPoints;

        HUDManager.Instance.TutorialPanel.CheckToStart(TutorialSequenceName.DailyFlightPoints, data: points);

        this.pointsCollectedText.text = $"{points} / {maxPoints}";
        this.SetDailyResetTime(CommunicationClient.instance.Player.LobbyInfo.DailyCollectedPointsReset, true);
    }

    private void SetDailyResetTime(string time, bool show)
    {
        // A time that does not parse as UTC leaves the text, the reset time and the flag
        // unchanged.
        if (Main.Player.TryParseAsUTC(time, out var parsedTime))
        {
            this.dailyResetTimeText.text = parsedTime.ToString(ConstantManager.UICommonSerializeReferences.TimeFormatNotFromUTC);
            this.dailyLimitResetTime = parsedTime;

            this.dailyResetTimeParent.SetActive(show);

            // The |= keeps an armed reset armed until Update fires; it is armed only when the
            // parent ends up active in the hierarchy.
            this.runResetTime |= this.dailyResetTimeParent.activeInHierarchy;
        }
    }

    public void SwitchInfoPage(bool right)
    {
        switch (right)
        {
            case false:
                // Left moves back when not on the first page.
                if (infoPage - 1 >= 0)
                {
                    SetInfoPageActive(infoPage - 1);
                }
                break;
            default:
                // Right advances only with a next page and a non-yearly HUD pass with
                // CompletedMiles of at least 99 and Definition.Miles of at most 99. Example: with
                // 3 pages, moving from 1 to 2 hides the right arrow.
                if (infoPage + 1 < infoPages.Length && HUDManager.Instance.GetPlayerBattlePass() is
                    {
                        Config.Definition.IsYearly: false,
                        CompletedMiles: >= 99,
                        Definition.Miles: <= 99
                    })
                {
                    SetInfoPageActive(infoPage + 1);
                    
                    this.infoRightArrowButton.gameObject.SetActive(infoPage + 1 < infoPages.Length);
                }
                break;
        }
        
        // The left arrow shows on every page except the first.
        if (this.infoLeftArrowButton != null)
            this.infoLeftArrowButton.gameObject.SetActive(infoPage != 0);
    }

    private bool TryGetPass(string id, out FlightPass pass)
    {
        // Just to clear!
        pass = null;

        // Get player info
        var player = CommunicationClient.instance.Player;

        // Check if the id is the current pass or no pass available
        if (id == "NONE" || player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight.Id == id)
            return false;
        
        // Set the pass
        pass = player.PlayerObject.PlayerFlight.FlightPassConfigGlobal.CurrentFlight;
        return true;
    }

    private void SetCurrentStepSlider(FlightPassReward currentReward, FlightPassReward nextReward, int currentMiles, bool completed)
    {
        // Shows FreeStep with the disabled fill, or PremiumStep with the premium color when
        // PayLevel is above 0; the slider value is always reset to 0.
        this.passStepSliderText.text = this.currentAutoClaims?.FreeStep.ToString();

        var isPremium = CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims is
            { PayLevel: > 0 };

        this.passStepSliderFill.color = this.PassDisabledColor;

        if (isPremium)
        {
            this.passStepSliderText.text = this.currentAutoClaims?.PremiumStep.ToString();
            
            this.passStepSliderFill.color = ConstantManager.UICommonSerializeReferences.BattlePassPremiumColor;
        }
        
        this.passStepSlider.value = 0;
    }
    
    private void SetRewardArrowActive(bool left, bool active)
    {
        // true picks the left arrow, false the right.
        var lArrow = left ? leftArrowButton : rightArrowButton;
        
        lArrow.gameObject.SetActive(active);
    }

    private void SetArchiveArrowActive(bool left, bool active)
    {
        // true picks the up arrow, false the down arrow.
        var arrow = left ? upArrowButton : downArrowButton;

        arrow.gameObject.SetActive(active);
    }

    private void SetTimer(long endDate)
    {
        // Returns without marking the timer when any timer view is unassigned.
        if (this.ownedTimerObj == null || this.ownedTimerImage == null ||
            this.passTimerObj == null || this.passTimerImage == null ||
            this.passEndTime == null)
            return;
        

        this.timerSet = true;

        // An end date that does not parse falls back to the current UTC time; otherwise it is
        // converted to local time.
        this.currentEndTime = !Main.Player.TryParseAsUTC(endDate) ? Main.Player.NowUTCDateTime() : Main.Player.LocalDateTimeFromUTCDateTime(endDate);
        var currentReward = Main.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims;

        if (currentReward == null)
            return;
        
        // Before the end, fewer than 20 collected rewards show the pass timer and 20 or more show
        // the owned timer; after the end both hide.
        if (this.currentEndTime >= Main.Player.NowUTCDateTime())
        {
            if (currentReward.GetTotalRewardsCollected() < 20)
            {
                this.ownedTimerObj.SetActive(false);
                this.passTimerObj.SetActive(true);
            }
            else
            {
                this.ownedTimerObj.SetActive(true);
                this.passTimerObj.SetActive(false);
            }
        }
        else
        {
            this.ownedTimerObj.SetActive(false);
            this.passTimerObj.SetActive(false);
        }
        
        // The title grows to 135 when either timer is visible and shrinks to 80 otherwise.
        this.passTitleRect.sizeDelta = new Vector2(
            this.passTitleRect.sizeDelta.x,
            this.ownedTimerObj.activeInHierarchy || this.passTimerObj.activeInHierarchy ?
                135.0f :
                80.0f
        );
    }

    private void ResetTimer()
    {
        this.timerSet = false;
        this.passTimerObj.SetActive(false);
    }

    private void ClearCoroutine(Coroutine coroutine)
    {
        // Null-safe. The caller still has to null its stored handle.
        if (coroutine == null)
            return;

        StopCoroutine(coroutine);
    }

    private void SetGamepadNavigation(bool enable, bool selectFirstObject = false, bool selectLastObject = false, int overrideIndex = -1)
    {
        // StartCoroutine runs the coroutine up to its first yield, so its SetupTabToggleNavigation
        // call runs before the one on the next line.
        this.StartCoroutine(this.C_SetGamepadNavigation(selectFirstObject, selectLastObject, overrideIndex));

        this.SetupTabToggleNavigation();
    }

    private void EnableGamepadNavigation(bool enable)
    {
        // Every enable or disable also marks the grid as moved.
        this.movedGrid = true;
        this.gamepadNavHelper.enabled = enable;
    }

    private IEnumerator C_SetGamepadNavigation(bool selectFirstObject, bool selectLastObject, int overrideIndex)
    {
        // Check toggles
        this.SetupTabToggleNavigation();
        
        // Navigation events turn on one frame after tab setup, and the helper one frame after
        // that.
        yield return null;
        EventSystem.current.sendNavigationEvents = true;
        
        yield return null;
        
        this.EnableGamepadNavigation(true);
        
        // EnableGamepadNavigation has just set movedGrid, so this call hands over to
        // SwitchBetweenGridAndToggles.
        if (movedGrid)
        {
            this.SwitchBetweenGridAndToggles();
            yield break;
        }

        // Check if the user has pass or if there's a previous pass for archives or a new pass
        if (selectFirstObject && HUDManager.Instance.GetPlayerBattlePass() is not
            {
                Config: FlightPassConfig
                {
                    FlightPassConfigGlobal.OnGoingFlights.Count: > 0
                },
                CompletedMiles: > 0
            })
        {
            this.onGrid = false;    
        }

        SwitchBetweenGridAndToggles();
    }
    
    private void SwitchBetweenGridAndToggles()
    {
        // Each call flips onGrid. Leaving the grid disables the helper and turns all tabs off.
        // Entering it wires navigation from the selected tab when releasedAfterSelecting is set.
        this.onGrid = !this.onGrid;

        if (!this.onGrid)
        {
            this.EnableGamepadNavigation(false);
            this.tabToggleGroup.SetAllTogglesOff(true);
        }
        else
        {
            if (this.releasedAfterSelecting)
            {
                SetNavigationFromTab(
                    true, 
                    false, 
                    -1
                );
            }
            
            this.gamepadNavHelper.enabled = true;
        }
    }
    
    private void SetupTabToggleNavigation()
    {
        // The right-stick shortcut is disarmed and focus is put on the toggles before the grid is
        // rebuilt from this object's layout groups.
        this.releasedAfterSelecting = false;
        this.onGrid = false;

        var mainGridController = this.gamepadNavHelper.MainGridController;
        
        mainGridController.SetGridElementsFromInitial(this.gameObject, GameObjectType.LAYOUTGROUP);

        this.backTabToggleElement = null;
        
        // Setup Back Arrow button
        for (var i = 0; i < mainGridController.GetElements().Count; i++)
        {
            var element = mainGridController.GetElements()[i];

            if (element == null || element.UISelectable == null || !element.UISelectable.enabled ||
                !element.UISelectable.interactable)
                continue;

            // Tab left and right navigation is reset before each usable element is checked.
            RemoveGamepadNavigation();

            if (element.TryGetComponent<BattlePassTabHandler>(out var init))
            {
                this.backTabToggleElement = element;
                // The first usable element with a tab handler becomes the back element. Example:
                // lastIndex 0 selects nothing first, and counts as last only when there is one
                // tab.
                this.SetNavigationFromTab(lastIndex > 0, lastIndex == this.tabToggleGroup.transform.childCount - 1, lastIndex);
                break;
            }
        }
        
        // Without a tab element, focus stays on the toggles and movedGrid is left as it was.
        if (this.backTabToggleElement == null)
            return;

        this.movedGrid = false;
        this.onGrid = true;
    }

    private void SetNavigationFromTab(bool selectFirstObject, bool selectLastObject, int overrideIndex)
    {
        // lastIndex becomes the sibling index of the first tab that is on, and a non-negative
        // overrideIndex replaces it.
        this.lastIndex = -1;

        var mainGridController = this.gamepadNavHelper.MainGridController;

        var gridLength = mainGridController.GetElements().Count;
        
        for (var i = 0; i < this.tabToggleGroup.transform.childCount; i++)
        {
            var handler = this.tabToggleGroup.transform.GetChild(i).gameObject.GetComponent<BattlePassTabHandler>();

            if (!handler.GetIsOn())
                continue;
            
            this.lastIndex = handler.transform.GetSiblingIndex();
            break;
        }

        if (overrideIndex > -1)
            this.lastIndex = overrideIndex;

        for (var i = 0; i < this.tabToggleGroup.transform.childCount; i++)
        {
            // Only the first usable grid element is touched, and only on the pass whose index
            // equals lastIndex. It takes the back element's navigation.
            var element = mainGridController.GetElements().FirstOrDefault(
                gridElement => gridElement.UISelectable != null && gridElement.UISelectable.enabled && 
                               gridElement.UISelectable.interactable);

            if (element == null)
                return;

            Navigation navigation;

            if (i == this.lastIndex)
                navigation = this.backTabToggleElement.UISelectable.navigation;
            else
                continue;

            element.UISelectable.navigation = navigation;

            // With selectFirstObject false, the element is selected. With it true, selection
            // happens only when lastIndex is 0 or, with selectLastObject, the last tab.
            if (!selectFirstObject && i == this.lastIndex)
            {
                element.On();
                element.Select();

                // Example: 15 grid elements give 15 / 5 - 1 = 2 moves, Move(0, 2) then Move(1, 2).
                for (var mState = 0; mState < (gridLength / 5) - 1; mState++)
                {
                    element.Move(mState, 2);
                }
            }
            else if(selectFirstObject && !selectLastObject && i == 0)
            {
                element.On();
                element.Select();

                for (var mState = 0; mState < (gridLength / 5) - 1; mState++)
                {
                    element.Move(mState, 2);
                }
            }
            else if(selectLastObject && i == this.tabToggleGroup.transform.childCount - 1)
            {
                element.On();
                element.Select();

                for (var mState = 0; mState < (gridLength / 5) - 1; mState++)
                {
                    element.Move(mState, 2);
                }
            }
        }
    }

    public void OnGamepadInfoClicked()
    {
        // The first-run tutorial starts unless the info help is already open.
        if (!HUDManager.Instance.IsInfoHelpOpen())
            HUDManager.Instance.TutorialPanel.CheckToStart(TutorialSequenceName.BattlePassFirst, true);
        
        this.gamepadNavHelper.isActivePointEvent = true;
        this.gamepadNavHelper.isActiveSubmitEvent = true;

        // Re-arms the right-stick shortcut before opening the panel.
        this.releasedAfterSelecting = true;
        
        this.OpenInfoPanel();
    }

    public void OnGamepadRefreshClicked()
    {
        this.RefreshAllFlights();
    }

    public void OnGamepadSelectPassClicked()
    {
        this.gamepadNavHelper.isActivePointEvent = true;
        this.gamepadNavHelper.isActiveSubmitEvent = true;
        
        this.releasedAfterSelecting = true;

        // Marks the grid as moved and puts focus on it.
        this.EnableGamepadNavigation(true);
        this.onGrid = true;
    }

    public void OnGamepadPurchasePassClicked()
    {
        this.gamepadNavHelper.isActivePointEvent = true;
        this.gamepadNavHelper.isActiveSubmitEvent = true;
        
        this.releasedAfterSelecting = true;
        
        // Acts only while focus is on the toggles.
        if (this.onGrid)
            return;

        var firstEmptyTemp = this.gamepadNavHelper.MainGridController.GetFirstEmptyTemp().UIScaler;
        
        var currentTab = this.tabToggleGroup.GetFirstActiveToggle().gameObject.GetComponent<BattlePassTabHandler>();
        
        // Handle 3 when the active tab's pass is the auto-claims pass, otherwise handle 4, on the
        // grid's first empty element.
        if (currentTab != null && 
            CommunicationClient.instance.Player.PlayerObject.PlayerFlight.FlightPassCurrentAutoClaims.Id ==
            currentTab.FlightPass.Id)
        {
            if (firstEmptyTemp != null)
                firstEmptyTemp.SetHandle(3);
        }
        else if (firstEmptyTemp != null)
            firstEmptyTemp.SetHandle(4);
    }

    private void RStickPressed(InputAction.CallbackContext context)
    {
        // down captures whether the press came while armed, then the flag clears. The coroutine
        // opens the info panel only after something re-arms it, such as a loading refresh or a
        // gamepad click.
        StartCoroutine(this.AfterRJoystickPressed(context.started && releasedAfterSelecting));
        
        this.releasedAfterSelecting = false;
    }

    private IEnumerator AfterRJoystickPressed(bool down)
    {
        // Waits until releasedAfterSelecting is set again.
        yield return new WaitUntil(() => this.releasedAfterSelecting);
        
        if(down)
            this.OnGamepadInfoClicked();
    }

    private void RemoveGamepadNavigation()
    {
        // Clears left and right navigation on the first controller of every Toggle2 under the tab
        // group, and the grid's current element.
        foreach (var toggle in this.tabToggleGroup.GetComponentsInChildren<Toggle2>())
        {
            toggle.toggle.Controllers[0].Left.Navigation = new Navigation();
            toggle.toggle.Controllers[0].Right.Navigation = new Navigation();
        }

        this.gamepadNavHelper.MainGridController.currentGridElement = null;
    }
}
