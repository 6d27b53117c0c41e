/*
 * Runs the sandbox settings panel as a Unity component. It shows one category page at a time
 * (general, map, roles, cosmetics or tutorial) and sends each page's controls to game, map, role
 * and cosmetic state held on shared singletons. Awake wires the buttons, checkboxes, tabs and
 * search-field callbacks once. OpenPanel picks the target entity, chooses the starting category
 * and binds the gamepad, and ClosePanel answers or declines the sandbox prompt and fires the close
 * trigger. The cosmetics page builds its grid in a coroutine: it narrows customizeUnlockables by
 * tab, bundle prompt, category filter and search text, cuts one page into itemGrid, and writes
 * picks into SandboxUserSettings.unlockableSelected. Gamepad navigation is rebuilt one frame after
 * each category or tab change, through a single tracked coroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DG.Tweening;
using GameAnalyticsSDK;
using Handlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.LobbyHandlers;
using Newtonsoft.Json;
using Objects;
using Objects.PlayerRoles;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.U2D;
using UnityEngine.UI;
using Handlers.LoadingSceneHandlers;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;
using TMPro;
using Handlers.CommonHandlers;
using static Handlers.Sandbox.SandboxRoleSelectButton;
using Handlers.Sandbox;
using GameManager = Managers.GameManagers.GameManager;
using GameMaster = Managers.GameManagers.GameManager;
using GameState = Managers.GameManagers.GameManager.GameState;
using LocalPlayerEntity = Handlers.GameHandlers.PlayerHandlers.OwnedPlayerController;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;
using DebugLogger = Utilities.Log;
using CoroutineBridgeHandler = CoroutinesHandler;

namespace Handlers.Sandbox
{
    public partial class SandboxSettingHandler : MonoBehaviour
    {
        #region VARIABLES

        /// <summary>
        /// Pairs a category id with the page object it shows. Because this is a struct, every read
        /// from categoryHandlers is a copy, so currentCategoryHandler holds a snapshot rather than
        /// a reference. An id with no entry comes back from GetCategoryHandler as default: id None
        /// and a null container.
        /// </summary>
        [Serializable]
        public struct SandboxCategoryHandler
        {
            public ESandboxCategory id;
            /// <summary>
            /// The page root that the category switch turns on and off with SetActive. Entries are
            /// matched by id, so two entries sharing an id would both show when that id is picked.
            /// </summary>
            public GameObject container;

            /// <summary>The category's toggle: its page shows while it is on.</summary>
            public void ChangeSelectedCategory(bool isOn)
            {
                // A null container is skipped, so an entry left unset in the inspector does
                // nothing here.
                if (container != null) container.SetActive(isOn);
            }
        }

        /// <summary>
        /// The category ids. None is 0 and is the id of a default SandboxCategoryHandler, so it
        /// marks "not found". The numeric values also matter in CheckForMapSpecificPages, whose
        /// loops start at (int)General, which is index 1 of categoryHandlers.
        /// </summary>
        [Serializable]
        public enum ESandboxCategory
        {
            None = 0,
            General,
            Map,
            Roles,
            Cosmetics,
            Tutorial
        }

        /// <summary>
        /// Activated by OpenPanel. Awake sets the canvas group below to alpha 0 with raycasts
        /// blocked off, and nothing in this class sets those back.
        /// </summary>
        [Separator("Main Settings UI", true)]
        [SerializeField] private GameObject settingsContainer;
        [SerializeField] private Animator panelAnimator;
        [SerializeField] private CanvasGroup panelCanvasGroup;
        /// <summary>
        /// Searched linearly by id in GetCategoryHandler. Its index order also feeds the sibling
        /// indexes in CheckForMapSpecificPages.
        /// </summary>
        [SerializeField] private List<SandboxCategoryHandler> categoryHandlers;
        /// <summary>
        /// Parent of the content pages made by CreateNewContent. Its own parent receives the
        /// map-specific destruction and wheel pages.
        /// </summary>
        [SerializeField] private Transform mapContentParent;
        
        /// <summary>
        /// Page size for cosmetic tabs other than cards and banners. It is also reused as a fixed
        /// offset in the sibling-index sum of Cosmetic_InstantiateUnlockable. As a byte, it keeps
        /// the page size computed from it within the byte cast made in the grid coroutine.
        /// </summary>
        private const byte MAX_UNLOCKABLES_PER_PAGE = 20;
        /// <summary>
        /// Page size that Cosmetic_GetMaxUnlockableCount returns when the tab type's name is
        /// exactly "Cards" or "Banners".
        /// </summary>
        private const byte MAX_CARDS_BANNERS_PER_PAGE = 15;
        /// <summary>
        /// Key stored through PlayerPrefHandler. Once it reads true, Tutorial_FirstTimeCheck stops
        /// opening the tutorial when the panel opens.
        /// </summary>
        private const string SANDBOX_FIRST_TIME_TUTORIAL = "SandboxFirstTimeTutorial";

        [Separator("General", true)]
        [SerializeField] private ModularUIButtonHandler[] generalButtons;
        /// <summary>
        /// Its callback ignores the checkbox's bool and flips state from the local player's sandbox
        /// state. DisableAllUIElements and SyncToggleMatchConditions set the shown value from
        /// outside.
        /// </summary>
        [SerializeField] private SandboxCheckboxUI simulateMatchConditionsCheckbox;

        [Separator("Map", true)]
        [SerializeField] private RectTransform mapFeatureContainer;
        /// <summary>
        /// Instantiated lazily, one copy per EMapFeature, by GetSandboxMapFeatureUI.
        /// </summary>
        [SerializeField] private SandboxMapFeatureUI mapFeaturePrefab;

        /// <summary>
        /// Runs RefreshAllTasks. DisableAllUIElements hides it unless the local sandbox state is
        /// Answering.
        /// </summary>
        [SerializeField] private ModularUIButtonHandler resetTasksButton;
        /// <summary>
        /// Routed to ToggleRoofVisibility. That method ignores the click for non-sandbox players
        /// and for an Idle local entity.
        /// </summary>
        [SerializeField] private SandboxCheckboxUI roofVisibilityCheckbox;
        /// <summary>
        /// Routed to ToggleFogOfWar. That method acts only offline or on the host.
        /// </summary>
        [SerializeField] private SandboxCheckboxUI fogOfWarCheckbox;

        [SerializeField] private RectTransform sabotageUIContainer;
        [SerializeField] private CanvasGroup sabotageUIDisabledCover;
        [SerializeField] private SandboxSabotageUI sabotageUIPrefab;
        /// <summary>
        /// Public and shared by every category. CreateNewContent swaps its content, each category
        /// switch turns its viewport mask back on, the tutorial rescales its content, and
        /// horizontal right-stick swipes move its content by 110 units.
        /// </summary>
        public ScrollRect mapScrollRect;

        [Separator("Map Specific", true)]
        [Header("Godzilla")]
        [SerializeField] private Transform destructionPage;
        [SerializeField] private Sprite destructionTabFill;
        [SerializeField] private Sprite destructionTabStroke;
        /// <summary>
        /// Set only when CheckForMapSpecificPages spawns the page, so it stays null on other maps.
        /// OnDisable checks it before use.
        /// </summary>
        public SandboxDestructionUI destructionUI { get; private set; }
        /// <summary>
        /// Set only when the wheel-of-effects event exists and its page has been spawned.
        /// </summary>
        public SandboxWheelOfEffectsUI wheelOfEffectsUI { get; private set; }
        [Header("Carnival")]
        [SerializeField] private Transform wheelOfEffectsPage;
        [SerializeField] private Sprite wheelOfEffectsTabFill;
        [SerializeField] private Sprite wheelOfEffectsTabStroke;
        
        [Separator("RoleSelect", true)]
        // Aggressor Role Exlcusion
        [SerializeField] private SettingsHandler.ExcludedRoleUI excludedRolePrefab;
        [SerializeField] private Transform excludedRoleContainer;
        // Role Select
        [SerializeField] private GridLayoutGroup roleContainer;
        [SerializeField] private SandboxRoleSelectButton roleSelectButtonPrefab;
        /// <summary>
        /// Index 0 picks the aggressor list and index 1 the civilian list. The role code reads and
        /// selects exactly these two indexes.
        /// </summary>
        [SerializeField] private ModularUIButtonHandler[] roleFactionButtons;
        [SerializeField] private TMP_Text roleNameText;
        [SerializeField] private TMP_Text roleDescriptionText;
        [SerializeField] private Image roleIcon;
        [SerializeField] private Image roleFrame;
        /// <summary>
        /// Star i is shown when i is at most the role's star count minus one, so a role with 3
        /// stars shows indexes 0 to 2.
        /// </summary>
        [SerializeField] private Image[] roleDifficultyStars;
        [SerializeField] private ModularUIButtonHandler selectRoleButton;
        /// <summary>
        /// The button currently picked. It is replaced while the list is being spawned only when a
        /// new button matches the target's role, and otherwise by RoleSelect_SelectRoleToChangeTo.
        /// </summary>
        private SandboxRoleSelectButton roleSelected;
        /// <summary>
        /// Replaced by a new list on each populate, so it holds only the buttons of the faction now
        /// shown.
        /// </summary>
        private List<SandboxRoleSelectButton> roleSelectButtons = new List<SandboxRoleSelectButton>();
        /// <summary>
        /// The scroll area that the gamepad helper and joystick controller are pointed at while
        /// Roles is the current category.
        /// </summary>
        [SerializeField] private UnityEngine.UI.ScrollRect roleSelectScroll;

        [Separator("Cosmetics", true)]
        [Header("Goose")]
        [SerializeField] private TMP_Text cosmeticTitle;
        [SerializeField] private TMP_Text cosmeticDescription;
        [SerializeField] private Image cosmeticTier;
        [SerializeField] private TMP_Text cosmeticTierText;
        /// <summary>
        /// Initialised with default in Awake. It is re-initialised with the target entity on each
        /// target change and after each cosmetic refresh.
        /// </summary>
        [SerializeField] private GooseCosmeticUIHandler gooseCosmeticUIHandler;
        /// <summary>
        /// Its child count feeds the sibling-index sum of Cosmetic_InstantiateUnlockable.
        /// Cosmetic_SetRandomOutfit hides all of its children.
        /// </summary>
        [SerializeField] private Transform gooseUnlockableHolder;

        /// <summary>
        /// SetSelectTarget hides every child here and appends one fresh active copy of
        /// gooseBannerUnlockableObj, so each target change adds a child.
        /// </summary>
        [SerializeField] private Transform gooseBannerUnlockableHolder;
        [SerializeField] private GameObject gooseBannerUnlockableObj;

        /// <summary>
        /// Handled like the banner holder: each SetSelectTarget hides the existing children and
        /// adds one active copy of gooseCardUnlockableObj.
        /// </summary>
        [SerializeField] private Transform gooseCardUnlockableHolder;
        [SerializeField] private GameObject gooseCardUnlockableObj;

        /// <summary>
        /// Cosmetic_GetUnlockablePrefab returns this prefab for every type, so every grid preview
        /// is a copy of it.
        /// </summary>
        [SerializeField] private GameObject presetUnlockablePrefab;
        [SerializeField] private GameObject presetBannerUnlockablePrefab;
        [SerializeField] private GameObject presetCardUnlockablePrefab;

        [Header("Cosmetic Panel")]
        [SerializeField] private GameObject cosmeticTabContainer;
        /// <summary>
        /// When no toggle in this group is on after a cosmetic refresh, the preview card pick is
        /// undone.
        /// </summary>
        [SerializeField] private ToggleGroup cosmeticTabToggleGroup;
        [SerializeField] private ModularUIButtonHandler randomOutfitButton;
        [SerializeField] private MainUIButtonHandler bannerButton;
        [SerializeField] private MainUIButtonHandler cardButton;

        [Header("Filter Panel")]
        [SerializeField] private UnlockableFilterHandler unlockableFilterPanel;
        [SerializeField] private ModularUIButtonHandler filterButton;
        
        [Header("Unlockable Searching")]
        [SerializeField] private TMP_InputField searchInputField;
        [SerializeField] private Sprite searchFieldActiveSprite;
        [SerializeField] private Sprite searchFieldInactiveSprite;
        [SerializeField] private Image searchIcon;
        [SerializeField] private Image clearSearchIcon;
        [SerializeField] private Color searchIconActiveColor;
        [SerializeField] private Color searchIconInactiveColor;
        /// <summary>
        /// Handle of the debounced search. Each keystroke stops the pending run, so only the last
        /// input inside SEARCH_COOLDOWN reaches the grid.
        /// </summary>
        private Coroutine searchCoroutine;
        /// <summary>
        /// Unscaled seconds waited after the last keystroke. For example, three keys typed 0.1 s
        /// apart start one search, 0.25 s after the third key.
        /// </summary>
        private const float SEARCH_COOLDOWN = 0.25f;
        private string[] searchInputs;
        /// <summary>
        /// Stays null until the search field is first selected. While it is null, every item passes
        /// the search test.
        /// </summary>
        private List<string> localizedSearchableKeys; // All localized searchable keywords for all skin name
        /// <summary>
        /// Filled in hierarchy order at Awake. Index 0 is the tab that Cosmetic_ClearSearchInput
        /// reselects.
        /// </summary>
        private List<SandboxCosmeticTab> cosmeticTabs = new List<SandboxCosmeticTab>();
        /// <summary>
        /// Every grid item, keyed by uniqueName. Tab lists, searches and bundle prompts look names
        /// up here with the indexer, so a name that is not present throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, SandboxUnlockableGridItem> customizeUnlockables = new Dictionary<string, SandboxUnlockableGridItem>();
        /// <summary>
        /// The filtered and sorted list for the current tab; page slices are cut from it.
        /// </summary>
        private List<SandboxUnlockableGridItem> itemsInSubTab = new List<SandboxUnlockableGridItem>(); // To handle any search results
        /// <summary>
        /// Cosmetic_SetPageInfo reads its key count to decide whether the page arrows are
        /// interactable. Each grid build clears it.
        /// </summary>
        private Dictionary<int, List<string>> itemsGridPaging = new Dictionary<int, List<string>>();
        /// <summary>
        /// The items of the page on screen, by uniqueName. Each grid build clears and refills it,
        /// and selection, colour navigation and helper labels read it.
        /// </summary>
        private Dictionary<string, SandboxUnlockableGridItem> itemGrid = new Dictionary<string, SandboxUnlockableGridItem>();
        /// <summary>
        /// The UnlockableType name of the active tab. It is the key used into unlockableSelected
        /// and CosmeticFocus.
        /// </summary>
        private string cosmeticSelectedType;
        private SandboxCosmeticTab selectedCosmeticTab;
        /// <summary>
        /// Zero-based page index; the page label shows it plus one.
        /// </summary>
        private int cosmeticCurrentPage;
        /// <summary>
        /// At most one grid build runs at a time: starting one stops the previous one first.
        /// </summary>
        private Coroutine setupItemsGridCoroutine;

        [Header("Paging System")]
        [SerializeField] private TMP_Text pageText;
        [SerializeField] private UnityEngine.UI.Button upButton;
        [SerializeField] private UnityEngine.UI.Button downButton;
        [SerializeField] private RectTransform swipeDetection;

        [Header("Color Panel")]
        [SerializeField] private GameObject colorPanelButton;
        /// <summary>
        /// Driven by the bool parameter "OpenColorPanel".
        /// </summary>
        [SerializeField] private Animator colorMenu;
        /// <summary>
        /// Button i stands for (ColorType)i when Cosmetic_UpdateColorButtons looks up default
        /// materials.
        /// </summary>
        [SerializeField] private UnityEngine.UI.Button[] colorButtons;
        /// <summary>
        /// Built at Awake in the same order as colorButtons.
        /// </summary>
        private Image[] colorButtonFills;
        /// <summary>
        /// The first TextMeshProUGUI under each colour button, in the same order.
        /// Cosmetic_UpdateColorButtons enables or disables each one as a mark.
        /// </summary>
        private TextMeshProUGUI[] colorButtonX;
        
        [Separator("Tutorial Panel", true)]
        [SerializeField] private GameObject[] pages;
        [SerializeField] private MainUIButtonHandler nextPageButton;
        [SerializeField] private MainUIButtonHandler previousPageButton;
        
        [SerializeField] private UnityEngine.UI.Button tutorialCloseButton;
        [SerializeField] private ModularUIButtonHandler closeTutorialButton;
        /// <summary>
        /// Set only when Tutorial_FirstTimeCheck opens the tutorial. Tutorial_SetCompleted does
        /// nothing until it is set.
        /// </summary>
        private bool firstTimeTutorialShown;

        [Separator("Controller", true)]
        [SerializeField] private GamepadNavHelper gamepadNavHelper;
        /// <summary>
        /// Swipe state that Update keeps across frames: isSwiping while the stick is engaged, and
        /// hasSwiped once the pressure reaches the helper's minimum.
        /// </summary>
        private bool isSwiping;
        private bool hasSwiped;
        /// <summary>
        /// The stick reading at the start of the swipe or at the last step. Each swipe is measured
        /// from it.
        /// </summary>
        private Vector3 lastInputPos;
        /// <summary>
        /// After each page or scroll step, Update waits until swipeCooldown reaches
        /// MAX_SWIPE_COOLDOWN before the next step.
        /// </summary>
        private bool inSwipeCooldown;
        private float swipeCooldown;
        private const float MAX_SWIPE_COOLDOWN = 0.25f;
        /// <summary>
        /// Minimum change of the stick reading on one axis, measured from lastInputPos, for a swipe
        /// step to count.
        /// </summary>
        private const int SWIPE_THRESHOLD = 85;
        /// <summary>
        /// When it is not null, OpenPanel adds RStickPressed to its performed and canceled
        /// callbacks and OnDisable removes them.
        /// </summary>
        private InputAction rJoystickAction;
        /// <summary>
        /// Both flags are cleared by Update whenever the joystick controller was held last frame or
        /// the helper's mover is non-zero.
        /// </summary>
        private bool releasedAfterSelecting;
        private bool movedGrid;

        private int currentTab;
        /// <summary>
        /// A copy of the active category's entry. It starts as default, with id None and a null
        /// container.
        /// </summary>
        private SandboxCategoryHandler currentCategoryHandler;
        /// <summary>
        /// The entity whose role and cosmetics the panel edits. FixedUpdate falls back to the local
        /// entity once this one is destroyed.
        /// </summary>
        private PlayableEntity selectTargetEntity;
        /// <summary>
        /// One row per EMapFeature, created on demand and kept; nothing in this class removes rows.
        /// </summary>
        private List<SandboxMapFeatureUI> mapFeatures = new List<SandboxMapFeatureUI>();
        private List<SandboxSabotageUI> sabotageUIs = new List<SandboxSabotageUI>();
        /// <summary>
        /// Handle of the deferred navigation setup, stopped and restarted by
        /// SetupNavigationForCurrentTab and stopped in OnDisable.
        /// </summary>
        private Coroutine controllerSetup;
        #endregion

        #region UNITY FUNCTIONS

        /// <summary>
        /// Wires the controls once and keeps the panel invisible until it is opened. The fixed
        /// indexes assume this inspector order: generalButtons are map, roles, cosmetics, settings
        /// and stop, and roleFactionButtons are aggressor then civilian.
        /// </summary>
        private void Awake()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.Awake - SETUP panel");
            // The panel starts transparent and lets clicks pass through.
            panelCanvasGroup.alpha = 0f;
            panelCanvasGroup.blocksRaycasts = false;

            // Delay before the cosmetic tabs are told to take input; see the delayed call near the
            // end.
            const float DEFAULT_DELAY_IN_SECONDS = 0.5f;
            ModularButtonHelper modularButtonHelper = new ModularButtonHelper(5);

            // General
            modularButtonHelper.SetupButton(generalButtons[0], OpenMapSettings, false, "button_map_settings");
            modularButtonHelper.SetupButton(generalButtons[1], OpenRolePanel, false, "button_role_setup");
            // The lambda reads selectTargetEntity when it is clicked, not at Awake, so it opens
            // cosmetics for whichever entity is selected at that moment.
            modularButtonHelper.SetupButton(generalButtons[2], () => OpenCosmeticsPanel(selectTargetEntity), false, "button_view_cosmetics");
            modularButtonHelper.SetupButton(generalButtons[3], () => GameSettingsHandler.Instance.OpenSettingsPanel(), false, "button_open_settings");
            modularButtonHelper.SetupButton(generalButtons[4], ClosePanel, true, "button_stop_sandbox");
            
            // The checkbox's bool is discarded; ToggleMatchConditions picks the direction from the
            // sandbox state.
            simulateMatchConditionsCheckbox.Initialize(_ => ToggleMatchConditions());

            // Map
            modularButtonHelper.SetupButton(resetTasksButton, RefreshAllTasks, true, "button_stop_sandbox");
            roofVisibilityCheckbox.Initialize(ToggleRoofVisibility);
            fogOfWarCheckbox.Initialize(ToggleFogOfWar);
            
            modularButtonHelper.InitializeCommonButtons();

            // Role Select
            modularButtonHelper.SetupButton(selectRoleButton, RoleSelect_ChangeToRole, true, "button_select_role");
            // Each lambda passes a fixed faction index: 0 for the aggressor list and 1 for
            // civilians.
            modularButtonHelper.SetupButton(roleFactionButtons[0], () => RoleSelect_ChangeRoleSelectFaction(0));
            modularButtonHelper.SetupButton(roleFactionButtons[1], () => RoleSelect_ChangeRoleSelectFaction(1));

            // Cosmetics
            SandboxCosmeticTab[] sandboxTabs = cosmeticTabContainer.GetComponentsInChildren<SandboxCosmeticTab>();
            for (int i = 0; i < sandboxTabs.Length; i++)
            {
                cosmeticTabs.Add(sandboxTabs[i]);
                // A repress can reopen the map settings for a bundle; a new selection rebuilds the
                // grid. Neither handler is removed in OnDestroy.
                cosmeticTabs[i].SubscribeToOnSelectionRepress(Cosmetic_OnTabRepress);
                cosmeticTabs[i].OnTabSelected += Cosmetic_OnTabSelected;
            }
            
            // Has no entity until SetSelectTarget supplies one.
            gooseCosmeticUIHandler.Init(default);
            
            unlockableFilterPanel.Init();
            // OnDestroy unsubscribes it, guarded by a null check.
            unlockableFilterPanel.OnFilterApplied += Cosmetic_OnFilterApplied;
            // Opens and closes the filter panel; the result arrives through OnFilterApplied.
            modularButtonHelper.SetupButton(filterButton, unlockableFilterPanel.ToggleFilterPanel, false, "close_filter");
            
            modularButtonHelper.SetupButton(randomOutfitButton, Cosmetic_SetRandomOutfit);
            
            // Select builds the keyword list lazily, deselect restyles the field, and each value
            // change restarts the debounced search.
            searchInputField.onSelect.AddListener(Cosmetic_OnSearchPromptSelected);
            searchInputField.onDeselect.AddListener(Cosmetic_OnSearchPromptDeselected);
            searchInputField.onValueChanged.AddListener(Cosmetic_OnSearchPromptInput);
            // Runs before any target is set. When connected to a game server it returns at once
            // because selectTargetEntity is still null; offline it takes the entity type from the
            // equipment controller's current role type.
            Cosmetic_ClearSearchInput(false);

            // Color Panel
            colorButtonFills = colorButtons.Select(c => c.GetComponent<Image>()).ToArray();
            colorButtonX = colorButtons.Select(c => c.GetComponentInChildren<TextMeshProUGUI>()).ToArray();

            // Tutorial
            closeTutorialButton.button.onClick.AddListener(ClosePanel);

            // After DEFAULT_DELAY_IN_SECONDS, each remaining tab gets HandleInputHere. The Unity
            // null check skips tabs destroyed in the meantime.
            DOVirtual.DelayedCall(DEFAULT_DELAY_IN_SECONDS, () =>
            {
                for (int i = 0; i < cosmeticTabs.Count; i++)
                {
                    if (!cosmeticTabs[i]) continue;

                    cosmeticTabs[i].HandleInputHere();
                }
            });

            // The templates stay hidden; only the copies made by CheckForMapSpecificPages are
            // shown.
            destructionPage.gameObject.SetActive(false);
            wheelOfEffectsPage.gameObject.SetActive(false);
        }

        protected void OnDestroy()
        {
            // The Unity null check covers an animator that was destroyed before this component.
            if (panelAnimator)
            {
                panelAnimator.StopPlayback();
            }
            
            if (unlockableFilterPanel)
            {
                // Balances the subscription made in Awake, so a filter panel that outlives this
                // object no longer calls into it.
                unlockableFilterPanel.OnFilterApplied -= Cosmetic_OnFilterApplied;
            }
        }

        protected void OnEnable()
        {
            // Static flag shared with SandboxSandboxSettingsHandler. It is true exactly while this
            // component is enabled, and OnDisable clears it.
            SandboxSandboxSettingsHandler.inSandboxSettings = true;
        }
        
        // Anything that might be assigned or unassigned, please check by null if destroyed
        protected void OnDisable()
        {
            // Cleared first, so other code sees the panel as closed before the cleanup below runs.
            SandboxSandboxSettingsHandler.inSandboxSettings = false;
            
            // Turns the Select-type modular buttons back on.
            CommonUIHelper.EnableModularButtonHandlers(ModularButtonType.Select, true);
            
            if (destructionUI)
            {
                // Sends a pointer exit with no event data to the destruction page, if that page
                // was spawned.
                destructionUI.HandlePointerExit(null);
            }
            
            if (gamepadNavHelper)
            {
                EnableGamepadNavigation(false);
                
                // Gives the joystick controller back the helper's own swipe area and mover,
                // replacing the scroll-rect binding made in OpenPanel and in navigation setup.
                if (gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.gameObject.activeInHierarchy)
                {
                    gamepadNavHelper.joystickController.Init(gamepadNavHelper.swipeArea, gamepadNavHelper.mover);
                }
                
                if (rJoystickAction != null)
                {
                    // Removes the callbacks that OpenPanel added; the action itself is left
                    // enabled.
                    rJoystickAction.performed -= RStickPressed;
                    rJoystickAction.canceled -= RStickPressed;
                    rJoystickAction.Enable();
                }

                if (SandboxSandboxSettingsHandler.Instance)
                {
                    // The key-bind guide is hidden only while both sandbox singletons exist.
                    if (GameGuideKeyBinding.Instance)
                    {
                        GameGuideKeyBinding.Instance.HideKeyBindGuide();
                    }
                }
            }

            // These coroutines run on the bridge singleton, not on this component, so disabling
            // this object does not stop them; they are stopped here. Instance may already be gone
            // at shutdown, hence the ?. calls.
            if (controllerSetup != null)
            {
                CoroutineBridgeHandler.Instance?.StopRoutine(controllerSetup);
                controllerSetup = null;
            }

            if (setupItemsGridCoroutine != null)
            {
                CoroutineBridgeHandler.Instance?.StopRoutine(setupItemsGridCoroutine);
                setupItemsGridCoroutine = null;
            }

            if (searchCoroutine != null)
            {
                CoroutineBridgeHandler.Instance?.StopRoutine(searchCoroutine);
            }
        }

        /// <summary>
        /// Handles right-stick paging and selection on a gamepad, while one is connected.
        /// </summary>
        protected void Update()
        {
            // Controller support (eh, just ps controller or xbox or whatever controllers are compatible on android/ios/steam deck)
            if (gamepadNavHelper && Gamepad.current != null)
            {
                // Starts from the raw right-stick y. When a joystick controller is present, its
                // own Pressure value replaces the stick value.
                float Pressure = Gamepad.current.rightStick.value.y;
                if (gamepadNavHelper.joystickController)
                {
                    Pressure = gamepadNavHelper.joystickController.Pressure;
                }
                
                // A swipe opens on a fresh right-stick down press, or when the joystick
                // controller's button is down with pressure above 0.25.
                const float ACCEPTABLE_PRESSURE = 0.25f;
                if ((Gamepad.current.rightStick.down.wasPressedThisFrame && !isSwiping) || (gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.IButtonDown() && Pressure > ACCEPTABLE_PRESSURE))
                {
                    isSwiping = true;
                    // Stores the reading as the swipe origin; the steps below measure the change
                    // from it.
                    lastInputPos = Gamepad.current.rightStick.ReadValue();

                    // Raycasts at the screen centre and activates the ModularUIButtonHandler on
                    // the first hit, so the press acts on whatever lies in the middle of the
                    // screen.
                    Vector3 screenPos = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                    PointerEventData pointerData = new PointerEventData(EventSystem.current)
                    {
                        position = screenPos
                    };

                    List<RaycastResult> results = new List<RaycastResult>();
                    EventSystem.current.RaycastAll(pointerData, results);

                    // With no hit, Update ends here, which also skips the cosmetics colour pass
                    // below for this frame.
                    if (results.Count != 0)
                    {
                        ModularUIButtonHandler uiButton = results[0].gameObject.GetComponent<ModularUIButtonHandler>();
                        if (uiButton != null)
                        {
                            uiButton.HandleInputHere(false);
                        }
                    }
                    else
                    {
                        DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.RStickDown - RStickDown, no result found. isSwiping {isSwiping} hasSwiped {hasSwiped}. nothing found.");
                        return;
                    }
                }
                else if (isSwiping)
                {
                    isSwiping = false;
                    inSwipeCooldown = false;
                    swipeCooldown = 0f;
                }
                else
                {
                    // When the controller was held last frame or the helper's mover is non-zero,
                    // both selection flags are cleared.
                    if ((gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.heldLastFrame) || gamepadNavHelper.mover.y != 0 || gamepadNavHelper.mover.x != 0)
                    {
                        DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Update - Standard update");
                        releasedAfterSelecting = false;
                        movedGrid = false;
                    }
                }

                if (isSwiping)
                {
                    // The cooldown adds frame time; at 60 fps, 0.25 s takes 15 frames. Until it
                    // ends, Update returns early, which also skips the cosmetics pass.
                    if (inSwipeCooldown)
                    {
                        swipeCooldown += Time.deltaTime;
                        if (swipeCooldown >= MAX_SWIPE_COOLDOWN)
                        {
                            inSwipeCooldown = false;
                            swipeCooldown = 0f;
                        }
                        else
                        {
                            return;
                        }
                    }

                    if (hasSwiped)
                    {
                        // With low pressure, no vertical mover and no controller button, the swipe
                        // ends before any vertical step.
                        if ((Pressure < gamepadNavHelper.minPressureToSwipe  && gamepadNavHelper.mover.y == 0) && (!gamepadNavHelper.joystickController || !gamepadNavHelper.joystickController.IButtonDown()))
                        {
                            isSwiping = false;
                            return;
                        }
                        
                        // A positive value means the stick reading fell since lastInputPos, that
                        // is, it moved down.
                        float swipeDirection = lastInputPos.y - Gamepad.current.rightStick.ReadValue().y;
                        if (Mathf.Abs(swipeDirection) > SWIPE_THRESHOLD)
                        {
                            // A direction counts only if yScrollDirection allows it: Down allows
                            // down, Up allows up, and Both allows either.
                            bool down = swipeDirection > 0 && (gamepadNavHelper.yScrollDirection == EScrollDirection.Down || gamepadNavHelper.yScrollDirection == EScrollDirection.Both);
                            bool up = swipeDirection < 0 && (gamepadNavHelper.yScrollDirection == EScrollDirection.Up || gamepadNavHelper.yScrollDirection == EScrollDirection.Both);

                            if (down || up)
                            {
                                // Moves the origin to the current reading and starts the cooldown,
                                // so one long push gives at most one step per 0.25 s.
                                lastInputPos = Gamepad.current.rightStick.ReadValue();
                                inSwipeCooldown = true;

                                // The up flag is passed as the "down" argument, so an upward swipe
                                // moves to the next page and a downward swipe to the previous one.
                                Cosmetic_SwitchToNextPageInGrid(up);
                            }
                        }

                        // The same release test as above, but checking the horizontal mover.
                        if ((Pressure < gamepadNavHelper.minPressureToSwipe  && gamepadNavHelper.mover.x == 0) && (!gamepadNavHelper.joystickController || !gamepadNavHelper.joystickController.IButtonDown()))
                        {
                            isSwiping = false;
                            return;
                        }
                        
                        // A negative value means the stick moved right. Right swipes need
                        // xScrollDirection Down or Both, and left swipes need Up or Both.
                        swipeDirection = lastInputPos.x - Gamepad.current.rightStick.ReadValue().x;
                        if (Mathf.Abs(swipeDirection) > SWIPE_THRESHOLD)
                        {
                            bool swipeRight = swipeDirection < 0 && (gamepadNavHelper.xScrollDirection == EScrollDirection.Down || gamepadNavHelper.xScrollDirection == EScrollDirection.Both);
                            bool swipeLeft = swipeDirection > 0 && (gamepadNavHelper.xScrollDirection == EScrollDirection.Up || gamepadNavHelper.xScrollDirection == EScrollDirection.Both);

                            if (swipeRight || swipeLeft)
                            {
                                // A right swipe gives -1, moving the map content 110 units left; a
                                // left swipe moves it 110 units right. The content is moved
                                // directly, not through the scroll rect's velocity.
                                int direction = swipeRight ? -1 : 1;
                                
                                lastInputPos = Gamepad.current.rightStick.ReadValue();
                                inSwipeCooldown = true;

                                mapScrollRect.content.anchoredPosition += new Vector2(110 * direction, 0);
                            }
                        }

                        // Middle Ground
                        if (Pressure < gamepadNavHelper.minPressureToSwipe && (!gamepadNavHelper.joystickController || !gamepadNavHelper.joystickController.IButtonDown())) 
                        {
                            isSwiping = false;
                        }
                    }
                    else
                    {
                        // Enough pressure to start swiping
                        if (Pressure >= gamepadNavHelper.minPressureToSwipe || (gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.IButtonDown()))
                        {
                            hasSwiped = true;
                        }
                    }
                }
            }
            
            // Cosmetics
            {
                // Advances the colour-cycle timer of each non-empty selection and wraps it with %
                // 16. For example, 15.99 plus a 0.02 s frame gives 0.01. The loop runs over a copy
                // of the key list.
                List<string> keys = new List<string>(GameSettingsHandler.SandboxUserSettings.unlockableSelected.Keys);
                for (int i = 0; i < keys.Count; i++)
                {
                    if (GameSettingsHandler.SandboxUserSettings.unlockableSelected[keys[i]].EmptyStringId)
                        continue;

                    GameSettingsHandler.SandboxUserSettings.unlockableSelected[keys[i]].timer += Time.deltaTime;
                    GameSettingsHandler.SandboxUserSettings.unlockableSelected[keys[i]].timer %= 16; // RGB
                }
                
                // For each grid item with a live prefab, finds the first non-empty selection whose
                // skin material equals the prefab's colour material. It replays that selection's
                // colour type and timer on the prefab and on each of its extensions, then stops at
                // that match.
                if (customizeUnlockables != null)
                {
                    keys = new List<string>(customizeUnlockables.Keys);
                    for (int i = 0; i < keys.Count; i++)
                    {
                        if (!customizeUnlockables[keys[i]] || !customizeUnlockables[keys[i]].unlockablePrefab)
                        {
                            continue;
                        }
                        
                        foreach(var unlockableSelected in GameSettingsHandler.SandboxUserSettings.unlockableSelected)
                        {
                            if (unlockableSelected.Value.EmptyStringId) continue;

                            if (EquipmentController.GetSkinMaterial(unlockableSelected.Value.selected) == customizeUnlockables[keys[i]].unlockablePrefab.colorController.material)
                            {
                                ColorType c = unlockableSelected.Value.colorType;
                                float timer = unlockableSelected.Value.timer;

                                customizeUnlockables[keys[i]].unlockablePrefab.colorController.InitializeSetup(c, timer, true);
                                foreach(var unlockable in customizeUnlockables[keys[i]].unlockablePrefab.unlockableExtension)
                                {
                                    unlockable.cosmeticSandboxUnlockable.colorController.InitializeSetup(c, timer, true);
                                }
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>A target that is gone (destroyed) leaves the panel on the local player.</summary>
        protected void FixedUpdate()
        {
            // "is not null" tests the C# reference, while "== null" uses Unity's overload.
            // Together they are true only for an object that has been destroyed but is still
            // referenced.
            if (selectTargetEntity is not null && selectTargetEntity == null)
                SetSelectTarget(Managers.PlayerManager.LocalEntity);
        }
        #endregion
        
        #region CATERGORY HANDLERS

        public void OnStartGame()
        {
            // Starting a game closes the panel through the same path as the stop button, including
            // the answer to the sandbox prompt.
            ClosePanel();
        }
        
        /// <summary>
        /// Picks the starting category: Roles when slots can be occupied, General otherwise.
        /// ChangeSelectedCategory skips the switch when that category's page is already showing.
        /// </summary>
        public void Init()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.Init");

            SandboxSandboxSettingsHandler sandboxSettingsHandler = SandboxSandboxSettingsHandler.Instance;
            if (sandboxSettingsHandler.canOccupySlots)
            {
                ChangeSelectedCategory(GetCategoryHandler(ESandboxCategory.Roles));
            }
            else
            {
                ChangeSelectedCategory(GetCategoryHandler(ESandboxCategory.General));
            }
        }
        
        /// <summary>
        /// Order matters here. The target is set before Init, because Init's switch to Roles builds
        /// the role grid from selectTargetEntity. The scroll content is reset to the origin before
        /// the joystick controller is bound to it.
        /// </summary>
        public void OpenPanel()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenPanel");

            GameMaster gameMaster = GameMaster.Instance;
            PlayableEntity localPlayerEntity = gameMaster.localPlayerEntity;

            // We are hosting
            if (SandboxSandboxSettingsHandler.Instance.isStandAloneSandbox)
            {
                SetSelectTarget(localPlayerEntity);
            }
            else
            {
                SetSelectTarget(localPlayerEntity);
            }
            
            Init();
        
            // Opening always starts the map page at the top, with no leftover scroll velocity.
            mapScrollRect.content.anchoredPosition = Vector2.zero;
            mapScrollRect.velocity = Vector2.zero;
            
            settingsContainer.SetActive(true);
            panelAnimator.enabled = true;
            
            if (gamepadNavHelper)
            {
                // Turns off the RectMask2D on the gamepad helper's viewport. Each category switch
                // turns the map viewport's mask back on.
                gamepadNavHelper.scrollRect.viewport.GetComponent<RectMask2D>().enabled = false;
                EnableGamepadNavigation(true);
                if (gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.gameObject.activeInHierarchy)
                {
                    // Binds the joystick controller to the map scroll area; OnDisable gives it
                    // back the helper's own area.
                    gamepadNavHelper.joystickController.Init(mapScrollRect.viewport, mapScrollRect.content.GetComponent<RectTransform>());
                    mapScrollRect.content.localPosition = Vector3.zero;
                }
            }

            if (rJoystickAction != null)
            {
                // Both performed and canceled go to RStickPressed, which acts only on a reading of
                // exactly 1.
                rJoystickAction.performed += RStickPressed;
                rJoystickAction.canceled += RStickPressed;
                rJoystickAction.Enable();
            }
            
            // Runs on the bridge singleton and waits a frame before reading the tutorial flag, so
            // the category chosen above has been applied.
            CoroutineBridgeHandler.Instance.StartCoroutine(Tutorial_FirstTimeCheck());
            
            // Carousel buttons are turned off while the panel is open; ClosePanel turns them back
            // on.
            CommonUIHelper.EnableModularButtonHandlers(ModularButtonType.Carousel, false);

            // When the audio sub-handler is absent, the clip is played directly; the other sound
            // calls in this class follow the same pattern.
            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.OptionSelectedPanelSound();
            }
            else
            {
                AudioManager.PlaySound(AudioClipHandler.Instance.optionSelectedPanelSound);
            }
        }

        /// <summary>The cosmetics' tabs show on the cosmetics' category only.</summary>
        private void EnablePlayerTabs(ESandboxCategory selectTab)
        {
            if (cosmeticTabContainer != null)
                cosmeticTabContainer.SetActive(selectTab == ESandboxCategory.Cosmetics);
        }
        
        /// <summary>
        /// Returns the first entry with a matching id. With no match it returns default, whose
        /// container is null, so a caller that uses .container needs an entry for every id it asks
        /// for.
        /// </summary>
        public SandboxCategoryHandler GetCategoryHandler(ESandboxCategory id)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.GetCategoryHandler {id}");
            for (int i = 0; i < categoryHandlers.Count; i++)
            {
                if (categoryHandlers[i].id == id)
                {
                    return categoryHandlers[i];
                }
            }
            return default;
        }
        
        /// <summary>
        /// Ends the sandbox prompt and closes the panel. A standalone sandbox, or a host with
        /// nobody prompted, answers the settings itself. Anyone else leaves setup mode and sends
        /// the "no" answer. The close trigger and button restore follow in every case.
        /// </summary>
        public void ClosePanel()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.ClosePanel");

            GameMaster gameMaster = GameMaster.Instance;
            PlayableEntity localPlayerEntity = gameMaster.localPlayerEntity;
            SandboxSandboxSettingsHandler sandboxSettings = SandboxSandboxSettingsHandler.Instance;
            
            if (SandboxSandboxSettingsHandler.Instance.isStandAloneSandbox)
            {
                sandboxSettings.AnswerEntitySettings();
            }
            else
            {
                // True only for a host whose numberOfPeoplePrompted is 0. A host with one or more
                // prompted players takes the same "no" path as a client.
                bool leavingSelfSolo = localPlayerEntity.localEntity.thisPlayerIsHost && SandboxSandboxSettingsHandler.Instance.numberOfPeoplePrompted == 0;
                if (leavingSelfSolo)
                {
                    sandboxSettings.AnswerEntitySettings();
                }
                else
                {
                    localPlayerEntity.localEntity.thisPlayerSetupSandboxMode = false;
                    localPlayerEntity.localEntity.sandboxPlayerStates.PromptEntityNoButton();
                }
            }
            
            // nameof gives the string "ClosePanel", so the animator trigger has to keep that exact
            // name.
            panelAnimator.SetTrigger(nameof(ClosePanel));

            // Online play brings back both kinds of modular button. Local focus, or a missing
            // GameMaster, brings back only the carousel buttons disabled on open.
            if (GameMaster.Instance && !GameMaster.Instance.IsLocalGameFocus)
            {
                CommonUIHelper.EnableModularButtonHandlers(ModularButtonType.Both, true);
            }
            else
            {
                CommonUIHelper.EnableModularButtonHandlers(ModularButtonType.Carousel, true);
            }

            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.CloseOptionPanel(true);
            }
        }

        public bool IsPanelOpen()
        {
            // True while the animator's base layer is in a state named "alpha". nameof yields the
            // member name, not the canvas group's current value.
            return panelAnimator.GetCurrentAnimatorStateInfo(0).IsName(nameof(panelCanvasGroup.alpha));
        }

        /// <summary>
        /// Skips the switch only when the same id is asked for and its page is already active.
        /// Asking for the current category after its page was hidden runs the full switch again.
        /// </summary>
        public void ChangeSelectedCategory(SandboxCategoryHandler category)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.ChangeSelectedCategory this: {category.id}, currentCategoryHandler: {currentCategoryHandler.id}");
            if (currentCategoryHandler.id == category.id && currentCategoryHandler.container.activeSelf)
            {
                DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.ChangeSelectedCategory - Already active, skipping");
                return;
            }
            
            Internal_ChangeSelectedCategory(category);
        }

        /// <summary>
        /// Shows every entry whose id matches and hides the rest, then runs per-category extras.
        /// Roles rebuilds the role grid and may show the page arrows, Tutorial turns the map mask
        /// off, and any other category clears the gamepad selection. Navigation setup and cosmetic
        /// tab visibility follow in every case.
        /// </summary>
        private void Internal_ChangeSelectedCategory(SandboxCategoryHandler category)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.Internal_ChangeSelectedCategory");
            // Enable new category, disable old
            for (int i = 0; i < categoryHandlers.Count; i++)
            {
                SandboxCategoryHandler targetCategory = categoryHandlers[i];
                DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.Internal_ChangeSelectedCategory, targetCategory.id: {targetCategory.id}");
                bool isCategory = targetCategory.id == category.id;
                targetCategory.container.SetActive(isCategory);
                
                DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.Internal_ChangeSelectedCategory, targetCategory.id: {targetCategory.id}, isCategory: {isCategory}");
            }
            
            currentCategoryHandler = category;
            
            // The mask is turned back on at every switch; the Tutorial branch below turns it off
            // again.
            mapScrollRect.viewport.GetComponent<RectMask2D>().enabled = true;

            SandboxSandboxSettingsHandler sandboxSettingsHandler = SandboxSandboxSettingsHandler.Instance;
            if (currentCategoryHandler.id == ESandboxCategory.Roles)
            {
                // The grid is built from the current selectTargetEntity; a target set after this
                // call does not rebuild it.
                PopulateRoleSelectContainer();

                if (sandboxSettingsHandler.canOccupySlots)
                {
                    // The page arrows show only with more than one free slot: 2 free slots show
                    // both, 1 hides both. When slots cannot be occupied they keep their previous
                    // state.
                    nextPageButton.gameObject.SetActive(sandboxSettingsHandler.freePlayerSlots.Count > 1);
                    previousPageButton.gameObject.SetActive(sandboxSettingsHandler.freePlayerSlots.Count > 1);
                }
            }
            else if (currentCategoryHandler.id == ESandboxCategory.Tutorial)
            {
                mapScrollRect.viewport.GetComponent<RectMask2D>().enabled = false;
            }
            else
            {
                RemoveGamepadNavigation();
            }
            
            // The rebuild waits a frame inside its coroutine, so the pages activated above are
            // live when it runs.
            SetupNavigationForCurrentTab();
            
            // Called last, after currentCategoryHandler is updated, so the cosmetic tabs follow
            // the new category.
            EnablePlayerTabs(currentCategoryHandler.id);
        }

        /// <summary>
        /// Instantiates a content page under mapContentParent and makes it the map scroll's
        /// content, placed at the origin with no velocity. The previous content object stays in the
        /// hierarchy; only the scroll reference moves.
        /// </summary>
        public Transform CreateNewContent(Transform contentPrefab)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.CreateNewContent");
            Transform newContent = Instantiate(contentPrefab, mapContentParent);
            
            mapScrollRect.content = newContent.GetComponent<RectTransform>();
            mapScrollRect.velocity = Vector2.zero;
            mapScrollRect.content.anchoredPosition = Vector2.zero;
            
            return newContent;
        }

        /// <summary>
        /// Ignores a null or destroyed entity. Otherwise it hides the current banner and card
        /// previews and adds one fresh active copy of each, so both holders grow by one child per
        /// call. It then points the goose preview at the new entity and resets the search field and
        /// helper labels for it.
        /// </summary>
        private void SetSelectTarget(PlayableEntity _playableEntity)
        {
            if (!_playableEntity)
            {
                DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.SetSelectTarget - PlayableEntity is null");
                return;
            }

            DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.SetSelectTarget - uniqueId {_playableEntity.UserID} selectTargetEntity {(selectTargetEntity == null ? null : selectTargetEntity.UserID)}");
            for (int i = 0; i < gooseBannerUnlockableHolder.childCount; i++)
            {
                GameObject turnOnBannerObj = gooseBannerUnlockableHolder.GetChild(i).gameObject;
                turnOnBannerObj.SetActive(false);
            }
            GameObject generateGooseBanner = Instantiate(gooseBannerUnlockableObj, gooseBannerUnlockableHolder);
            generateGooseBanner.SetActive(true);
            
            for (int i = 0; i < gooseCardUnlockableHolder.childCount; i++)
            {
                GameObject turnOnCardObj = gooseCardUnlockableHolder.GetChild(i).gameObject;
                turnOnCardObj.SetActive(false);
            }
            GameObject generateGooseCard = Instantiate(gooseCardUnlockableObj, gooseCardUnlockableHolder);
            generateGooseCard.SetActive(true);
            
            selectTargetEntity = _playableEntity;
            gooseCosmeticUIHandler.Init(selectTargetEntity);
            // Passing false keeps any typed text for aggressor targets. Other targets get the
            // search text set to their role name, which narrows the grid to that keyword.
            Cosmetic_ClearSearchInput(false);
            Cosmetic_SetHelpersFromCurrentTab();
        }

        #endregion

        #region GENERAL HANDLERS

        /// <summary>
        /// Hides every page, shows Map, then asks ChangeSelectedCategory. When Map is already the
        /// current category, that call returns early because its page is active; otherwise the full
        /// switch runs.
        /// </summary>
        public void OpenMapSettings()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenMapSettings");
        
            foreach(SandboxCategoryHandler categoryHandler in categoryHandlers)
            {
                categoryHandler.container.SetActive(false);
            }
        
            SandboxCategoryHandler map = GetCategoryHandler(ESandboxCategory.Map);
            map.container.SetActive(true);
            ChangeSelectedCategory(map);
        }
        
        public void OpenGeneralPanel()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenGeneralPanel");
            
            SandboxCategoryHandler general = GetCategoryHandler(ESandboxCategory.General);
            ChangeSelectedCategory(general);
        }

        /// <summary>
        /// Reopens the role page for the entity already selected.
        /// </summary>
        public void OpenRolePanel()
        {
            OpenRolePanel(selectTargetEntity);
        }
        
        /// <summary>
        /// The category switch runs before the target is set. The role grid it builds therefore
        /// marks the role of the entity selected before this call, and SetSelectTarget does not
        /// rebuild it.
        /// </summary>
        public void OpenRolePanel(PlayableEntity _playableEntity)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenRolePanel");

            SandboxCategoryHandler roles = GetCategoryHandler(ESandboxCategory.Roles);
            ChangeSelectedCategory(roles);
            SetSelectTarget(_playableEntity);
        }

        /// <summary>
        /// Same order as the role page: switch to Cosmetics first, then set the target, which
        /// refreshes the search field and helper labels.
        /// </summary>
        public void OpenCosmeticsPanel(PlayableEntity _playableEntity)
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenCosmeticsPanel");
            
            SandboxCategoryHandler cosmetics = GetCategoryHandler(ESandboxCategory.Cosmetics);
            ChangeSelectedCategory(cosmetics);
            SetSelectTarget(_playableEntity);
        }

        /// <summary>
        /// Hides all pages, shows Tutorial and switches to it. It then calls Tutorial_SetCompleted,
        /// which writes the completion pref only if the first-time check opened the tutorial, and
        /// finally turns the map mask off.
        /// </summary>
        public void OpenTutorialPanel()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenTutorialPanel");
            
            foreach(SandboxCategoryHandler categoryHandler in categoryHandlers)
            {
                categoryHandler.container.SetActive(false);
            }
            
            SandboxCategoryHandler tutorial = GetCategoryHandler(ESandboxCategory.Tutorial);
            tutorial.container.SetActive(true);
            ChangeSelectedCategory(tutorial);

            Tutorial_SetCompleted();
            mapScrollRect.viewport.GetComponent<RectMask2D>().enabled = false;
        }

        public void OpenLobbySettingsPanel()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.OpenLobbySettingsPanel");
            // Only rebuilds gamepad navigation; no category changes here.
            SetupNavigationForCurrentTab();
        }

        /// <summary>
        /// Resets only where this side owns the map: always under local game focus, and online only
        /// for the host, which also refreshes the lobby's network id list. A connected client does
        /// nothing.
        /// </summary>
        public void ResetMap()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.ResetMap. Attempt to reset the map");
            
            if (GameMaster.Instance.IsLocalGameFocus)
            {
                GameMaster.Instance.ResetMap();
            }
            else if (GameManager.ConnectedToGameServer && GameMaster.Instance.localPlayerIsHost)
            {
                GameMaster.Instance.ResetMap();
                GameManager.Instance.LobbyRefreshNetworkIDList();
            }
        }

        /// <summary>
        /// Runs under local game focus or for the host; any other client does nothing.
        /// </summary>
        public void CallEmergencyMeeting()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.CallEmergencyMeeting");
            
            if (GameMaster.Instance.IsLocalGameFocus)
            {
                GameMaster.Instance.CallEmergencyMeeting();
            }
            else if (GameMaster.Instance.localPlayerIsHost)
            {
                GameMaster.Instance.CallEmergencyMeeting();
            }
        }

        /// <summary>
        /// Allowed under local game focus, or when the local entity is an aggressor.
        /// </summary>
        public void RespawnAllEntities()
        {
            DebugLogger.LogString($"[{DateTime.Now}] SandboxSettingHandler.RespawnAllEntities localPlayerEntity.isAggressor: {GameMaster.Instance.localPlayerEntity.isAggressor}");
            if (GameMaster.Instance.IsLocalGameFocus || GameMaster.Instance.localPlayerEntity.isAggressor)
            {
                GameMaster.Instance.RespawnAllEntities();
            }
        }

        /// <summary>
        /// Sets the match-conditions checkbox, the reset-tasks button and wheel scrolling of the
        /// map page from one test: whether the local sandbox state is Answering. Outside Answering,
        /// the scroll sensitivity becomes 0, so the mouse wheel no longer scrolls the map page.
        /// </summary>
        public void DisableAllUIElements()
        {
            bool playableEntityEnabledUi = GameMaster.Instance.localPlayerEntity.localEntity.sandboxPlayerStates.sandboxState == ESandboxState.Answering;
            
            simulateMatchConditionsCheckbox.InitializeWithValue(playableEntityEnabledUi, true);
            
            bool enableSetup = playableEntityEnabledUi;
            resetTasksButton.SetActiveMainObject(enableSetup, false);
            
            const float ENABLED_SCROLL_SENSITIVITY = 50f;
            float scrollWheelSensitivity = enableSetup ? ENABLED_SCROLL_SENSITIVITY : 0f;
            mapScrollRect.scrollSensitivity = scrollWheelSensitivity;
        }

        public void OpenChangeMapPanel()
        {
            if (GameManager.ConnectedToGameServer && !SandboxSandboxSettingsHandler.Instance.canOccupySlots) return;
        
            OpenGeneralPanel();
        }

        /// <summary>
        /// Picks the direction from state, not from the checkbox: any state other than Locked
        /// enables match conditions, and Locked disables them. The direct cast throws
        /// InvalidCastException if the local entity is not an OwnedPlayerController.
        /// </summary>
        public void ToggleMatchConditions()
        {
            LocalPlayerEntity localEntity = (LocalPlayerEntity)GameMaster.Instance.localPlayerEntity;
            if (localEntity == null || localEntity.localEntity == null || localEntity.localEntity.sandboxPlayerStates == null) return;

            if (localEntity.localEntity.sandboxPlayerStates.sandboxState != ESandboxState.Locked)
            {
                localEntity.localEntity.sandboxPlayerStates.PromptEntityEnablesMatchConditions();
            }
            else
            {
                localEntity.localEntity.sandboxPlayerStates.PromptEntityDisablesMatchConditions();
            }
        }
        
        /// <summary>
        /// Mirrors a value decided elsewhere onto the checkbox without going through
        /// ToggleMatchConditions.
        /// </summary>
        public void SyncToggleMatchConditions(bool value)
        {
            if (simulateMatchConditionsCheckbox)
            {
                simulateMatchConditionsCheckbox.SyncToggle(value);
            }
        }

        /// <summary>
        /// Ignored for a connected player in the Idle state. Otherwise it plays the apply sound
        /// and, where this side may change tasks (local focus, standalone sandbox or host),
        /// recomputes excluded tasks from the map features, resets the active tasks and refreshes
        /// the local entity. A connected non-host client hears the sound but changes nothing.
        /// </summary>
        public void RefreshAllTasks()
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RefreshAllTasks");
            if (GameManager.ConnectedToGameServer && GameMaster.Instance.localPlayerEntity.localEntity.sandboxPlayerStates.sandboxState == ESandboxState.Idle)
            {
                return;
            }

            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.ApplyButtonSound();
            }
            else
            {
                AudioManager.PlaySound(AudioClipHandler.Instance.applyButtonSound);
            }

            if (GameMaster.Instance.IsLocalGameFocus)
            {
                // Refresh Local Tasks
                RefreshExcludedTasks();
                MapManager.Instance.ResetActiveTasks();
                
                LocalPlayerEntity localEntity = (LocalPlayerEntity)GameMaster.Instance.localPlayerEntity;
                localEntity.PreRefreshEntity();
            }
            else
            {
                LocalPlayerEntity localEntity = (LocalPlayerEntity)GameMaster.Instance.localPlayerEntity;
                
                if (SandboxSandboxSettingsHandler.Instance.isStandAloneSandbox)
                {
                    RefreshExcludedTasks();
                    MapManager.Instance.ResetActiveTasks();
                    
                    localEntity.PreRefreshEntity();
                }
                else
                {
                    // When connected as host
                    if (GameMaster.Instance.localPlayerEntity.isLocalPlayerHost)
                    {
                        RefreshExcludedTasks();
                        MapManager.Instance.ResetActiveTasks();
                        
                        localEntity.PreRefreshEntity();
                    }
                }
            }
        }

        public void ToggleRoofVisibility(bool enable)
        {
            PlayableEntity playableEntity = GameMaster.Instance.localPlayerEntity;
            
            // A missing localEntity counts as not Idle, so the toggle goes ahead.
            bool isInactiveLocalState = playableEntity.localEntity && playableEntity.localEntity.sandboxPlayerStates.sandboxState == ESandboxState.Idle;
            bool isSandboxPlayer = playableEntity.isSandboxPlayer;

            if (isSandboxPlayer == false || isInactiveLocalState)
            {
                return;
            }

            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.ApplyButtonSound();
            }
            else
            {
                AudioManager.PlaySound(AudioClipHandler.Instance.applyButtonSound);
            }

            SandboxSandboxSettingsHandler.Instance.toggleMatchConditions = enable;
            
            bool isConnectedToHost = GameManager.ConnectedToGameServer;
            bool isHost = GameMaster.Instance.localPlayerIsHost;
            // Offline or as host, the roof state is applied to the local entity directly; a
            // connected client sends the change through its sandbox player states instead.
            if (isConnectedToHost == false || isHost)
            {
                GameMaster.Instance.localPlayerEntity.roofIsInHiddenState = enable;
                GameMaster.Instance.localPlayerEntity.UpdateRoofVisibility();
            }
            else
            {
                playableEntity.localEntity.sandboxPlayerStates.ToggleRoofVisibility(enable);
            }
        }

        public void ToggleFogOfWar(bool enable)
        {
            // The sound plays before the client check, so a connected non-host client hears it
            // even though it then returns without changes.
            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.ApplyButtonSound();
            }
            else
            {
                AudioManager.PlaySound(AudioClipHandler.Instance.applyButtonSound);
            }

            bool isConnectedToHost = GameManager.ConnectedToGameServer;
            bool isHost = GameMaster.Instance.localPlayerIsHost;
            
            // Client in lobby
            if (isConnectedToHost && isHost == false)
            {
                return;
            }

            if (enable)
            {
                // Turning fog on is a state step that depends on the current task state. Prompt
                // moves to Start and raises VisibilityChanged, Break looks at the previous state,
                // and any other state breaks visibility.
                switch (GameMaster.Instance.localPlayerEntity.taskChecker.currentTaskState)
                {
                    // Starting from hidden
                    case ETaskState.Prompt:
                    {
                        // Turn on Visible
                        GameMaster.Instance.localPlayerEntity.taskChecker.currentTaskState = ETaskState.Start;
                        GameMaster.Instance.localPlayerEntity.VisibilityChanged();
                        break;
                    }
                    // Turning off fog while hidden
                    case ETaskState.Break:
                    {
                        // pTaskState is read here as the state before Break. Idle breaks
                        // visibility, another Break removes the hidden state, and anything else
                        // raises VisibilityChanged again.
                        switch (GameMaster.Instance.localPlayerEntity.taskChecker.pTaskState)
                        {
                            // Error but turn off
                            case ETaskState.Idle:
                            {
                                GameMaster.Instance.localPlayerEntity.taskChecker.BreakVisibility();
                                break;
                            }
                            // Remove Hidden State
                            case ETaskState.Break:
                            {
                                GameMaster.Instance.localPlayerEntity.RemoveHiddenState();
                                break;
                            }
                            // Exit out of break and go back to hidden
                            default:
                            {
                                GameMaster.Instance.localPlayerEntity.VisibilityChanged();
                                break;
                            }
                        }
                        
                    
                        break;
                    }
                    // Break while in hidden, or turn off hidden
                    default:
                    {
                        GameMaster.Instance.localPlayerEntity.taskChecker.BreakVisibility();
                        break;
                    }
                }
            }
            else
            {
                // break while in hidden, or turn off hidden
                GameMaster.Instance.localPlayerEntity.taskChecker.VisibilityChange(false);
            }
        }

        /// <summary>
        /// Returns the existing row for a feature, or creates, initialises and keeps a new one. It
        /// always returns a row, so a lookup for a feature not yet shown adds that row to the map
        /// page.
        /// </summary>
        public SandboxMapFeatureUI GetSandboxMapFeatureUI(EMapFeature mapFeature)
        {
            for (int i = 0; i < mapFeatures.Count; i++)
            {
                if (mapFeatures[i].GetFeature() == mapFeature)
                {
                    return mapFeatures[i];
                }
            }
            
            SandboxMapFeatureUI sandboxMapFeatureUI = Instantiate(mapFeaturePrefab, mapFeatureContainer);
            sandboxMapFeatureUI.Init(mapFeature);
            mapFeatures.Add(sandboxMapFeatureUI);
            return sandboxMapFeatureUI;
        }

        /// <summary>
        /// Pushes the flag to every sabotage row, refreshes tasks locally where this side is
        /// allowed to, and always forwards the exclusion request. The first branch also requires
        /// the game state not to be ConnectToGame; in that state control falls to the else branch,
        /// where a standalone sandbox or a host still refreshes.
        /// </summary>
        public void SetSabotageAssignable(string sabotageId, bool assignable)
        {
            foreach (SandboxSabotageUI sandboxSabotageUI in sabotageUIs)
            {
                sandboxSabotageUI.AdjustExcludedSabotage(sabotageId, assignable);
            }

            // Refresh
            if (GameMaster.Instance.IsLocalGameFocus && GameMaster.Instance.currentGameState != GameState.ConnectToGame)
            {
                // Refresh Local Tasks
                RefreshExcludedTasks();
                // Resets sabotages rather than active tasks, after the exclusions are recomputed.
                MapManager.Instance.SabotageReset();
                
                LocalPlayerEntity localEntity = (LocalPlayerEntity)GameMaster.Instance.localPlayerEntity;
                localEntity.PreRefreshEntity();
            }
            else
            {
                LocalPlayerEntity localEntity = (LocalPlayerEntity)GameMaster.Instance.localPlayerEntity;
                
                if (SandboxSandboxSettingsHandler.Instance.isStandAloneSandbox)
                {
                    RefreshExcludedTasks();
                    MapManager.Instance.SabotageReset();
                    
                    localEntity.PreRefreshEntity();
                }
                else
                {
                    // When connected as host
                    if (localEntity.isLocalPlayerHost)
                    {
                        RefreshExcludedTasks();
                        MapManager.Instance.SabotageReset();
                        
                        localEntity.PreRefreshEntity();
                    }
                }
            }

            // Sent in every branch, including from a client that refreshed nothing locally.
            SandboxSandboxSettingsHandler.Instance.RequestExclusion(sabotageId, assignable);
        }

        /// <summary>
        /// Collects the id of each sabotage row, whatever its assignable state. Rows that are null,
        /// or whose id is null, are skipped.
        /// </summary>
        public string[] GetAllAssignableSabotages()
        {
            List<string> sabostageIds = new List<string>();
            for (int i = 0; i < sabotageUIs.Count; i++)
            {
                if (sabotageUIs[i]?.GetSabotageId() == null) continue;
                
                sabostageIds.Add(sabotageUIs[i].GetSabotageId());
            }
            return sabostageIds.ToArray();
        }
        
        /// <summary>
        /// Reconciles each shown feature's task ids with the map manager's two guide lists. An id
        /// in list 0 (positive) that is excluded gets freed; an id in list 1 (negative) that is not
        /// excluded gets excluded; forcibly added ids are left alone in both cases. For example, a
        /// feature with tasks A and B, where A is positive and excluded and B is negative and free,
        /// ends with A freed and B excluded.
        /// </summary>
        private void RefreshExcludedTasks()
        {
            // Based from Sandbox
            string[] positiveGuideTasks = MapManager.Instance.GetActiveTasks()[0];
            string[] negativeGuideTasks = MapManager.Instance.GetActiveTasks()[1];
            
            for (int i = 0; i < mapFeatures.Count; i++)
            {
                SandboxMapFeature mapFeature = SandboxMapFeaturesCategory.GetSandboxMapFeature(mapFeatures[i].GetFeature());
                for (int j = 0; j < mapFeature.sandboxActiveTaskIds.Length; j++)
                {
                    // Is positive
                    // Positive Tasks are removed from being excluded
                    if (SandboxHelper.Contain(positiveGuideTasks, mapFeature.sandboxActiveTaskIds[j]))
                    {
                        // Do not remove if its from forcibly added
                        if (SandboxSandboxSettingsHandler.Instance.IsMapFeatureTaskForciblyAdded(mapFeature.sandboxActiveTaskIds[j]))
                        {
                            continue;   
                        }
                        
                        // Remove assignable, not in excluded
                        if (SandboxHelper.IndexOf(SandboxSandboxSettingsHandler.Instance.excludedActiveTasks, mapFeature.sandboxActiveTaskIds[j]) != -1)
                        {
                            SandboxSandboxSettingsHandler.Instance.FreeUpTask(mapFeature.sandboxActiveTaskIds[j]);
                        }
                    }
                    // is negative
                    // Negative Tasks are added to be excluded
                    else if (SandboxHelper.Contain(negativeGuideTasks, mapFeature.sandboxActiveTaskIds[j]))
                    {
                        // Do not exclude if its actively being forced
                        if (SandboxSandboxSettingsHandler.Instance.IsMapFeatureTaskForciblyAdded(mapFeature.sandboxActiveTaskIds[j]))
                        {
                            continue;   
                        }
                        
                        // Add assignable, not in excluded
                        if (SandboxHelper.IndexOf(SandboxSandboxSettingsHandler.Instance.excludedActiveTasks, mapFeature.sandboxActiveTaskIds[j]) == -1)
                        {
                            SandboxSandboxSettingsHandler.Instance.ExcludeTask(mapFeature.sandboxActiveTaskIds[j]);
                        }
                    }
                    // Is sabotages
                    // Go through every sabotage mapFeature and toggle exclusions
                    else
                    {
                        // Check if current taskId means excluded
                        if (SandboxHelper.IndexOf(SandboxSandboxSettingsHandler.Instance.excludedActiveTasks, mapFeature.sandboxActiveTaskIds[j]) != -1)
                        {
                            // An excluded id found in neither list sets every sabotage row
                            // unassignable, each row using its own id, not only rows tied to this
                            // task.
                            for (int k = 0; k < sabotageUIs.Count; k++)
                            {
                                sabotageUIs[k].AdjustExcludedSabotage(sabotageUIs[k].GetSabotageId(), false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Spawns the destruction page when the map has destroyable buildings, and the wheel page
        /// when the wheel event exists. Each page's setup waits for its onInitialComponentSetup
        /// event. The callback renames the copy, sets its tab sprites, moves it in the hierarchy,
        /// clears the template fields and leaves only General showing.
        /// </summary>
        private void CheckForMapSpecificPages()
        {
            bool hasDestructibles = GameModeController.Instance.HasMapFeature(EMapFeature.DestroyableBuildings);
            // The presence of the event singleton decides the wheel page.
            bool hasWheelOfFates = WheelOfEffectsEvent.Instance;
            
            if (hasDestructibles)
            {
                destructionUI = Instantiate(destructionPage, mapContentParent.parent).GetComponent<SandboxDestructionUI>();
                destructionUI.MainUIButtonHandler.onInitialComponentSetup.AddListener(() =>
                {
                    // Drops Unity's "(Clone)" suffix, so the copy's name matches the type-name
                    // test used below.
                    destructionUI.transform.name = destructionUI.transform.name.Replace("(Clone)", "");
                    
                    destructionUI.mightexUITabSelectable.Initialize(destructionTabFill, destructionTabStroke);
			
                    SandboxCategoryHandler cosmetics = GetCategoryHandler(ESandboxCategory.Cosmetics);
                    SandboxCategoryHandler roles = GetCategoryHandler(ESandboxCategory.Roles);
                    SandboxCategoryHandler map = GetCategoryHandler(ESandboxCategory.Map);
                    SandboxCategoryHandler general = GetCategoryHandler(ESandboxCategory.General);

                    // Starts at (int)General, which is 1, so entry 0 is never tested. A container
                    // named "SandboxDestructionUI" at index i moves the page to sibling index i -
                    // 1.
                    for (int i = (int)ESandboxCategory.General; i < categoryHandlers.Count; i++)
                    {
                        if (categoryHandlers[i].container && categoryHandlers[i].container.name == nameof(SandboxDestructionUI))
                        {
                            destructionUI.transform.SetSiblingIndex(i - 1);
                        }
                    }
			
                    // hasDestructibles is true inside this callback, so the template is shown, and
                    // then the template and its sprites are set to null. Code after this callback
                    // must not rely on these fields.
                    destructionPage.gameObject.SetActive(hasDestructibles);
                    destructionTabStroke = null;
                    destructionTabFill = null;
                    destructionPage = null;
			
                    // GetComponentInParent also searches this GameObject, so it resolves to a
                    // SandboxSettingHandler on this object. The page then moves to sibling index
                    // 0, replacing any index set by the loop.
                    SandboxSettingHandler spawnedSandboxSettingHandler = GetComponentInParent<SandboxSettingHandler>();
                    spawnedSandboxSettingHandler.destructionUI.transform.SetSiblingIndex(0);
			
                    // Leaves General as the only visible page among the four core categories.
                    cosmetics.container.SetActive(false);
                    roles.container.SetActive(false);
                    map.container.SetActive(false);
			
                    general.container.SetActive(true);
                });
            }
            
            if (hasWheelOfFates)
            {
                wheelOfEffectsUI = Instantiate(wheelOfEffectsPage, mapContentParent.parent).GetComponent<SandboxWheelOfEffectsUI>();
                wheelOfEffectsUI.MainUIButtonHandler.onInitialComponentSetup.AddListener(() =>
                {
                    // Same setup as the destruction page, matched by the container name
                    // "SandboxWheelOfEffectsUI" and using the wheel sprites.
                    wheelOfEffectsUI.transform.name = wheelOfEffectsUI.transform.name.Replace("(Clone)", "");
			
                    wheelOfEffectsUI.mightexUITabSelectable.Initialize(wheelOfEffectsTabFill, wheelOfEffectsTabStroke);
			
                    SandboxCategoryHandler cosmetics = GetCategoryHandler(ESandboxCategory.Cosmetics);
                    SandboxCategoryHandler roles = GetCategoryHandler(ESandboxCategory.Roles);
                    SandboxCategoryHandler map = GetCategoryHandler(ESandboxCategory.Map);
                    SandboxCategoryHandler general = GetCategoryHandler(ESandboxCategory.General);

                    for (int i = (int)ESandboxCategory.General; i < categoryHandlers.Count; i++)
                    {
                        if (categoryHandlers[i].container && categoryHandlers[i].container.name == nameof(SandboxWheelOfEffectsUI))
                        {
                            wheelOfEffectsUI.transform.SetSiblingIndex(i - 1);
                        }
                    }
			
                    // Shown, then the wheel template and its sprites are cleared just like the
                    // destruction fields.
                    wheelOfEffectsPage.gameObject.SetActive(hasWheelOfFates);
                    wheelOfEffectsTabStroke = null;
                    wheelOfEffectsTabFill = null;
                    wheelOfEffectsPage = null;
			
                    SandboxSettingHandler spawnedSandboxSettingHandler = GetComponentInParent<SandboxSettingHandler>();
                    spawnedSandboxSettingHandler.wheelOfEffectsUI.transform.SetSiblingIndex(0);
			
                    cosmetics.container.SetActive(false);
                    roles.container.SetActive(false);
                    map.container.SetActive(false);
			
                    general.container.SetActive(true);
                });
            }
        }
        #endregion

        #region ROLE SELECT HANDLERS
        
        /// <summary>
        /// Rebuilds both role areas from scratch. First come the aggressor exclusion rows from the
        /// current excluded list, then one button per role of the selected faction, or all ten
        /// roles, civilians first, when neither faction button is selected. Destroy is deferred to
        /// the end of the frame, so the old children still exist, and still count, during this
        /// frame.
        /// </summary>
        private void PopulateRoleSelectContainer()
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.PopulateRoleSelectContainer");
            
            foreach (Transform child in excludedRoleContainer)
            {
                Destroy(child.gameObject);
            }
            
            // The cast throws InvalidCastException if the sandbox's aggressor handler is another
            // type.
            AggressorRoleHandler aggressorRoleHandler = (AggressorRoleHandler)SandboxHandler.Instance.aggressorRoleHandler;
            RoleHandlerMethods.SpawnRoleExclusionPanel(excludedRolePrefab, excludedRoleContainer, aggressorRoleHandler, SandboxSandboxSettingsHandler.Instance.excludedAggressorRoles);
        
            // Role Select
            foreach (Transform child in roleContainer.transform)
            {
                Destroy(child.gameObject);
            }
            // A new list, so buttons queued for destruction above are no longer referenced here.
            roleSelectButtons = new List<SandboxRoleSelectButton>();
        
            // When both buttons read as selected, the aggressor list wins because it is tested
            // first.
            bool aggressorSelect = roleFactionButtons[0].GetIsSelected();
            bool civilianSelect = roleFactionButtons[1].GetIsSelected();
        
            if (aggressorSelect)
            {
                SpawnRoleSelectButton(RoleType.Chaser, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Gamel, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Castor, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Altair, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Dolos, ESandboxRoleSelectButtonState.Normal);
            }
            else if (civilianSelect)
            {
                SpawnRoleSelectButton(RoleType.Soldier, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Doctor, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Landlord, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Magician, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Pollux, ESandboxRoleSelectButtonState.Normal);
            }
            else
            {
                SpawnRoleSelectButton(RoleType.Soldier, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Doctor, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Landlord, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Magician, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Pollux, ESandboxRoleSelectButtonState.Normal);
                
                SpawnRoleSelectButton(RoleType.Chaser, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Gamel, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Castor, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Altair, ESandboxRoleSelectButtonState.Normal);
                SpawnRoleSelectButton(RoleType.Dolos, ESandboxRoleSelectButtonState.Normal);
            }
            
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.PopulateRoleSelectContainer FINISHED");
        }
        
        /// <summary>
        /// Creates a button for one role. Its two setup calls run before its state is assigned, and
        /// the button is recorded in roleSelectButtons. When the role equals the target's role, the
        /// button also becomes roleSelected.
        /// </summary>
        private void SpawnRoleSelectButton(RoleType type, ESandboxRoleSelectButtonState buttonState)
        {
            SandboxRoleSelectButton newRoleSelectButton = Instantiate(roleSelectButtonPrefab, roleContainer.transform);
            
            newRoleSelectButton.roleType = type;
            newRoleSelectButton.Managers();
            newRoleSelectButton.Handlers();
            
            newRoleSelectButton.RoleSelectButtonState = buttonState;
        
            roleSelectButtons.Add(newRoleSelectButton);
        
            if (type == GetEntityRole(selectTargetEntity))
            {
                roleSelected = newRoleSelectButton;
            }
        }

        /// <summary>
        /// Marks the pressed button as the pick and fills the info panel from it.
        /// </summary>
        public void RoleSelect_SelectRolePressed(SandboxRoleSelectButton sandboxRoleButton)
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_SelectRolePressed");
            RoleSelect_SelectRoleToChangeTo(sandboxRoleButton);
            RoleSelect_SetRoleInfo();
        }

        /// <summary>
        /// Returns the previous pick to Normal before marking the new one PickedEnabled, so only
        /// one button shows as picked.
        /// </summary>
        private void RoleSelect_SelectRoleToChangeTo(SandboxRoleSelectButton sandboxRoleButton)
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_SelectRoleToChangeTo");
            if (roleSelected)
            {
                roleSelected.RoleSelectButtonState = ESandboxRoleSelectButtonState.Normal;
            }
        
            roleSelected = sandboxRoleButton;
            roleSelected.RoleSelectButtonState = ESandboxRoleSelectButtonState.PickedEnabled;
        }
        
        /// <summary>
        /// Fills name, description, icon and frame from roleSelected, then labels the action
        /// button. The host sees "button_select_role" for a role whose lock object is not active;
        /// anyone else, or a locked role, sees "button_selected_role".
        /// </summary>
        private void RoleSelect_SetRoleInfo()
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_SetRoleInfo");
            // Opens a white colour tag without closing it, so TextMeshPro applies it to the rest
            // of the string.
            roleNameText.text = "<color=white>" + EntityRoleHandlers.Instance.GetRoleName(roleSelected.roleType);
            roleDescriptionText.text = EntityRoleHandlers.Instance.GetRoleDescription(roleSelected.roleType);
            roleIcon.sprite = EntityRoleHandlers.Instance.GetRoleIcon(roleSelected.roleType);
            roleFrame.sprite = EntityRoleHandlers.Instance.GetRoleFrame(roleSelected.roleType);
        
            if (GameMaster.Instance.localPlayerIsHost && roleSelected?.lockMainObject.activeInHierarchy != true)
            {
                selectRoleButton.ClearIcon();
                selectRoleButton.SetText("button_select_role");
            }
            else
            {
                selectRoleButton.ClearIcon();
                selectRoleButton.SetText("button_selected_role");
            }
        
            // The star count minus one gives the last index to light. For example, 3 stars give
            // difficulty 2, so stars 0, 1 and 2 show; 0 stars give -1, so none show.
            int difficulty = GameMaster.Instance.roleManager.hasDifficultyStar.GetStarRoleDifficulty(roleSelected.roleType) - 1;
            for (int i = 0; i < roleDifficultyStars.Length ; i++)
            {
                roleDifficultyStars[i].gameObject.SetActive(i <= difficulty);
            }
        }
        
        /// <summary>
        /// Applies the pick to the target. It hides the apply prompt and stops when nothing is
        /// picked, the pick is locked, or the pick equals the target's role. Otherwise it shows the
        /// prompt, spawns the role on the target, stores each shown role's assignable flag, moves
        /// one count in the role distribution to the picked role, and refreshes the revealers row.
        /// </summary>
        public void RoleSelect_ChangeToRole()
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_ChangeToRole");
            
            if (roleSelected == null || roleSelected.lockMainObject.activeInHierarchy || (selectTargetEntity != null && roleSelected.roleType == EntityRoleHandlers.eGetRoleType(selectTargetEntity.playerRole)))
            {
                DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_ChangeToRole - Locked/Same Role");
                ApplyButton.Instance.HideApply();
                return;
            }
            
            ApplyButton.Instance.ShowApply();
            
            PlayerSpawnerMethods.SpawnPlayerRole(selectTargetEntity, roleSelected.roleType);
            
            LobbySettingsProperties targetSettings = SandboxSandboxSettingsHandler.Instance.cereal.sandboxUserSettings.lobbySetup;
            // Each button on display writes its lock state. Roles of the faction not shown keep
            // whatever flag was stored before.
            foreach (SandboxRoleSelectButton roleSelectButton in roleSelectButtons)
            {
                targetSettings.SetAssignableRole(roleSelectButton.roleType, !roleSelectButton.lockMainObject.activeInHierarchy);
            }
            
            if (GameMaster.Instance.IsLocalGameFocus)
            {
                // Subtracts one from the count of the role read from the target's playerRole at
                // this point, and adds one for the picked role. Under local focus this is applied
                // directly, a connected host syncs both changes to clients, and a connected client
                // sends nothing.
                GameMaster.Instance.AdjustRoleDistribution(GetEntityFaction(selectTargetEntity), EntityRoleHandlers.eGetRoleType(selectTargetEntity.playerRole), -1);
                RoleType role = roleSelected.roleType;
                GameMaster.Instance.AdjustRoleDistribution(GetEntityFaction(role), role, 1);
            }
            else
            {
                if (GameManager.ConnectedAsHost)
                {
                    GameMaster.Instance.sendCommandToClients.SyncChangeRoleDist((int)GetEntityFaction(selectTargetEntity), (int)EntityRoleHandlers.eGetRoleType(selectTargetEntity.playerRole), -1);
                    RoleType role = roleSelected.roleType;
                    GameMaster.Instance.sendCommandToClients.SyncChangeRoleDist((int)GetEntityFaction(role), (int)role, 1);
                }
            }
            
            // Hide map based on role
            SandboxMapFeatureUI sandboxMapFeatureUI = GetSandboxMapFeatureUI(EMapFeature.Revealers);
            if (sandboxMapFeatureUI != null)
            {
                sandboxMapFeatureUI.HandleInputHere(false);
            }
        }
        
        /// <summary>
        /// Selects the given faction button and deselects the other; only 0 and 1 are handled. It
        /// then rebuilds the grid, switches the revealers row off, and enables tab navigation for
        /// tab 0 or tab 1 depending on whether the faction equals the aggressor's position in the
        /// helper's first tab.
        /// </summary>
        public void RoleSelect_ChangeRoleSelectFaction(int faction)
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_ChangeRoleSelectFaction this: {faction}");
            roleFactionButtons[faction].SelectButton(true);
            roleFactionButtons[faction == 0 ? 1 : 0].SelectButton(false);
            
            PopulateRoleSelectContainer();
            
            // Based on surveillance sabotage, hide map
            int aggressorFactionIndex = SandboxHelper.IndexOf(gamepadNavHelper.tabs[0].faction, (int)EFaction.Aggressors);
            
            SandboxMapFeatureUI sandboxMapFeatureUI = GetSandboxMapFeatureUI(EMapFeature.Revealers);
            if (sandboxMapFeatureUI != null)
            {
                sandboxMapFeatureUI.MainUIButtonHandler.ToggleOff();
                sandboxMapFeatureUI.IsOn = false;
                sandboxMapFeatureUI.HandleInputHere();
            }
        
            gamepadNavHelper.UpdateTabNavigation(aggressorFactionIndex == faction, false, 0);
            gamepadNavHelper.UpdateTabNavigation(aggressorFactionIndex != faction, false, 1);
            
            SetupNavigationForCurrentTab();
        }

        /// <summary>
        /// Returns the role's faction as an int, replacing the Doors faction with the int value of
        /// ERole.Chaser. RoleSelect_IncreaseTab casts the result to ERole.
        /// </summary>
        private int RoleSelect_GetFactionFromRole(GGDRole role)
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_GetFactionFromRole");
            int getFaction = (int)GetRoleFaction(role);
            if (getFaction == (int)EFaction.Doors)
            {
                getFaction = (int)ERole.Chaser;
            }
            return getFaction;
        }

        /// <summary>
        /// Steps the value from RoleSelect_GetFactionFromRole by one and wraps it inside 6..18: 18
        /// + 1 gives 6, and 6 - 1 gives 18. An aggressor result switches to the aggressor list when
        /// no aggressor button is both Selectable and Unlocked; otherwise it presses each matching
        /// button whose SelectableLock is set. Any other result switches to the civilian list.
        /// </summary>
        private void RoleSelect_IncreaseTab(bool increase)
        {
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_IncreaseTab");
            int currentRole = RoleSelect_GetFactionFromRole((GGDRole)selectTargetEntity.localEntity.playerRole);
            currentRole += increase ? 1 : -1;

            if (currentRole > 18)
            {
                currentRole = 6;
            }
            if (currentRole < 6)
            {
                currentRole = 18;
            }

            if (IsAggressorRole((ERole)currentRole))
            {
                bool hasOtherRolesExcluded = false;
                for (int i = 0; i < roleSelectButtons.Count; i++)
                {
                    bool isAggressor = IsAggressorRole(roleSelectButtons[i].roleType);
                    if (isAggressor && roleSelectButtons[i].ObtainableStatus == ObtainableStatus.Selectable && roleSelectButtons[i].LockStatus == LockStatus.Unlocked)
                    {
                        hasOtherRolesExcluded = true;
                        break;
                    }
                }
                
                if (!hasOtherRolesExcluded)
                {
                    DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RoleSelect_IncreaseTab this: {IsAggressorRole((ERole)currentRole)} true");
                    RoleSelect_ChangeRoleSelectFaction(0);
                }
                else
                {
                    for (int i = 0; i < roleSelectButtons.Count; i++)
                    {
                        bool isRole = roleSelectButtons[i].roleType == EntityRoleHandlers.eGetRoleType((ERole)currentRole);
                        if (isRole == false) continue;

                        if (!roleSelectButtons[i].SelectableLock) continue;
                        
                        RoleSelect_SelectRolePressed(roleSelectButtons[i]);
                        // Finds the first AggressorRoleSelectButton under the current page and
                        // activates it once for each matching button; the loop does not stop after
                        // a match.
                        AggressorRoleSelectButton aggressorRoleSelectButton = currentCategoryHandler.container.GetComponentInChildren<AggressorRoleSelectButton>();
                        aggressorRoleSelectButton.HandleInputHere(false);
                    }
                }
            }
            else
            {
                RoleSelect_ChangeRoleSelectFaction(1);
            }
        }
        #endregion

        #region COSMETIC HANDLERS

        /// <summary>
        /// Rebuilds the grid one page later or earlier. HEAD_TOP and ACCESORIES_HAT pass a null
        /// type, which Cosmetic_GetAvailableItemsInTab treats as any type, so those tabs list every
        /// item in the tab's mapping. The previous page is clamped at 0.
        /// </summary>
        public void Cosmetic_SwitchToNextPageInGrid(bool down)
        {
            string type = cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType;
            if (down)
            {
                Cosmetic_SetupItemsInGrid(type, cosmeticCurrentPage + 1);
            }
            else
            {
                Cosmetic_SetupItemsInGrid(type, Mathf.Max(0, cosmeticCurrentPage - 1));
            }
        }
        
        /// <summary>
        /// Ignores a repeat selection of the same tab. For a new tab it resets the scroll, updates
        /// the page label and the selected type, then sets up the search field by tab kind: Skins
        /// clears it, a bundle may be locked to its first prompt, Colors is locked to "BODIES", and
        /// banners and cards clear it and rebuild. The helper labels are refreshed last.
        /// </summary>
        private void Cosmetic_OnTabSelected(object sender, EventArgs eventArgs)
        {
            SandboxCosmeticTab tab = (SandboxCosmeticTab)sender;
            if (selectedCosmeticTab == tab)
            {
                return;
            }
            else
            {
                selectedCosmeticTab = tab;
            }

            mapScrollRect.content.anchoredPosition = Vector3.zero;
            mapScrollRect.velocity = Vector2.zero;
            
            Cosmetic_SetPageInfo();
            Cosmetic_SetSelectedType(selectedCosmeticTab.CosmeticType);

            // Both lookups use the dictionary indexer, so the new type must have an entry in
            // unlockableSelected, and that entry's name must be a key of customizeUnlockables.
            string unlockableName = GameSettingsHandler.SandboxUserSettings.unlockableSelected[cosmeticSelectedType].unlockableName;
            string matchingPrompt = customizeUnlockables[unlockableName].unlockablePrefab.unlockableInfo.unlockablePrompts[0];

            searchInputField.transform.parent.gameObject.SetActive(true);
            
            switch (selectedCosmeticTab.cosmeticTabType)
            {
                case ECosmeticTab.Skins:
                {
                    // For Skins no grid build is started in this method; only the filter panel
                    // call follows.
                    searchInputField.text = "";
                    unlockableFilterPanel.OnClick(0);
                    break;
                }
                case ECosmeticTab.CosmeticBundle:
                {
                    // Equal names mean the selected item is its own first prompt. In that case the
                    // search is cleared and the whole type is listed.
                    if (unlockableName == matchingPrompt)
                    {
                        searchInputField.text = "";

                        Cosmetic_SetupItemsInGrid(cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType);
                    }
                    else
                    {
                        unlockableFilterPanel.OnClick((int)ECosmeticTab.None);
                        // The prompt becomes the search term and the field is hidden, so the grid
                        // is narrowed to items matching that prompt and the user cannot change it.
                        searchInputField.text = $"{matchingPrompt}";
                        searchInputField.transform.parent.gameObject.SetActive(false);
                    }
                    break;
                }
                case ECosmeticTab.Colors:
                {
                    // Interpolating the enum writes its name, so the grid is narrowed to items
                    // matching "BODIES".
                    searchInputField.text = $"{UnlockableType.BODIES}";
                    unlockableFilterPanel.OnClick((int)ECosmeticTab.None);
                    searchInputField.transform.parent.gameObject.SetActive(false);
                    break;
                }
                case ECosmeticTab.CosmeticBanner:
                case ECosmeticTab.CosmeticCard:
                {
                    unlockableFilterPanel.OnClick(0);
                    
                    searchInputField.text = "";

                    Cosmetic_SetupItemsInGrid(cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType);
                    break;
                }
            }
            
            Cosmetic_SetHelpersFromCurrentTab();
            
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.Cosmetic_OnTabSelected");
        }

        /// <summary>
        /// On a bundle tab whose selected item is not its own first prompt, pressing the tab again
        /// opens the map settings. Other tab types do nothing here.
        /// </summary>
        private void Cosmetic_OnTabRepress(object sender, EventArgs eventArgs)
        {
            SandboxCosmeticTab tab = (SandboxCosmeticTab)sender;
            string unlockableName = GameSettingsHandler.SandboxUserSettings.unlockableSelected[cosmeticSelectedType].unlockableName;
            string matchingPrompt = customizeUnlockables[unlockableName].unlockablePrefab.unlockableInfo.unlockablePrompts[0];

            switch (tab.cosmeticTabType)
            {
                case ECosmeticTab.CosmeticBundle:
                {
                    if (unlockableName != matchingPrompt)
                    {
                        OpenMapSettings();
                    }
                    break;
                }
            }
        }

        public void Cosmetic_SetSelectedType(string type)
        {
            // Logs the old value before assigning the new one.
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetSelectedType - cosmeticSelectedType ({cosmeticSelectedType})");
            cosmeticSelectedType = type;
        }

        /// <summary>
        /// Stops any running build first, so only the latest request produces a grid.
        /// </summary>
        private void Cosmetic_SetupItemsInGrid(string type, int page = -1)
        {
            if (setupItemsGridCoroutine != null)
            {
                CoroutineBridgeHandler.Instance.StopRoutine(setupItemsGridCoroutine);
                setupItemsGridCoroutine = null;
            }
            setupItemsGridCoroutine = CoroutineBridgeHandler.Instance.StartCoroutine(Cosmetic_C_SetupItemsInGrid(type, page));
        }

        /// <summary>
        /// Builds one page. It clears the shown items, collects and filters the tab's items, sorts
        /// them, and instantiates the slice for the requested page. For example, 47 items at 20 per
        /// page give maxCount = ceil(47/20) = 3; page 1 skips index 0, instantiates items 20 to 39,
        /// sets cosmeticCurrentPage to 1 and stops.
        /// </summary>
        private IEnumerator Cosmetic_C_SetupItemsInGrid(string type, int page = -1)
        {
            Cosmetic_ClearItemsInGrid(false);
            
            // Accessory and hat-and-formal-wear types, other than HEAD_BOTTOM, continue at once.
            // All other types wait one frame before collecting items.
            if (cosmeticSelectedType != UnlockableType.HEAD_BOTTOM.ToString() && (GetCosmeticOptionCategory(cosmeticSelectedType) == CosmeticOptionCategory.Accessories || GetCosmeticOptionCategory(cosmeticSelectedType) == CosmeticOptionCategory.HatsAndFormalWear))
            {
                // Do nothing
            }
            else
            {
                // Non Cosmetics
                yield return null;
            }

            // Page size comes from the selected tab type's name.
            byte maxUnlockablesPageCount = Cosmetic_GetMaxUnlockableCount(selectedCosmeticTab.cosmeticTabType.ToString());

            itemsInSubTab = Cosmetic_GetAvailableItemsInTab(type);
            // Narrows the list by bundle prompt, category filter and search text, in that order.
            itemsInSubTab = Cosmetic_UpdateItemsWithPromptAndFilter(itemsInSubTab);
            
            bool canShow = itemsInSubTab.Count > 0;
            
            if (!canShow)
            {
                // With nothing to show, the build stops here, before itemGrid and itemsGridPaging
                // are cleared.
                yield break;
            }

            // Capped at the item count. For example, 7 items on a 20-item tab give a page size of
            // 7, and so exactly one page.
            maxUnlockablesPageCount = (byte)Mathf.Min(maxUnlockablesPageCount, itemsInSubTab.Count);
            if (maxUnlockablesPageCount == 0)
            {
                yield break;
            }

            Cosmetic_SortUnlockables();

            itemsGridPaging.Clear();
            itemGrid.Clear();

            // -1 is the "no page given" default and means the first page.
            page = page == -1 ? 0 : page;
            
            int index = 0;
            // Number of pages, rounded up.
            int maxCount = Mathf.CeilToInt((float)itemsInSubTab.Count / maxUnlockablesPageCount);
            
            for (; index < maxCount;)
            {
                // Pages before the requested one are counted past without creating anything.
                if (page > index)
                {
                    index++;

                    continue;
                }
                
                // End of the slice, capped at the list end. On the last page of 47 items at 20 per
                // page, this gives min(60, 47) = 47.
                int endingPoint = Mathf.Min(index * maxUnlockablesPageCount + maxUnlockablesPageCount, itemsInSubTab.Count);
                for (int i = index * maxUnlockablesPageCount; i < endingPoint;)
                {
                    Objects.UnlockableInfo unlockable = itemsInSubTab[i].unlockableInfo;
                    Cosmetic_InstantiateUnlockable(unlockable);

                    // TryAdd fails on a duplicate uniqueName, and the later item then replaces the
                    // earlier one, so itemGrid holds one entry per name.
                    if (!itemGrid.TryAdd(unlockable.uniqueName, itemsInSubTab[i]))
                    {
                        itemGrid[unlockable.uniqueName] = itemsInSubTab[i];
                    }

                    i++;
                }
                
                cosmeticCurrentPage = index;
                Cosmetic_SetPageInfo();

                if (maxCount - index > 0 && index + 1 >= maxCount)
                {
                    maxCount++;
                }

                if (page == index)
                {
                    yield break;
                }
                
                index++;
            }
            
            setupItemsGridCoroutine = null;
        }
        
        /// <summary>
        /// Only the exact names "Cards" and "Banners" get 15 per page; every other name gets 20.
        /// </summary>
        private byte Cosmetic_GetMaxUnlockableCount(string type)
        {
            return type != "Cards" && type != "Banners" ? MAX_UNLOCKABLES_PER_PAGE : MAX_CARDS_BANNERS_PER_PAGE;
        }

        /// <summary>
        /// The no-argument form refreshes all five slots.
        /// </summary>
        private void Cosmetic_RefreshSelectedCosmetics()
        {
            Cosmetic_RefreshSelectedCosmetics(null);
        }
        /// <summary>
        /// Gathers up to five strings, built from the prefab and the selected value, for the head
        /// and accessory slots that hold a non-empty selection. A given id limits this to that
        /// slot, and unused array slots stay null. The result is saved to prefs, applied to the
        /// player cosmetic handler and the preview, and then the aggressor outfit is refreshed.
        /// </summary>
        private void Cosmetic_RefreshSelectedCosmetics(string id)
        {
            string[] getIteratedCosmetic = new string[5];

            int gatherUnlockables = 0;
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.HEAD_TOP.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.HEAD_TOP.ToString()].EmptyStringId && (id == null || id == UnlockableType.HEAD_TOP.ToString()))
            {
                getIteratedCosmetic[gatherUnlockables] = Cosmetic_GetUnlockablePrefab(UnlockableType.HEAD_TOP.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.HEAD_TOP.ToString()].selected;
                gatherUnlockables++;
            }
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.HEAD_BOTTOM.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.HEAD_BOTTOM.ToString()].EmptyStringId && (id == null || id == UnlockableType.HEAD_BOTTOM.ToString()))
            {
                getIteratedCosmetic[gatherUnlockables] = Cosmetic_GetUnlockablePrefab(UnlockableType.HEAD_BOTTOM.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.HEAD_BOTTOM.ToString()].selected;
                gatherUnlockables++;
            }
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.ACCESORIES_HAT.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_HAT.ToString()].EmptyStringId && (id == null || id == UnlockableType.ACCESORIES_HAT.ToString()))
            {
                getIteratedCosmetic[gatherUnlockables] = Cosmetic_GetUnlockablePrefab(UnlockableType.ACCESORIES_HAT.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_HAT.ToString()].selected;
                gatherUnlockables++;
            }
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.ACCESORIES_FACE_COVERING.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_FACE_COVERING.ToString()].EmptyStringId && (id == null || id == UnlockableType.ACCESORIES_FACE_COVERING.ToString()))
            {
                getIteratedCosmetic[gatherUnlockables] = Cosmetic_GetUnlockablePrefab(UnlockableType.ACCESORIES_FACE_COVERING.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_FACE_COVERING.ToString()].selected;
                gatherUnlockables++;
            }
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.ACCESORIES_FACE.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_FACE.ToString()].EmptyStringId && (id == null || id == UnlockableType.ACCESORIES_FACE.ToString()))
            {
                getIteratedCosmetic[gatherUnlockables] = Cosmetic_GetUnlockablePrefab(UnlockableType.ACCESORIES_FACE.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.ACCESORIES_FACE.ToString()].selected;
                gatherUnlockables++;
            }
            
            // The loadout is bound to the target's role.
            SelectedCosmetics selectCosmetic = new SelectedCosmetics(selectTargetEntity.playerRole, getIteratedCosmetic);
            string jsonState = selectCosmetic.JsonSerialize();
            GooseCosmeticPrefHandler.SetSandboxSelectedCosmetics(jsonState);

            gooseCosmeticUIHandler.Init(selectTargetEntity);
            EquipmentController.Instance.playerCosmeticHandler.SetSelectedCosmeticsSandbox(selectCosmetic);

            gooseCosmeticUIHandler.UpdateGooseUI();

            // Reads the last two characters of a selection as its number, so "L_Body_07" gives 7.
            // A missing or empty selection gives 0. Fewer than two characters throw
            // ArgumentOutOfRangeException, and non-digits throw FormatException.
            int SelectedNumber(string key)
            {
                if (!GameSettingsHandler.SandboxUserSettings.unlockableSelected.TryGetValue(key, out var unlockable) || unlockable.selected == "")
                {
                    return 0;
                }

                return int.Parse(unlockable.selected.Substring(unlockable.selected.Length - 2, 2));
            }

            // A refresh for one slot updates the outfit by colour only; a full refresh passes all
            // five slot numbers and the colour.
            if (id != null)
            {
                AggressorSandboxRandomizer.RefreshOutfit(EquipmentController.Instance.aggressorCosmeticHandler, GameSettingsHandler.SandboxUserSettings.unlockableColor);
            }
            else
            {
                AggressorSandboxRandomizer.RefreshOutfit(
                    EquipmentController.Instance.aggressorCosmeticHandler
                    , SelectedNumber(UnlockableType.HEAD_TOP.ToString())
                    , SelectedNumber(UnlockableType.HEAD_BOTTOM.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_HAT.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_FACE_COVERING.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_FACE.ToString()), GameSettingsHandler.SandboxUserSettings.unlockableColor);
            }
            
            // When no cosmetic tab toggle is on, the preview card pick is undone.
            if (!cosmeticTabToggleGroup.AnyTogglesOn())
            {
                gooseCosmeticUIHandler.UndoSelectPreviewCard();
            }
        }

        /// <summary>
        /// Keeps items of the requested type (any type when type is null or empty) that also
        /// appear, by uniqueName, in the mapping for the selected tab type's name. The mapping list
        /// is fetched again for each item of the right type.
        /// </summary>
        private List<SandboxUnlockableGridItem> Cosmetic_GetAvailableItemsInTab(string type = "")
        {
            List<SandboxUnlockableGridItem> items = new List<SandboxUnlockableGridItem>();
            foreach (SandboxUnlockableGridItem kvp in customizeUnlockables.Values)
            {
                if (string.IsNullOrEmpty(type) || kvp.unlockableInfo.type.ToString() == type)
                {
                    List<Objects.UnlockableInfo> guide = SandboxUnlockableMapping.GetUnlockablesForType(selectedCosmeticTab.cosmeticTabType.ToString());
                    
                    for (int i = 0; i < guide.Count; i++)
                    {
                        if (kvp.unlockableInfo.uniqueName == guide[i].uniqueName)
                        {
                            items.Add(kvp);
                            break;
                        }
                    }
                }
            }
            
            return items;
        }

        /// <summary>
        /// Works in two passes. First, on a bundle tab whose selected item is not its own first
        /// prompt, only items whose uniqueName compares equal to that prompt are kept; other tabs
        /// keep everything. Second, each remaining item must pass the category filter and the
        /// search text.
        /// </summary>
        public List<SandboxUnlockableGridItem> Cosmetic_UpdateItemsWithPromptAndFilter(List<SandboxUnlockableGridItem> items)
        {
            List<SandboxUnlockableGridItem> updatedItems = new List<SandboxUnlockableGridItem>();

            // Updating Customizables
            // Updates for Prompts
            for (int i = 0; i < items.Count; i++)
            {
                // Read on every pass through the loop, so with a non-empty list the selection for
                // cosmeticSelectedType must exist and name a key of customizeUnlockables. An empty
                // list performs no lookup.
                string unlockableName = GameSettingsHandler.SandboxUserSettings.unlockableSelected[cosmeticSelectedType].unlockableName;
                string matchingPrompt = customizeUnlockables[unlockableName].unlockablePrefab.unlockableInfo.unlockablePrompts[0];
                
                switch (selectedCosmeticTab.cosmeticTabType)
                {
                    case ECosmeticTab.CosmeticBundle:
                    {
                        if (matchingPrompt != unlockableName)
                        {
                            if (SandboxHelper.CompareStringValues(items[i].unlockableInfo.uniqueName, matchingPrompt))
                            {
                                updatedItems.Add(items[i]);
                            }
                            
                            continue;
                        }
                        break;
                    }
                }
                
                updatedItems.Add(items[i]);
            }
            
            items = updatedItems;
            updatedItems = new List<SandboxUnlockableGridItem>();
            
            // Updates for filter
            for (int i = 0; i < items.Count; i++)
            {
                if (!Cosmetic_IsMatchedAllFilters(items[i].unlockableInfo))
                {
                    continue;
                }

                updatedItems.Add(items[i]);
            }
            
            return updatedItems;
        }

        /// <summary>
        /// Puts items with the keyword random_stuff or the name default_ first, then orders the
        /// rest by the last two characters of the uniqueName read as a number, so a name ending
        /// "_03" comes before one ending "_12". Names that do not end in two digits throw
        /// FormatException.
        /// </summary>
        private void Cosmetic_SortUnlockables()
        {
            itemsInSubTab.Sort((SandboxUnlockableGridItem x, SandboxUnlockableGridItem y) => 
            {
                UnlockableInfo xUnlockable = x.unlockableInfo;
                UnlockableInfo yUnlockable = y.unlockableInfo;

                Enum.TryParse(xUnlockable.uKeyword, out ESlang xEnumSlang0L);
                Enum.TryParse(xUnlockable.uniqueName, out ESlang xEnumSlang0E);
                
                Enum.TryParse(yUnlockable.uKeyword, out ESlang yEnumSlang0L);
                Enum.TryParse(yUnlockable.uniqueName, out ESlang yEnumSlang0E);

                if ((ESlang)xEnumSlang0L == ESlang.random_stuff || (ESlang)xEnumSlang0E == ESlang.default_)
                {
                    return -1;
                }

                if ((ESlang)yEnumSlang0L == ESlang.random_stuff || (ESlang)yEnumSlang0E == ESlang.default_)
                {
                    return 1;
                }

                int xNumber = int.Parse(xUnlockable.uniqueName.Substring(xUnlockable.uniqueName.Length - 2));
                int yNumber = int.Parse(yUnlockable.uniqueName.Substring(yUnlockable.uniqueName.Length - 2));
                
                return xNumber.CompareTo(yNumber);
            });
        }

        private void Cosmetic_SetPageInfo()
        {
            // Shown one-based: page index 0 reads "1".
            pageText.text = $"{cosmeticCurrentPage + 1}";

            // The arrows are interactable only when itemsGridPaging has more than one key.
            bool hasMoreThanOnePage = itemsGridPaging.Keys.Count > 1;
            upButton.interactable = hasMoreThanOnePage;
            downButton.interactable = hasMoreThanOnePage;
            
            DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetPageInfo");
        }

        /// <summary>
        /// Creates one preview from the shared preset prefab and flags it as a card decal or banner
        /// by tab. It places the copy among this object's children, points the equipment controller
        /// at the target's entity type and attaches the item's assets. Each child of the copy then
        /// gets the preview pose and the selected colour material.
        /// </summary>
        private CosmeticSandboxUnlockable Cosmetic_InstantiateUnlockable(Objects.UnlockableInfo unlockable)
        {
            GameObject holder = Cosmetic_GetUnlockablePrefab(unlockable.type.ToString());
            GameObject cosmeticHolder = Instantiate(holder);
            CosmeticSandboxUnlockable unlockableHandler = cosmeticHolder.GetComponent<CosmeticSandboxUnlockable>();
            
            unlockableHandler.handleAnim.isDecal = selectedCosmeticTab.cosmeticTabType == ECosmeticTab.CosmeticCard;
            unlockableHandler.handleAnim.isBanner = selectedCosmeticTab.cosmeticTabType == ECosmeticTab.CosmeticBanner;
            unlockableHandler.handleAnim.isUISetup = true;
            
            cosmeticHolder.name = unlockable.uniqueName;

            Transform transform = cosmeticHolder.transform;
            // While this object is inactive, the copy stays at the scene root. The parent is set
            // through the property, which keeps the world position.
            if (gameObject.activeInHierarchy)
            {
                transform.parent = gameObject.transform;
            }

            // Gamel, Altair, Dolos, Castor and Hestia map to Infected, and the five civilian roles
            // map to Civilian. Any other role, including Chaser, maps to Aggressor.
            AttachedEntityType type = GetEntityRole(selectTargetEntity) switch
            {
                RoleType.Gamel or RoleType.Altair or RoleType.Dolos or RoleType.Castor or RoleType.Hestia => AttachedEntityType.Infected,
                RoleType.Pollux or RoleType.Landlord or RoleType.Soldier or RoleType.Doctor or RoleType.Magician => AttachedEntityType.Civilian,
                _ => AttachedEntityType.Aggressor
            };
            
            CosmeticOptionCategory localPlayerCosmeticOptionCategory = GetCosmeticOptionCategory(cosmeticSelectedType);
            // Non-zero only for ClothingAndBodies types other than HEAD_BOTTOM, where it holds the
            // goose holder's child count. For example, with 4 holder children, 2 banners and 3
            // cards, a body item goes to sibling index 20 + 2 + 3 = 25, and other items go to 4 -
            // 1 = 3.
            int subGize = localPlayerCosmeticOptionCategory == CosmeticOptionCategory.ClothingAndBodies && cosmeticSelectedType != UnlockableType.HEAD_BOTTOM.ToString() ? gooseUnlockableHolder.childCount : 0;
            int siblingIndex = subGize == 0 ? gooseUnlockableHolder.childCount - 1 : MAX_UNLOCKABLES_PER_PAGE + gooseBannerUnlockableHolder.childCount + gooseCardUnlockableHolder.childCount;
            
            EntityHandler.SetEntityHandlerState(false);
            transform.SetSiblingIndex(siblingIndex);
            EquipmentController.Instance.equipCosmetic = false;
            EquipmentController.Instance.SetEntityParent(type);
            EquipmentController.Instance.SetCosmeticsPosition(
                type == AttachedEntityType.Aggressor ? AttachingCosmeticType.ProtagonistAggressor : type == AttachedEntityType.Civilian ? AttachingCosmeticType.ProtagonistCivilian : AttachingCosmeticType.ProtagonistInfected, true);

            unlockableHandler.AttachUnlockableAssets(
                EquipmentController.Instance.GetBodyParts(),
                unlockable.gooseToonDefaultAssets,
                SandboxCosmeticsMapping.Instance.GetMapping(),
                unlockable.unlockableInfo == null,
                unlockableHandler.handleAnim.isDecal, 
                type);

            unlockableHandler.gender = UnlockableGenerals.GetUnlockableGender(unlockable);

            // A 0.01 s tween moves the anchored position to zero, rather than setting it directly.
            unlockableHandler.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.01f);
            for (int i = 0; i < transform.childCount; i++)
            {
                Transform subChild = transform.GetChild(i);
                Renderer renderer = subChild.GetComponent<Renderer>();
                SkinnedMeshRenderer skinnedMeshRenderer = subChild.GetComponent<SkinnedMeshRenderer>();
                
                // Skinned meshes keep their transform. Every other child is scaled to 90, turned
                // 180 degrees about y and dropped to y -1000, plus the item's offset.
                if (!skinnedMeshRenderer)
                {
                    subChild.localScale = new Vector3(90f, 90f, 90f);
                    subChild.eulerAngles = new Vector3(0f, 180f, 0f);
                    subChild.localPosition = new Vector3(0, -1000f, -10);
                    subChild.localPosition += unlockable.unlockableOffset;
                }

                unlockableHandler.RemoveIsDecal(subChild.gameObject);
                // The Renderer is used without a null check, and GetChild(0) follows, so each
                // direct child of the copy needs a Renderer and a child of its own.
                renderer.material = EquipmentController.Instance.selectedColor;
                subChild.GetChild(0).gameObject.RemoveComponent<AudioListener>();
            }

            // Custom unlockable, when client as host is making a fake entity that isnt spawnned in
            if (unlockableHandler.unlockableInfo.uniqueName == ERoleType.Soldier.ToString())
            {
                // Soldier-named items carry a role document. An earlier copy is removed, and a new
                // one shows the target's role name, a gender sprite tag and the item's icon from
                // the sprite atlas.
                Transform oldJobDocument = unlockableHandler.transform.Find("Role_Temporary_Job_Document(Clone)");
                if (oldJobDocument)
                {
                    // DestroyImmediate removes it within this frame, unlike Destroy, so the old
                    // and new documents never coexist.
                    DestroyImmediate(oldJobDocument.gameObject);
                }

                string roleName = EntityRoleHandlers.Instance.GetRoleName(GetEntityRole(selectTargetEntity));
                string warningText = "Role Change";

                TemporaryObject temporary = Instantiate(RoleResourceHandler.Instance.firstMeetingTimeRoleDocument);
                temporary.transform.SetParent(unlockableHandler.transform);
                temporary.transform.localPosition = Vector3.zero;
                temporary.transform.localScale = new Vector3(0.0023f, 0.0023f, 1);
                
                TMP_Text textRoleNameObject = temporary.transform.Find("Text_Role_Name").GetComponent<TextMeshPro>();
                TMP_Text textGeneralInfoObject = temporary.transform.Find("Text_General_Info").GetComponent<TextMeshPro>();
                SpriteRenderer spriteRendererRoleFrameObject = temporary.transform.Find("Bg_Frame").GetComponent<SpriteRenderer>();
                SpriteRenderer spriteRendererRoleIconObject = temporary.transform.Find("Icon_Role").GetComponent<SpriteRenderer>();

                switch ((EGenderType)unlockable.unlockableGender)
                {
                    case EGenderType.Male:
                        textGeneralInfoObject.text = $"<sprite name=\"MaleGenderType\">";
                        break;
                    case EGenderType.Female:
                        textGeneralInfoObject.text = $"<sprite name=\"FemaleGenderType\">";
                        break;
                    default:
                        textGeneralInfoObject.text = $"<sprite name=\"OtherGenderType\">";
                        break;
                }
                
                textRoleNameObject.text = roleName;

                spriteRendererRoleFrameObject.sprite = OutfitResourceHandler.Instance.checkMarkSprite;

                SpriteAtlas cosmeticSpriteAtlas = OutfitResourceHandler.Instance.GetCosmeticsSpriteAtlas(GetCosmeticOptionKeyword(cosmeticSelectedType));
                
                string unlockableName = unlockableHandler.unlockableInfo.uniqueName.ToUpperInvariant();
                // The name BUNNY6 is looked up in the atlas under the sprite name BUNNY_GRAY.
                unlockableName = unlockableName == "BUNNY6" ? "BUNNY_GRAY" : unlockableName;
                
                spriteRendererRoleIconObject.sprite = cosmeticSpriteAtlas.GetSprite(unlockableName);

                // The long-press tooltip is added only while connected to a game server.
                if (GameManager.ConnectedToGameServer)
                {
                    FeatureLockedTooltip featureLockedTooltip = global::Utilities.ComponentExtensions.GetOrAddComponent<FeatureLockedTooltip>(temporary.transform);
                    featureLockedTooltip.eventTrigger = global::Utilities.ComponentExtensions.GetOrAddComponent<EventTrigger>(temporary.transform);
                    featureLockedTooltip.OnAwake();
                    featureLockedTooltip.LongPressWipe(warningText);
                }

                // Layer 5 is the layer Unity reserves for UI by default, applied to the document
                // and the preview with all their children.
                temporary.gameObject.SetLayerAllChildren(5);
                temporary.transform.localPosition = new Vector3(0f, -1.5f, 10f);

                unlockableHandler.gameObject.SetLayerAllChildren(5);

                // Stores the built preview on the matching grid item. Only this branch calls
                // SetCosmetic.
                customizeUnlockables[unlockableHandler.unlockableInfo.uniqueName].SetCosmetic(unlockableHandler);
            }

            // Update Gender
            if (localPlayerCosmeticOptionCategory == CosmeticOptionCategory.ClothingAndBodies)
            {
                int SelectedNumber(string key)
                {
                    if (!GameSettingsHandler.SandboxUserSettings.unlockableSelected.TryGetValue(key, out var selectedUnlockable) || selectedUnlockable.selected == "")
                    {
                        return 0;
                    }

                    return int.Parse(selectedUnlockable.selected.Substring(selectedUnlockable.selected.Length - 2, 2));
                }

                AggressorSandboxRandomizer.RefreshOutfit(
                    EquipmentController.Instance.aggressorCosmeticHandler
                    , SelectedNumber(UnlockableType.HEAD_TOP.ToString())
                    , SelectedNumber(UnlockableType.HEAD_BOTTOM.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_HAT.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_FACE_COVERING.ToString())
                    , SelectedNumber(UnlockableType.ACCESORIES_FACE.ToString()), GameSettingsHandler.SandboxUserSettings.unlockableColor);
                
                // Check if need to update gender
                if (GameSettingsHandler.SandboxUserSettings.genderType is (EGenderType.Female or EGenderType.Male) and not EGenderType.Other)
                {
                    if (GameSettingsHandler.SandboxUserSettings.genderType != (EGenderType)unlockableHandler.gender)
                    {
                        GooseRewardsStoryHandler.Mystery outcome = new GooseRewardsStoryHandler.Mystery
                        {
                            selectedObtainee = EquipmentController.Instance.playerCosmeticHandler
                        };
                        outcome.genderName = unlockableHandler.gender.ToString();
                        OutfitResourceHandler.Instance.UnlockContentGender(outcome);
                    }
                }
            }

            return unlockableHandler;
        }

        /// <summary>
        /// Returns the same preset prefab for any type; the argument is not read.
        /// </summary>
        private GameObject Cosmetic_GetUnlockablePrefab(string type)
        {
            return presetUnlockablePrefab;
        }

        /// <summary>
        /// Despawns each shown item. With the colour panel off this happens at once; with it on, it
        /// happens only when the item's colour-panel tween completes, and an item without that
        /// tween is not despawned. With destroy set, the objects are also queued for destruction.
        /// With refresh set, a running build is stopped. itemGrid itself is not emptied here.
        /// </summary>
        private void Cosmetic_ClearItemsInGrid(bool refresh, bool destroy = false)
        {
            foreach (string key in itemGrid.Keys)
            {
                if (!itemGrid[key] || !itemGrid[key].unlockablePrefab)
                {
                    DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_ClearItemsInGrid null for {key}");
                    continue;
                }
                
                if (GameSettingsHandler.SandboxUserSettings.colorPanelOn == false)
                {
                    itemGrid[key].unlockablePrefab.handleAnim.isUISetup = false;
                    itemGrid[key].unlockablePrefab.RunDespawnCosmeticAnimation();
                }
                else
                {
                    Tween specificAnimTween = itemGrid[key].unlockablePrefab.handleAnim.ReturnSpecificAnimationTween(Anim_Type.OpenAndCloseColorPanel);
                    if (specificAnimTween != null)
                    {
                        specificAnimTween.OnComplete(() =>
                        {
                            itemGrid[key].unlockablePrefab.handleAnim.isUISetup = false;
                            itemGrid[key].unlockablePrefab.RunDespawnCosmeticAnimation();
                        });
                    }
                }

                if (destroy)
                {
                    Destroy(itemGrid[key].gameObject);
                }
            }

            if (refresh && setupItemsGridCoroutine != null)
            {
                CoroutineBridgeHandler.Instance.StopRoutine(setupItemsGridCoroutine);
                setupItemsGridCoroutine = null;
            }
        }
        
        /// <summary>
        /// Hides the target's job document, resets the first child of each shown item to the
        /// preview pose and marks the item as UI setup. The selection value is only logged.
        /// </summary>
        private void Cosmetic_SetupUnlockables()
        {
            RoleResourceHandler.Instance.HideJobDocument(selectTargetEntity);
            
            SandboxUnlockableGridItem[] unlockableGrids = itemGrid.Values.ToArray();
            for (int i = 0; i < unlockableGrids.Length; i++)
            {
                if (!unlockableGrids[i].unlockablePrefab)
                {
                    DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetupUnlockables - {unlockableGrids[i].unlockableInfo.uniqueName} is null");
                    continue;
                }
                
                Transform find = unlockableGrids[i].unlockablePrefab.transform.GetChild(0);
                find.localEulerAngles = new Vector3(0f, 180f, 0f);
                find.localPosition = new Vector3(0, -1000f, -10);
                find.localPosition += unlockableGrids[i].unlockableInfo.unlockableOffset;

                var selected = unlockableGrids[i].IsSelected;
                DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetupUnlockables Iteration: {unlockableGrids[i].unlockablePrefab.unlockableInfo.uniqueName}, selected: {selected}");

                itemGrid[unlockableGrids[i].unlockableInfo.uniqueName].unlockablePrefab.handleAnim.isUISetup = true;
            }
        }

        /// <summary>
        /// Sets or toggles the selection for cosmeticSelectedType. Picking the item already
        /// selected removes the selection; in most other cases the new name is stored and the old
        /// one kept in storePreviousValue. Hats then update the aggressor hat sprites, and
        /// multi-prompt items pick the preview for the target's role. A full refresh follows unless
        /// selectRandom is set.
        /// </summary>
        private void Cosmetic_SelectUnlockable(Objects.UnlockableInfo unlockableInfo, bool selectRandom = false)
        {
            // Only items on the current page can be selected, because itemGrid holds only that
            // page.
            if (!itemGrid.ContainsKey(unlockableInfo.uniqueName))
            {
                DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SelectUnlockable - No matching unlockableName {unlockableInfo.uniqueName} found in items");
                return;
            }

            string unlockableName = unlockableInfo.uniqueName;
            bool holdSelected = false;
            string storePreviousValue = null;

            string shorthandType = cosmeticSelectedType;
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(shorthandType))
            {
                // Check if you selected the same unlockable
                if (GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName == unlockableInfo.uniqueName)
                {
                    GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(shorthandType);
                }
                // Check if you have that preset
                else if (itemGrid[unlockableName].unlockablePrefab.unlockableInfo.unlockablePrompts.Length > 1)
                {
                    // Matches the literal "Preset". The inner loop then needs that same name to
                    // equal one of the item's prompt names before removing the selection, in which
                    // case the new item is not stored.
                    if (GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName == "Preset")
                    {
                        for (int i = 0; i < itemGrid[unlockableName].unlockablePrefab.prompts.Length; i++)
                        {
                            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName == itemGrid[unlockableName].unlockablePrefab.prompts[i].name)
                            {
                                GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(shorthandType);
                                holdSelected = true;
                                break;
                            }
                        }
                    }

                    if (!holdSelected)
                    {
                        if (storePreviousValue == null)
                        {
                            storePreviousValue = GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName;
                        }
                        
                        GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, unlockableName);
                    }
                }
                else
                {
                    if (storePreviousValue == null)
                    {
                        storePreviousValue = GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName;
                    }
                    
                    GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, unlockableName);
                }
            }
            else
            {
                GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, unlockableName);
            }
            
            if (unlockableInfo.uKeyword == UnlockableType.HATS.ToString())
            {
                EquipmentController equipmentController = EquipmentController.Instance;
                // The renderers come from the entry for the current role type, indexed by its int
                // value.
                SpriteRenderer fHatSR = equipmentController.characterInGameRole[(int)equipmentController.currentRoleType].aggressorHandle.femaleHatRenderer;
                SpriteRenderer mHatSR = equipmentController.characterInGameRole[(int)equipmentController.currentRoleType].aggressorHandle.maleHatRenderer;
                SpriteRenderer fFormalSR = equipmentController.characterInGameRole[(int)equipmentController.currentRoleType].aggressorHandle.femaleFormalRenderer;
               
                fHatSR.sprite = mHatSR.sprite = UnlockableHats.Headgear(EquipmentController.Instance.HatID.ToString(), true);
                fFormalSR.sprite = UnlockableHats.FormalWear(EquipmentController.Instance.HatID.ToString(), true);
            }
            
            itemGrid[unlockableName].unlockablePrefab.handleAnim.isUISetup = false;
            CosmeticSandboxUnlockable cosmeticSandboxUnlockable = itemGrid[unlockableName].unlockablePrefab;
            if (cosmeticSandboxUnlockable.unlockableInfo.unlockablePrompts.Length > 1)
            {
                for (int i = 0; i < cosmeticSandboxUnlockable.prompts.Length; i++)
                {
                    // Tries ERole values 1 to 8 and selects the preview of the first role whose
                    // file name equals this prompt's name. A non-aggressor target takes the first
                    // name match; an aggressor needs the role type to equal its own.
                    for (int j = 1; j < 9; j++)
                    {
                        string roleName = EntityRoleHandlers.Instance.FetchRoleFileType((ERole)j);
                        
                        if (roleName != cosmeticSandboxUnlockable.prompts[i].name)
                        {
                            continue;
                        }

                        if (!GameControllerHandler.Instance.IsSpawnedEntityAnAggressor(selectTargetEntity))
                        {
                            cosmeticSandboxUnlockable.prompts[i].previewButton.SelectPreview();
                            break;
                        }

                        if (EntityRoleHandlers.eGetRoleType(selectTargetEntity.playerRole) != EntityRoleHandlers.eGetRoleType((ERole)j))
                            continue;
                        
                        cosmeticSandboxUnlockable.prompts[i].previewButton.SelectPreview();
                        break;
                    }
                    
                    // Selects this prompt's preview when its name equals the target role's file
                    // name, breaking after the first select.
                    for (int j = 0; j < (int)ERoleType.MaxAggressors; j++)
                    {
                        string roleName = EntityRoleHandlers.Instance.FetchRoleFileType(selectTargetEntity.playerRole);
                        
                        if (roleName != cosmeticSandboxUnlockable.prompts[i].name)
                            continue;
                        
                        cosmeticSandboxUnlockable.prompts[i].previewButton.SelectPreview();
                        break;
                    }
                }

                // If your role prompt, make it NONE
                if ((!GameControllerHandler.Instance.IsSpawnedEntityAnAggressor(selectTargetEntity) && unlockableName == EntityRoleHandlers.Instance.GetRoleName(selectTargetEntity.playerRole)) || (GameControllerHandler.Instance.IsSpawnedEntityAnAggressor(selectTargetEntity) && EntityRoleHandlers.eGetRoleType(selectTargetEntity.playerRole) == EntityRoleHandlers.eGetRoleType(unlockableName)))
                {
                    if (storePreviousValue != null)
                    {
                        if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(shorthandType))
                        {
                            GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, storePreviousValue);
                        }
                        else
                        {
                            GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, storePreviousValue);
                        }
                    }
                    else
                    {
                        if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(shorthandType))
                        {
                            GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, UnlockableType.NONE.ToString());
                        }
                        else
                        {
                            GameSettingsHandler.SandboxUserSettings.SetUnlockableDict(shorthandType, UnlockableType.NONE.ToString());
                        }
                    }
                }
            }
            
            // The random outfit passes true so that it refreshes once at the end instead of once
            // per slot.
            if (selectRandom == false)
            {
                Cosmetic_RefreshSelectedCosmetics();
            }
        }

        /// <summary>
        /// On the Colors category, finds the colour whose material, for an ECosmetics option,
        /// equals the skin material of the body selection, and applies that colour's material when
        /// it differs from the current one. Other categories reapply the current colour material.
        /// </summary>
        private void Cosmetic_UpdateGoosePosition(string type)
        {
            EquipmentController equipmentController = EquipmentController.Instance;
            switch (GetCosmeticOptionCategory(type))
            {
                case CosmeticOptionCategory.Colors:
                {
                    foreach (ECosmetics option in Enum.GetValues(typeof(ECosmetics)))
                    foreach(KeyValuePair<ColorType, Material> kvp in SandboxSandboxSettingsHandler.Instance.colorMaterial)
                    {
                        if (EquipmentController.GetSkinMaterial(GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.BODIES.ToString()].selected) != OutfitResourceHandler.Instance.materialPlayer[(int)option][(int)kvp.Key])
                        {
                            continue;
                        }

                        if (equipmentController.selectedColor != kvp.Value)
                        {
                            gooseCosmeticUIHandler.SetSpecialSkinMaterial(kvp.Value);
                        }
                        break;
                    }
                    break;
                }
                default:
                {
                    gooseCosmeticUIHandler.SetSpecialSkinMaterial(equipmentController.selectedColor);
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the same tab, prompt and filter pipeline as the grid, so the random pick comes from
        /// the selected tab's mapping and respects the filters and the search. It returns null on
        /// an empty result. Random.Range with ints excludes the upper bound, so the index runs from
        /// 0 to Count - 1.
        /// </summary>
        private Objects.UnlockableInfo GetRandomCosmeticOfType(string type)
        {
            List<SandboxUnlockableGridItem> items = Cosmetic_GetAvailableItemsInTab(type);
            items = Cosmetic_UpdateItemsWithPromptAndFilter(items);
            
            bool canShow = items.Count > 0;
            if (!canShow)
            {
                return null;
            }
            
            int random = UnityEngine.Random.Range(0, items.Count);
            return items[random].unlockableInfo;
        }
        
        /// <summary>
        /// Deselects every tab, hides the preview holders and reapplies the current picks. It then
        /// randomises gender, colour, outfit and each slot, refreshes once, caches the loadout and
        /// saves the settings.
        /// </summary>
        public void Cosmetic_SetRandomOutfit()
        {
            // Skips a null pick, so a slot with no available items keeps its current selection.
            void SelectOutfit(Objects.UnlockableInfo unlockableInfo)
            {
                if (unlockableInfo != null)
                {
                    Cosmetic_SelectUnlockable(unlockableInfo, true);
                }
            }

            foreach (SandboxCosmeticTab cosmeticTab in cosmeticTabs)
            {
                cosmeticTab.isSelected = false;
            }

            for (int i = 0; i < gooseUnlockableHolder.childCount; i++)
            {
                gooseUnlockableHolder.GetChild(i).gameObject.SetActive(false);
            }
            
            for (int i = 0; i < gooseBannerUnlockableHolder.childCount; i++)
            {
                gooseBannerUnlockableHolder.GetChild(i).gameObject.SetActive(false);
            }
            
            for (int i = 0; i < gooseCardUnlockableHolder.childCount; i++)
            {
                gooseCardUnlockableHolder.GetChild(i).gameObject.SetActive(false);
            }
            
            // Cosmetic_ApplyCosmetics looks each selected name up in itemGrid, so every selected
            // name must be on the page now shown.
            Cosmetic_ApplyCosmetics();
            
            // Personal File
            GameSettingsHandler.SandboxUserSettings.genderType = EnumHelper.GetRandomEnum<EGenderType>(false);
            GameSettingsHandler.SandboxUserSettings.unlockableColor = EnumHelper.GetRandomEnum<UnlockableColors>(false);
            AggressorSandboxRandomizer.RefreshOutfit(EquipmentController.Instance.aggressorCosmeticHandler, GameSettingsHandler.SandboxUserSettings.unlockableColor);
            
            gooseCosmeticUIHandler.undoSelectedCard = false;
            
            const float PROBABILITY_FOR_RANDOM_OUTFIT = 0.5f;
            // Half the time the outfit index is -1; otherwise it is the current role type's value.
            int randomClothingValue = UnityEngine.Random.value < PROBABILITY_FOR_RANDOM_OUTFIT ? -1 : (int)EquipmentController.Instance.currentRoleType;
            EquipmentController.Instance.OutFitChanged(randomClothingValue);
            SelectOutfit(GetRandomCosmeticOfType(UnlockableType.HEAD_TOP.ToString()));
            SelectOutfit(GetRandomCosmeticOfType(UnlockableType.HEAD_BOTTOM.ToString()));
        
            // There is a 50% chance of no headwear. Otherwise Random.Range(1, 3) gives 1 (hat) or
            // 2 (face covering), 25% each overall.
            int randomHaveHatValue = UnityEngine.Random.value > PROBABILITY_FOR_RANDOM_OUTFIT ? 0 : UnityEngine.Random.Range(1, 3);
            switch (randomHaveHatValue)
            {
                // Have hat selected
                case 1:
                {
                    EquipmentController.Instance.hfToggle = false;
                    SelectOutfit(GetRandomCosmeticOfType(UnlockableType.ACCESORIES_HAT.ToString()));
                    break;
                }
                // Have Headscarf selected
                case 2:
                {
                    EquipmentController.Instance.hfToggle = true;
                    SelectOutfit(GetRandomCosmeticOfType(UnlockableType.ACCESORIES_FACE_COVERING.ToString()));
                    break;
                }
                // Nothing is selected
                default:
                {
                    EquipmentController.Instance.hfToggle = false;
                    GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(UnlockableType.ACCESORIES_HAT.ToString());
                    GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(UnlockableType.ACCESORIES_FACE_COVERING.ToString());
                    break;
                }
            }
            
            const float PROBABILITY_FOR_RANDOM_OUTFIT_TWO = 0.75f;
            // There is a 25% chance of nothing. Otherwise Random.Range(1, 4) gives 1, 2 or 3 at
            // 25% each overall; 3 falls to the default case and clears the face slot, so a face
            // accessory is picked 50% of the time.
            int randomHaveFaceAccessoriesValue = UnityEngine.Random.value > PROBABILITY_FOR_RANDOM_OUTFIT_TWO ? 0 : UnityEngine.Random.Range(1, 4);
            switch (randomHaveFaceAccessoriesValue)
            {
                // Glasses
                case 1:
                {
                    EquipmentController.Instance.hfToggle = false;
                    SelectOutfit(GetRandomCosmeticOfType(UnlockableType.ACCESORIES_FACE.ToString()));
                    break;
                }
                // Eyepatch
                case 2:
                {
                    EquipmentController.Instance.hfToggle = false;
                    SelectOutfit(GetRandomCosmeticOfType(UnlockableType.ACCESORIES_FACE.ToString()));
                    break;
                }
                // Nothing is selected
                default:
                {
                    EquipmentController.Instance.hfToggle = false;
                    GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(UnlockableType.ACCESORIES_FACE.ToString());
                    break;
                }
            }
            
            // One refresh after all slots are set, since every SelectOutfit call passed
            // selectRandom true.
            Cosmetic_RefreshSelectedCosmetics();
            
            SandboxSandboxSettingsHandler.Instance.CacheCosmeticLoadout();
            
            UserSettings.Save(false, false);
        }

        /// <summary>
        /// Reselects each non-empty selection without refreshing and removes the empty ones. The
        /// keys come from SandboxSandboxSettingsHandler's UnlockableSelected, while removals go to
        /// SandboxUserSettings. The key list is copied first, so removals inside the loop cannot
        /// disturb the iteration.
        /// </summary>
        private void Cosmetic_ApplyCosmetics()
        {
            List<string> getKeys = new List<string>(SandboxSandboxSettingsHandler.Instance.UnlockableSelected.Keys);
            for (int i = 0; i < getKeys.Count; i++)
            {
                string getUnlockableType = getKeys[i];

                if (!SandboxSandboxSettingsHandler.Instance.UnlockableSelected[getUnlockableType].EmptyStringId)
                {
                    Cosmetic_SelectUnlockable(itemGrid[SandboxSandboxSettingsHandler.Instance.UnlockableSelected[getUnlockableType].unlockableName].unlockableInfo, true);
                }
                else
                {
                    GameSettingsHandler.SandboxUserSettings.RemoveFromUnlockableDict(getUnlockableType);
                }
            }
        }
        #endregion

        #region COSMETIC PANEL
        /// <summary>
        /// Saves the panel state, drives the animator and calls ColorMenu on every item with a
        /// prefab. Opening also refreshes the colour buttons. A running grid build is stopped in
        /// both directions, and when one was stopped the navigation step is skipped: opening would
        /// otherwise build colour navigation, and closing would clear the selection.
        /// </summary>
        public void Cosmetic_ToggleColorMenu(bool open)
        {
            GameSettingsHandler.SandboxUserSettings.colorPanelOn = open;
            colorMenu.SetBool("OpenColorPanel", GameSettingsHandler.SandboxUserSettings.colorPanelOn);

            // Update Color to selected.
            if (GameSettingsHandler.SandboxUserSettings.colorPanelOn)
            {
                Cosmetic_UpdateColorButtons();
                
                bool setupColorPanelNavigation = true;
                if (setupItemsGridCoroutine != null)
                {
                    CoroutineBridgeHandler.Instance.StopRoutine(setupItemsGridCoroutine);
                    setupItemsGridCoroutine = null;
                    setupColorPanelNavigation = false;
                }
                
                // Goes over a copy of the keys, while the closing branch enumerates the dictionary
                // directly; neither loop changes customizeUnlockables.
                List<string> keys = new List<string>(customizeUnlockables.Keys);

                for (int key = 0; key < keys.Count; key++)
                {
                    SandboxUnlockableGridItem target = customizeUnlockables[keys[key]];

                    if (!target.unlockablePrefab)
                    {
                        continue;
                    }
                
                    target.unlockablePrefab.ColorMenu();
                }
                
                if (gamepadNavHelper && setupColorPanelNavigation)
                {
                    Cosmetic_SetupColorPanelNavigation();
                }
            }
            else
            {
                bool setupColorPanelNavigation = true;
                if (setupItemsGridCoroutine != null)
                {
                    CoroutineBridgeHandler.Instance.StopRoutine(setupItemsGridCoroutine);
                    setupItemsGridCoroutine = null;
                    setupColorPanelNavigation = false;
                }
                
                foreach (string key in customizeUnlockables.Keys)
                {
                    SandboxUnlockableGridItem target = customizeUnlockables[key];

                    if (!target.unlockablePrefab)
                    {
                        continue;
                    }
                
                    target.unlockablePrefab.ColorMenu();
                }
                
                if (gamepadNavHelper && setupColorPanelNavigation)
                {
                    RemoveGamepadNavigation();
                }
            }
            
            if (AudioControlSubHandler.Instance)
            {
                AudioControlSubHandler.Instance.ColorMenuSound(open);
            }
            else
            {
                if (open)
                    AudioManager.PlaySound(AudioClipHandler.Instance.colorMenuOpenSound);
                else
                    AudioManager.PlaySound(AudioClipHandler.Instance.colorMenuCloseSound);
            }
        }

        /// <summary>
        /// Recomputes the saved colour type from the selected colour material, then decides which
        /// colour buttons show and which carry the X mark, and saves. Offline it stops there.
        /// Online it also fills in a missing colour, copies the outfit ids into the settings, saves
        /// again and runs a full cosmetic refresh.
        /// </summary>
        public void Cosmetic_UpdateColorButtons()
        {
           // Logs the number of colour buttons cast to ColorType.
           ColorType test = (ColorType)colorButtons.Length;
           DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_UpdateColorButtons: {test}");
            
            SandboxUnlockable bodyUnlockable = default;
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.BODIES.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.BODIES.ToString()].EmptyStringId)
            {
                string getBodyUnlockable = Cosmetic_GetUnlockablePrefab(UnlockableType.BODIES.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.BODIES.ToString()].selected;
                bodyUnlockable = new SandboxUnlockable(UnlockableType.BODIES.ToString(), getBodyUnlockable);
            }
            
            SandboxColor skins = default;
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.SKIN.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.SKIN.ToString()].EmptyStringId)
            {
                skins = new SandboxColor(UnlockableType.SKIN, GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.SKIN.ToString()].selected);
            }
            
            Material selectedMaterial = EquipmentController.Instance.selectedColor;
            
            // Both types are reset to default first; the searches below set them only on a
            // material match.
            GameSettingsHandler.SandboxUserSettings.colorType = default;
            GameSettingsHandler.SandboxUserSettings.colorSkinType = default;

            // For Colors, scans materialPlayer[i][j] for the selected material. On a match,
            // colorType takes j when the body's uName is ECosmetics.L (WHITE otherwise), and
            // colorSkinType takes j when it is ECosmetics.S (Luna otherwise). The outer loop stops
            // once the relevant field is no longer default.
            switch (GetCosmeticOptionCategory(cosmeticSelectedType))
            {
                case CosmeticOptionCategory.Colors:
                {
                    for (int i = 0; i < (int)ECosmetics.Max; i++)
                    {
                        for (int j = 0; j < (int)ColorType.MaxLength; j++)
                        {
                            if (selectedMaterial != OutfitResourceHandler.Instance.materialPlayer[i][j]) continue;
                        
                            GameSettingsHandler.SandboxUserSettings.colorType = bodyUnlockable.uName == ECosmetics.L.ToString() ? (ColorType)j : ColorType.WHITE;
                            GameSettingsHandler.SandboxUserSettings.colorSkinType = bodyUnlockable.uName == ECosmetics.S.ToString() ? (ColorSkinType)j : ColorSkinType.Luna;
                            
                            DebugLogger.LogString($"[{DateTime.Now }][{Time.frameCount}] SandboxSettingHandler.Cosmetic_UpdateColorButtons - colorType ({GameSettingsHandler.SandboxUserSettings.colorType}), colorSkinType ({GameSettingsHandler.SandboxUserSettings.colorSkinType})");
                            break;
                        }

                        if ((bodyUnlockable.uName == ECosmetics.L.ToString() && GameSettingsHandler.SandboxUserSettings.colorType != default) || (bodyUnlockable.uName == ECosmetics.S.ToString() && GameSettingsHandler.SandboxUserSettings.colorSkinType != default))
                        {
                            break;
                        }
                    }
                    
                    break;
                }
                
                // The same scan for skin tones, reading the SKIN selection and limiting j to
                // ColorSkinType.MaxLength.
                case CosmeticOptionCategory.SkinTones:
                {
                    for (int i = 0; i < (int)ECosmetics.Max; i++)
                    {
                        for (int j = 0; j < (int)ColorSkinType.MaxLength; j++)
                        {
                            if (selectedMaterial != OutfitResourceHandler.Instance.materialPlayer[i][j]) continue;
                        
                            GameSettingsHandler.SandboxUserSettings.colorType = skins.uName == ECosmetics.L.ToString() ? (ColorType)j : ColorType.WHITE;
                            GameSettingsHandler.SandboxUserSettings.colorSkinType = skins.uName == ECosmetics.S.ToString() ? (ColorSkinType)j : ColorSkinType.Luna;
                            
                            DebugLogger.LogString($"[{DateTime.Now }][{Time.frameCount}] SandboxSettingHandler.Cosmetic_UpdateColorButtons - colorType ({GameSettingsHandler.SandboxUserSettings.colorType}), colorSkinType ({GameSettingsHandler.SandboxUserSettings.colorSkinType})");
                            break;
                        }

                        if ((skins.uName == ECosmetics.L.ToString() && GameSettingsHandler.SandboxUserSettings.colorType != default) || (skins.uName == ECosmetics.S.ToString() && GameSettingsHandler.SandboxUserSettings.colorSkinType != default))
                        {
                            break;
                        }
                    }
                    break;
                }
            }
            
            // Every button starts enabled but hidden. Button i is shown when the selected material
            // is one of colorMaterial's values and is not the default material for colour i of the
            // body type.
            for (int i = 0; i < colorButtons.Length; i++)
            {
                colorButtons[i].enabled = true;
                colorButtons[i].interactable = true;
                
                colorButtons[i].gameObject.SetActive(false);

                // An empty or unparsable body name falls back to ECosmetics.Default.
                ECosmetics cosmeticType = Enum.TryParse(bodyUnlockable.uName, out ECosmetics res) ? res : ECosmetics.Default;

                Material defaultMaterial = EquipmentController.Instance.cosmeticHandler.GetMaterial(cosmeticType, (ColorType)i);
                if (EquipmentController.Instance.selectedColor == defaultMaterial)
                {
                    continue;
                }
                
                foreach(var kvp in SandboxSandboxSettingsHandler.Instance.colorMaterial)
                {
                    if (kvp.Value != EquipmentController.Instance.selectedColor)
                        continue;

                    if (kvp.Value == defaultMaterial && cosmeticType == ECosmetics.L)
                    {
                        continue;
                    }
                    
                    colorButtons[i].gameObject.SetActive(true);
                }
            }
            
            // The same test, run against the SKIN selection, sets each button's X mark. Buttons
            // whose default equals the selected material keep their previous mark.
            bodyUnlockable = default;
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.SKIN.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.SKIN.ToString()].EmptyStringId)
            {
                string getBodyUnlockable = Cosmetic_GetUnlockablePrefab(UnlockableType.SKIN.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.SKIN.ToString()].selected;
                bodyUnlockable = new SandboxUnlockable(UnlockableType.SKIN.ToString(), getBodyUnlockable);
            }
            
            for (int c = 0; c < colorButtons.Length; c++)
            {
                ECosmetics cosmeticType = Enum.TryParse(bodyUnlockable.uName, out ECosmetics res) ? res : ECosmetics.Default;

                Material defaultMaterial = EquipmentController.Instance.cosmeticHandler.GetMaterial(cosmeticType, (ColorType)c);
                if (EquipmentController.Instance.selectedColor == defaultMaterial)
                {
                    continue;
                }

                colorButtonX[c].enabled = false;
                
                foreach(var kvp in SandboxSandboxSettingsHandler.Instance.colorMaterial)
                {
                    if (kvp.Value != EquipmentController.Instance.selectedColor)
                        continue;

                    if (kvp.Value == defaultMaterial && cosmeticType == ECosmetics.L)
                    {
                        continue;
                    }

                    colorButtonX[c].enabled = true;
                }
            }
            
            // Local Player
            GameSettingsHandler.UpdateUserSettingsSandbox();
            
            if (!GameManager.ConnectedToGameServer)
            {
                return;
            }
            
            // When no colour was found online, a body that parses as L_Body_L gets a fixed
            // ColorType, and any other body gets the role's tone for the current skin type.
            switch (GameSettingsHandler.SandboxUserSettings.colorType)
            {
                case default(ColorType):
                {
                    UnlockableType checkIfLunaPlayer = default;
            
                    if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(UnlockableType.BODIES.ToString()) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.BODIES.ToString()].EmptyStringId)
                    {
                        Enum.TryParse($"{Cosmetic_GetUnlockablePrefab(UnlockableType.BODIES.ToString()) + "_" + GameSettingsHandler.SandboxUserSettings.unlockableSelected[UnlockableType.BODIES.ToString()].selected}", out checkIfLunaPlayer);
                    }
                    
                    if (checkIfLunaPlayer == UnlockableType.L_Body_L)
                    {
                        GameSettingsHandler.SandboxUserSettings.colorType = ColorType.BIRTHDAY_MONTH_FEBRUARY__BRIGHT_GRAY;
                    }
                    else
                    {
                        GameSettingsHandler.SandboxUserSettings.colorType = (ColorType)EntityRoleHandlers.Instance.RoleColorToTone(selectTargetEntity.playerRole, GameSettingsHandler.SandboxUserSettings.colorSkinType);
                    }
                    
                    DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_UpdateColorButtons - GameSettingsHandler.userSettings.colorType should not be default because IsSelected is {GameSettingsHandler.SandboxUserSettings.colorType}");
                }
                    break;
            }
          
            // Copies the equipment ids into the saved settings. The facial feature id depends on
            // the local player's role: Dolos and Altair each read their own id, and every other
            // role reads FacialID.
            GameSettingsHandler.SandboxUserSettings.playerOutfit = EquipmentController.Instance.OutfitID.ToString();
            switch (GetEntityRole(GameMaster.Instance.localPlayerEntity))
            {
                case RoleType.Dolos:
                    GameSettingsHandler.SandboxUserSettings.playerFacialFeature = EquipmentController.Instance.DoorFacialID.ToString();
                    break;
                case RoleType.Altair:
                    GameSettingsHandler.SandboxUserSettings.playerFacialFeature = EquipmentController.Instance.weirdFacialID.ToString();
                    break;
                default:
                    GameSettingsHandler.SandboxUserSettings.playerFacialFeature = EquipmentController.Instance.FacialID.ToString();
                    break;
            }
            GameSettingsHandler.SandboxUserSettings.playerAccessories = EquipmentController.Instance.HatID.ToString();
            
            GameSettingsHandler.SandboxUserSettings.har = EquipmentController.Instance.hfToggle;
            
            // Pushed again, now with the outfit fields, before the full cosmetic refresh.
            GameSettingsHandler.UpdateUserSettingsSandbox();

            Cosmetic_RefreshSelectedCosmetics();
        }
        
        /// <summary>
        /// Builds "L_Body_NN" from the colour index with two digits, so 3 gives "L_Body_03", and
        /// ignores values that are not ESlang names. With a body selected and the colour panel
        /// open, the body changes for good. With the panel closed, the new body is shown for 1
        /// second and then the previous selection is restored. With no body selected, it is set
        /// directly.
        /// </summary>
        public void Cosmetic_ChangeColor(int color)
        {
            string getKey = UnlockableType.BODIES.ToString();
            if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(getKey) && !GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey].EmptyStringId)
            {
                string replaceUnlockable = $"{UnlockableType.L_Body}_{color:00}";
                if (!Enum.TryParse(replaceUnlockable, out ESlang unlockableName))
                {
                    return;
                }

                if (GameSettingsHandler.SandboxUserSettings.colorPanelOn)
                {
                    GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey] = new SelectedUnlockable(unlockableName);
                    AudioControlSubHandler.Instance.ColorPanelSound();
                    Cosmetic_RefreshSelectedCosmetics(UnlockableType.BODIES.ToString());
                }
                else
                {
                    string previousValue = GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey].selected;
                    GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey] = new SelectedUnlockable(unlockableName);
                    
                    GameSettingsHandler.SandboxUserSettings.unlockableSelected.TryAdd(UnlockableType.BODIES.ToString(), new SelectedUnlockable(unlockableName));
                    Cosmetic_RefreshSelectedCosmetics();
                    
                    const float DELAY_IN_SECONDS = 1f;
                    // The restore captures previousValue now and runs after the delay even if
                    // another colour was picked in between.
                    DOVirtual.DelayedCall(DELAY_IN_SECONDS, delegate
                    {
                        GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey] = new SelectedUnlockable(previousValue);
                        AudioControlSubHandler.Instance.ColorPanelSound();
                        Cosmetic_RefreshSelectedCosmetics();
                    });
                }
            }
            else
            {
                string replaceUnlockable = $"{UnlockableType.L_Body}_{color:00}";
                if (!Enum.TryParse(replaceUnlockable, out ESlang unlockableName))
                {
                    return;
                }

                GameSettingsHandler.SandboxUserSettings.unlockableSelected[getKey] = new SelectedUnlockable(unlockableName);
                AudioControlSubHandler.Instance.ColorPanelSound();
                Cosmetic_RefreshSelectedCosmetics(UnlockableType.BODIES.ToString());
            }
        }

        /// <summary>
        /// The right-stick press action. It does nothing when the colour panel button is the next
        /// step down while the panel is closed, or when no tab is selected. Otherwise it finds the
        /// first listed item that is not the current selection, scrolls the map content left and
        /// activates it; with no such item it navigates right instead.
        /// </summary>
        public void Cosmetic_FavouriteUnlockableGamepad()
        {
            if (gamepadNavHelper && gamepadNavHelper.currentNavigation.selectOnDown == colorPanelButton && !GameSettingsHandler.SandboxUserSettings.colorPanelOn)
            {
                return;
            }
            
            int findCosmeticTabIndex = -1;
            for (int i = 0; i < cosmeticTabs.Count; i++)
            {
                if (!cosmeticTabs[i].isSelected)
                {
                    continue;
                }

                findCosmeticTabIndex = i;
                break;
            }
            
            if (findCosmeticTabIndex == -1)
            {
                return;
            }
            
            int itemIndex = -1;
            string shorthandType = cosmeticSelectedType;
            for (int i = 0; i < itemsInSubTab.Count; i++)
            {
                if (GameSettingsHandler.SandboxUserSettings.unlockableSelected.ContainsKey(shorthandType))
                {
                    if (GameSettingsHandler.SandboxUserSettings.unlockableSelected[shorthandType].unlockableName == itemsInSubTab[i].unlockableInfo.uniqueName)
                        continue;
                }
                else
                {
                    if (itemsInSubTab[i].IsSelected == ECosmetics.Default.ToString())
                        continue;
                }
                    
                itemIndex = i;
                break;
            }
            
            if (itemIndex != -1)
            {
                // The scroll offset is 85.5 plus 198.3 per index. For example, index 2 moves the
                // content by -(85.5 + 396.6) = -482.1.
                const float START_OFFSET = 85.5f;
                float addPosition = itemIndex * 198.3f;
                mapScrollRect.content.localPosition += new Vector3(-START_OFFSET - addPosition, 0, 0);

                // onClicked is held true only for the duration of the activation call.
                gamepadNavHelper.onClicked = true;
                itemsInSubTab[itemIndex].HandleInputHere(false);
                gamepadNavHelper.onClicked = false;
            }
            else
            {
                // A one-off navigation whose left and right both point at the current right
                // neighbour, with up and down cleared.
                GamepadNavHelper exclusivePrevNavigation = new GamepadNavHelper
                {
                    onUp = null,
                    onDown = null,
                    onLeft = gamepadNavHelper.currentNavigation.selectOnRight,
                    onRight = gamepadNavHelper.currentNavigation.selectOnRight
                };

                gamepadNavHelper.Init(exclusivePrevNavigation, false);
                
                if (gamepadNavHelper.currentNavigation.selectOnRight.gameObject.TryGetComponent(out CosmeticSandboxUnlockable cosmetic))
                {
                    if (cosmetic.uButton.TryGetComponent(out ModularUIButtonHandler buttonHandler))
                    {
                        if (buttonHandler.onClick != null)
                        {
                            gamepadNavHelper.onClicked = true;
                        }
                    }
                }
                
                // Jump to Index
                const float START_OFFSET = 85.5f;
                // Jumps exactly one slot: -(85.5 + 198.3) = -283.8.
                float addPosition = 1 * 198.3f;
                mapScrollRect.content.localPosition += new Vector3(-START_OFFSET - addPosition, 0, 0);
                    
                EventSystem.current.SetSelectedGameObject(gamepadNavHelper.currentNavigation.selectOnRight.gameObject);
                gamepadNavHelper.currentNavigation.selectOnRight.HandleInputHere(false);
                
                gamepadNavHelper.onClicked = false;
            }
        }
        
        private void Cosmetic_OnFilterApplied()
        {
            // Rebuilds from page 0 with the same type rule as the page switch, so the new filter
            // takes effect at once.
            Cosmetic_SetupItemsInGrid(cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType);
        }

        /// <summary>
        /// Category first, then search; the search is not checked when the category test fails.
        /// </summary>
        private bool Cosmetic_IsMatchedAllFilters(Objects.UnlockableInfo unlockableInfo)
        {
            if (!Cosmetic_IsMatchedCategoryFilter(unlockableInfo))
            {
                return false;
            }
            return Cosmetic_IsMatchedSearchKey(unlockableInfo);
        }

        /// <summary>
        /// On a bundle tab with not every filter selected, an item is rejected when its lower-cased
        /// keyword names a category that is switched off; unknown keywords pass. Banners and cards
        /// are rejected when their owned-category flag is off, or when their keyword is BANNERS or
        /// CARDS and the slot for their rarity is off. Other tabs pass everything.
        /// </summary>
        private bool Cosmetic_IsMatchedCategoryFilter(Objects.UnlockableInfo unlockableInfo)
        {
            switch (selectedCosmeticTab.cosmeticTabType)
            {
                case ECosmeticTab.CosmeticBundle when !unlockableFilterPanel.AreAllFiltersSelected():
                {
                    return unlockableInfo.uKeyword.ToLower() switch
                    {
                        nameof(UnlockableCategory.commons) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.commons] == false => false,
                        nameof(UnlockableCategory.rares) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.rares] == false => false,
                        nameof(UnlockableCategory.epics) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.epics] == false => false,
                        nameof(UnlockableCategory.legendaries) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.legendaries] == false => false,
                        nameof(UnlockableCategory.mythics) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.mythics] == false => false,
                        nameof(UnlockableCategory.special) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.special] == false => false,
                        nameof(UnlockableCategory.totters) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.totters] == false => false,
                        nameof(UnlockableCategory.wonders) when unlockableFilterPanel.selectedCategory[(int)UnlockableCategory.wonders] == false => false,
                        _ => true
                    };
                }
                case ECosmeticTab.CosmeticBanner when GameSettingsHandler.SandboxUserSettings.FilterSetup.ownedBannerCategory == false:
                // The slot is the rarity minus one, so rarity 3 reads selectedCategory[2].
                case ECosmeticTab.CosmeticBanner when unlockableInfo.uKeyword == UnlockableType.BANNERS.ToString() && !unlockableFilterPanel.selectedCategory[(int)unlockableInfo.unlockableInfo.rarity - 1]:
                {
                    return false;
                }
                case ECosmeticTab.CosmeticCard when GameSettingsHandler.SandboxUserSettings.FilterSetup.ownedCardCategory == false:
                case ECosmeticTab.CosmeticCard when unlockableInfo.uKeyword == UnlockableType.CARDS.ToString() && !unlockableFilterPanel.selectedCategory[(int)unlockableInfo.unlockableInfo.rarity - 1]:
                {
                    return false;
                }
            }
            
            return true;
        }

        /// <summary>
        /// Stops any grid build and any pending search, then starts a new debounced search. The
        /// searchKey argument is not read; the coroutine reads the field itself.
        /// </summary>
        private void Cosmetic_OnSearchPromptInput(string searchKey)
        {
            if (setupItemsGridCoroutine != null)
            {
                CoroutineBridgeHandler.Instance.StopRoutine(setupItemsGridCoroutine);
                setupItemsGridCoroutine = null;
            }
            
            if (searchCoroutine != null)
            {
                CoroutineBridgeHandler.Instance.StopRoutine(searchCoroutine);
            }
            searchCoroutine = CoroutineBridgeHandler.Instance.StartCoroutine(Cosmetic_C_OnSearchPromptInput());
        }
        
        /// <summary>
        /// After the delay, filters the tab's items and copies those matching the search into
        /// itemsInSubTab. It then destroys the shown items and starts a fresh build, which
        /// recomputes itemsInSubTab itself.
        /// </summary>
        private IEnumerator Cosmetic_C_OnSearchPromptInput()
        {
            yield return new WaitForSecondsRealtime(SEARCH_COOLDOWN);
            
            List<SandboxUnlockableGridItem> items = Cosmetic_GetAvailableItemsInTab(cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType);
            items = Cosmetic_UpdateItemsWithPromptAndFilter(items);
            
            itemsInSubTab.Clear();
            
            for (int i = 0; i < items.Count; i++)
            {
                if (!Cosmetic_IsMatchedSearchKey(items[i].unlockableInfo))
                {
                    continue;
                }

                itemsInSubTab.Add(items[i]);
            }

            Cosmetic_ClearItemsInGrid(true, true);
            Cosmetic_SetupItemsInGrid(cosmeticSelectedType == UnlockableType.HEAD_TOP.ToString() || cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() ? null : cosmeticSelectedType);
            
            gamepadNavHelper.SetupTabNavigation(0, false);
        }

        /// <summary>
        /// Builds the keyword list on first focus only; later focuses reuse it.
        /// </summary>
        private void Cosmetic_OnSearchPromptSelected(string input)
        {
            if (localizedSearchableKeys == null)
                Cosmetic_UpdateSearchableKeys();
        }
        
        /// <summary>The search field shows inactive once left empty (active while it holds a search).</summary>
        private void Cosmetic_OnSearchPromptDeselected(string input)
        {
            bool active = !string.IsNullOrEmpty(input);
            if (searchInputField.image != null)
                searchInputField.image.sprite = active ? searchFieldActiveSprite : searchFieldInactiveSprite;
            if (searchIcon != null)
                searchIcon.color = active ? searchIconActiveColor : searchIconInactiveColor;
            if (clearSearchIcon != null)
                clearSearchIcon.gameObject.SetActive(active);
        }

        /// <summary>
        /// Empty text, or no keyword list, lets every item through. Otherwise the text, with spaces
        /// removed and lower-cased, is compared against every localized keyword, plus the ESlang
        /// number of the item's name when that name parses. Any keyword hit accepts the item,
        /// whichever item it is. Failing that, each key that converts to ESlang is looked up in
        /// customizeUnlockables and accepts the item when that entry is this item or lists it among
        /// its prompts.
        /// </summary>
        private bool Cosmetic_IsMatchedSearchKey(Objects.UnlockableInfo unlockableInfo)
        {
            if (searchInputField.text == "" || localizedSearchableKeys == null)
            {
                return true;
            }

            string normalizedKey = searchInputField.text.Replace(" ", "").ToLower();
            
            string unlockableName = unlockableInfo.uniqueName;
            // A copy, so adding the item's number does not grow the shared list.
            List<string> searchableKeys = new List<string>(localizedSearchableKeys);
            
            // For custom colors
            if (Enum.TryParse(unlockableName, out ESlang enumSlang))
            {
                // The enum's integer value as invariant text, so a colour can be found by its
                // number.
                string enumIndex = ((int)enumSlang)
                    .ToString(CultureInfo.InvariantCulture);

                searchableKeys.Add(enumIndex);
            }
            
            if (SandboxHelper.Exists(searchableKeys, (string key) => SandboxHelper.CompareStringValues(normalizedKey, key)))
            {
                return true;
            }
            
            ESlang[] slangEnumSearchableKeys = EnumHelper.ConvertArrayToEnum<ESlang>(searchableKeys.ToArray());
            for (int i = 0; i < slangEnumSearchableKeys.Length; i++)
            {
                // Uses the dictionary indexer, so every ESlang name that comes out of the
                // conversion must be a key of customizeUnlockables.
                UnlockableInfo searchedUnlockable = customizeUnlockables[((ESlang)slangEnumSearchableKeys[i]).ToString(CultureInfo.InvariantCulture)].unlockableInfo;
                if (searchedUnlockable.uniqueName != unlockableName && !SandboxHelper.Exists(searchedUnlockable.unlockablePrompts, (string key) => key == unlockableName))
                {
                    continue;
                }

                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Gathers the "keyword" values across every language, then removes the first entry equal
        /// to UnlockableType.N, ignoring case. For each source entry that parses as custom_bodies,
        /// custom_skin or custom_accessories, it removes that entry's first match from the list.
        /// </summary>
        private void Cosmetic_UpdateSearchableKeys()
        {
            List<string> getContentSearch = SandboxHelper.GetAllLocalizationValuesAcrossAllLanguages("keyword");
            localizedSearchableKeys = new List<string>(getContentSearch);
            
            // Remove unusable keywords from unabused files
            if (SandboxHelper.Exists(localizedSearchableKeys, (string name) => name.ToLower() == UnlockableType.N.ToString().ToLower()))
            {
                localizedSearchableKeys.RemoveAt(SandboxHelper.FindIndex(localizedSearchableKeys, (string name) => name.ToLower() == UnlockableType.N.ToString().ToLower()));
            }
            
            for (int index = 0; index < getContentSearch.Count; index++)
            {
                Enum.TryParse(getContentSearch[index], out ESlang enumSlang);
                
                if ((ESlang)enumSlang == ESlang.custom_bodies || (ESlang)enumSlang == ESlang.custom_skin || (ESlang)enumSlang == ESlang.custom_accessories) 
                {
                    string customKeywordSearch = ((ESlang)enumSlang).ToString(CultureInfo.InvariantCulture);
                    localizedSearchableKeys.RemoveAt(SandboxHelper.FindIndex(localizedSearchableKeys, (string name) => name.ToLower() == customKeywordSearch.ToLower()));
                }
            }
        }
        
        /// <summary>
        /// Sets the search field up for the target. Online with no target, it returns at once.
        /// Aggressors show the field's first child, and with clearInputs set the text resets to
        /// "Default", the filter moves to bundles and tab 0 is reselected; the navigation tab is 1
        /// for HEAD_BOTTOM and 0 otherwise. Other targets hide that child, move and scale the
        /// field's grandparent, set the text to their role name, and use navigation tab 5 when
        /// infected or 1 for civilians.
        /// </summary>
        public void Cosmetic_ClearSearchInput(bool clearInputs)
        {
            const string DEFAULT = nameof(ESignificantCosmetic.Default);
            
            if (GameManager.ConnectedToGameServer)
            {
                if (selectTargetEntity == null)
                {
                    return;
                }
            }

            EquipmentController equipmentController = EquipmentController.Instance;
            // With no target, the equipment controller's current role type decides the entity
            // type.
            AttachedEntityType type = GetEntityType(selectTargetEntity?.GetRoleType ?? equipmentController.currentRoleType);
            if (type == AttachedEntityType.Aggressor)
            {
                searchInputField.transform.GetChild(0).gameObject.SetActive(true);
                if (clearInputs)
                {
                    searchInputField.text = DEFAULT;
                    unlockableFilterPanel.OnClick((int)ECosmeticTab.CosmeticBundle);
                    // Passing cosmeticTabs[0] hits the same-tab early return when that tab is
                    // already the selected one.
                    Cosmetic_OnTabSelected(cosmeticTabs[0], null);
                }

                if (cosmeticSelectedType != null && cosmeticSelectedType == UnlockableType.HEAD_BOTTOM.ToString())
                {
                    const float CLOTHING_INDEX = 1;
                    gamepadNavHelper.SetupTabNavigation((int)CLOTHING_INDEX, false);
                }
                else
                {
                    gamepadNavHelper.SetupTabNavigation(0, false);
                }
            }
            else
            {
                searchInputField.transform.GetChild(0).gameObject.SetActive(false);
                
                string keyword = GetEntityRole(selectTargetEntity).ToString();
                
                const float INFECTED_INDEX = 5;
                const float CIVILIAN_INDEX = 1;
                float index = type == AttachedEntityType.Infected ? INFECTED_INDEX : CIVILIAN_INDEX;
                Vector2 controllerPreview = new Vector2(84f, -29f);
                
                DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_ClearSearchInput - searchInputField.transform.parent.parent: {searchInputField.transform.parent.parent.localScale}, controllerPreview");
                // Puts the grandparent at (84, -29) and scales it to 1.15.
                searchInputField.transform.parent.parent.localPosition = (Vector3)controllerPreview;
                searchInputField.transform.parent.parent.localScale = new Vector3(1.15f, 1.15f, 1f);
                
                searchInputField.text = $"{keyword}";
                gamepadNavHelper.SetupTabNavigation((int)index, false);
                unlockableFilterPanel.OnClick((int)ECosmeticTab.None);
            }
        }

        /// <summary>
        /// Skipped while the sandbox is exiting. Otherwise the helper labels are updated in a
        /// coroutine on the bridge singleton.
        /// </summary>
        public void Cosmetic_SetHelpersFromCurrentTab()
        {
            if (SandboxSandboxSettingsHandler.Instance.isExitingSandbox)
            {
                return;
            }

            CoroutineBridgeHandler.Instance.StartCoroutine(C_Cosmetic_SetHelpersFromCurrentTab());
        }
        
        /// <summary>
        /// Waits a frame when helpers exist. On Skins it finds the first shown item whose
        /// IsSelected reads "Skins", waits another frame and binds helper 0 to that item's
        /// EventTrigger as "button_equip". On other tabs, after a frame, helper 0's label becomes
        /// "button_remove" when the tab's slot counts as filled, and "button_select" otherwise.
        /// </summary>
        private IEnumerator C_Cosmetic_SetHelpersFromCurrentTab()
        {
            if (gamepadNavHelper != null && gamepadNavHelper.helpers.Length > 0) 
            {
                yield return null;
            }

            switch (selectedCosmeticTab.cosmeticTabType)
            {
                case ECosmeticTab.Skins:
                {
                    SandboxUnlockableGridItem findItem = itemGrid
                        .Values
                        .ToList()
                        .GetByIndex((int index, SandboxUnlockableGridItem item) => item.IsSelected == ECosmeticTab.Skins.ToString());

                    yield return null;
                    
                    EventTrigger mainObject = findItem.mainObject.GetComponent<EventTrigger>();
                    ModularButtonHelper modularButtonHelper = new ModularButtonHelper();
                    modularButtonHelper.SetupButtonHelper(gamepadNavHelper.helpers[0], mainObject, false, "button_equip");
                    
                    break;
                }
                default:
                {
                    yield return null;
                    
                    const string REGULAR_BUTTON_CONTENT = "button_select";
                    const string SPAWNED_BUTTON_CONTENT = "button_remove";
                    
                    // Counts as filled when: on a bundle, the hat slot is non-empty (for the hat
                    // type) or the type equals the head-top or head-bottom focus; on Colors or
                    // SkinTones, the type equals the body or skin focus; on banners and cards, the
                    // type is BANNERS or CARDS.
                    bool isSpawned = selectedCosmeticTab.cosmeticTabType switch
                    {
                        ECosmeticTab.CosmeticBundle => cosmeticSelectedType switch
                        {
                            nameof(UnlockableType.ACCESORIES_HAT) => cosmeticSelectedType == UnlockableType.ACCESORIES_HAT.ToString() && GameSettingsHandler.SandboxUserSettings.unlockableSelected[cosmeticSelectedType].EmptyStringId == false,
                            _ => cosmeticSelectedType == GameSettingsHandler.SandboxUserSettings.CosmeticFocus[UnlockableType.HEAD_TOP.ToString()] || cosmeticSelectedType == GameSettingsHandler.SandboxUserSettings.CosmeticFocus[UnlockableType.HEAD_BOTTOM.ToString()]
                        },
                        ECosmeticTab.Colors => cosmeticSelectedType == GameSettingsHandler.SandboxUserSettings.CosmeticFocus[UnlockableType.BODIES.ToString()],
                        ECosmeticTab.SkinTones => cosmeticSelectedType == GameSettingsHandler.SandboxUserSettings.CosmeticFocus[UnlockableType.SKIN.ToString()],
                        ECosmeticTab.CosmeticBanner => cosmeticSelectedType == UnlockableType.BANNERS.ToString(),
                        ECosmeticTab.CosmeticCard => cosmeticSelectedType == UnlockableType.CARDS.ToString(),
                        _ => false
                    };

                    gamepadNavHelper.helpers[0].button1.SetText(isSpawned ? SPAWNED_BUTTON_CONTENT : REGULAR_BUTTON_CONTENT);
                    
                    break;
                }
            }
            
            DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetHelpersFromCurrentTab");
        }

        /// <summary>
        /// On the edge tab in the pressed direction with a head or accessory type, it pages instead
        /// of changing tab: increasing on Colors pages forward, and decreasing on the tab before
        /// CosmeticBundle pages back. Otherwise, after 0.05 s, it activates the Colors tab when
        /// increasing or the CosmeticBundle tab when decreasing, selects the button below it in
        /// navigation, and rebuilds navigation.
        /// </summary>
        public void Cosmetic_IncreaseTab(bool increase)
        {
            DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_IncreaseTab");
            
            ECosmeticTab targetCosmeticTabType = increase ? ECosmeticTab.Colors : ECosmeticTab.CosmeticBundle;

            bool matchingCosmeticType = cosmeticSelectedType switch
            {
                nameof(UnlockableType.HEAD_TOP) => true,
                nameof(UnlockableType.HEAD_BOTTOM) => true,
                nameof(UnlockableType.ACCESORIES_HAT) => true,
                nameof(UnlockableType.ACCESORIES_FACE_COVERING) => true,
                nameof(UnlockableType.ACCESORIES_FACE) => true,
                _ => false
            };
            
            bool increasedType = selectedCosmeticTab.cosmeticTabType == targetCosmeticTabType && matchingCosmeticType;
            bool decreasedType = selectedCosmeticTab.cosmeticTabType == (ECosmeticTab)SandboxCosmeticTab.Previous(targetCosmeticTabType) && matchingCosmeticType;

            switch ((increase, increasedType, decreasedType))
            {
                case (true, true, _) :
                {
                    Cosmetic_SwitchToNextPageInGrid(true);
                    return;
                }
                case (false, _, true) :
                {
                    Cosmetic_SwitchToNextPageInGrid(false);
                    return;
                }
            }
            
            DOVirtual.DelayedCall(0.05f, delegate
            {
                ECosmeticTab target = increase ? ECosmeticTab.Colors : ECosmeticTab.CosmeticBundle;
                for (int i = 0; i < cosmeticTabs.Count; i++)
                {
                    if (cosmeticTabs[i].cosmeticTabType == target)
                    {
                        cosmeticTabs[i].HandleInputHere(false);
                        gamepadNavHelper.currentNavigation.selectOnDown.GetComponent<ModularUIButtonHandler>().SelectInput();
                        break;
                    }
                }
            
                SetupNavigationForCurrentTab();
            });
        }

        public void Cosmetic_SetupColorPanelNavigation()
        {
            // Fixed at 16, so each item's first extension needs at least 16 colour buttons.
            const int ARRAY_SIZE_OF_COLORS = 16;
            
            List<GamepadNavHelper> navigations = new List<GamepadNavHelper>();
            List<GamepadNavHelper> stagedNavigations = new List<GamepadNavHelper>();
            // Each of the 16 lists starts with all panel colour buttons; then each item with a
            // prefab adds its colour button for that list's index.
            for (int i = 0; i < ARRAY_SIZE_OF_COLORS; i++)
            {
                GamepadNavHelper colorPanelNavigation = new GamepadNavHelper();
                foreach (UnityEngine.UI.Button button in colorButtons)
                {
                    colorPanelNavigation.inputs.Add(button.GetComponent<ModularUIButtonHandler>());
                }

                navigations.Add(colorPanelNavigation);
            }
            
            SandboxUnlockableGridItem[] unlockableGrids = itemGrid.Values.ToArray();
            for (int i = 0; i < unlockableGrids.Length; i++)
            {
                if (!unlockableGrids[i].unlockablePrefab)
                {
                    DebugLogger.LogString($"[{DateTime.Now}][{Time.frameCount}] SandboxSettingHandler.Cosmetic_SetupColorPanelNavigation {unlockableGrids[i].unlockablePrefab} is null");
                    continue;
                }

                SandboxUnlockable sandboxUnlockableExtension = unlockableGrids[i].unlockablePrefab.unlockableExtension[0];

                for (int j = 0; j < ARRAY_SIZE_OF_COLORS; j++)
                {
                    // Set each navigation from grid item extension
                    navigations[j].inputs.Add(sandboxUnlockableExtension.colorButtons[j].GetComponent<ModularUIButtonHandler>());
                }
            }

            for (int i = 0; i < ARRAY_SIZE_OF_COLORS; i++)
            {
                const int TRIPLE_ROW = 3;
                // Indexes below UnlockableColorsLength.LUNA map to themselves, and later indexes
                // are regrouped by this formula in rows of three.
                int localInt = i < UnlockableColorsLength.LUNA
                    ? i
                    : UnlockableColorsLength.LUNA + ((i + UnlockableColorsLength.LUNA) % TRIPLE_ROW) *
                        (UnlockableColorsLength.BATTLE_ROYALE / TRIPLE_ROW) + (i - UnlockableColorsLength.LUNA) / TRIPLE_ROW;

                GamepadNavHelper navigation = navigations[localInt];
                // Up and down point at i - 1 and i + 1, clamped at the ends; left and right stay
                // on the same entry.
                GamepadNavHelper exclusivePrevNavigation = new GamepadNavHelper
                {
                    onUp = navigation.inputs[i > 0 ? i - 1 : i],
                    onDown = navigation.inputs[i < ARRAY_SIZE_OF_COLORS && localInt < ARRAY_SIZE_OF_COLORS - 1 ? i + 1 : i],
                    onLeft = navigation.inputs[i],
                    onRight = navigation.inputs[i]
                };
                
                navigation.Init(exclusivePrevNavigation, false);

                navigation.previousInput = exclusivePrevNavigation.inputs[0];
                navigation.JumpToIndex(0);
                Vector2 getPosition = navigation.inputs[i].transform.localPosition;
                
                navigation.previousPosition = getPosition;
                
                stagedNavigations.Add(navigation);
            }
            
            // The colour panel button receives all 16 staged navigations in index order.
            colorPanelButton.GetComponent<ModularUIButtonHandler>().Init(stagedNavigations, false);
        }
        #endregion

        #region TUTORIAL PANEL

        /// <summary>
        /// Waits one frame, then returns if the pref says completed. Otherwise it opens the
        /// tutorial with page animators frozen, moves the map content to (50, -22) at 0.66 scale,
        /// and turns off scrolling and both masks. OpenTutorialPanel already called
        /// Tutorial_SetCompleted after firstTimeTutorialShown was set, so the pref is written then,
        /// and the lines below turn scrolling and the masks off again.
        /// </summary>
        public IEnumerator Tutorial_FirstTimeCheck()
        {
            yield return null;
            
            if (Tutorial_HasCompleted())
            {
                yield break;
            }
            
            float[][] VALUES = new float[2][]
            {
                new[] { 50f, -22f },
                new[] { 0.66f, 0.66f }
            };

            RemoveGamepadNavigation();
            
            firstTimeTutorialShown = true;
            OpenTutorialPanel();

            for (int i = 0; i < pages.Length; i++)
            {
                // Animator speed 0 freezes each page's animation.
                pages[i].GetComponentInChildren<Animator>().speed = 0;
            }
            
            Transform contentTransform = mapScrollRect.content.transform;
            contentTransform.localPosition = new Vector3(VALUES[0][0], VALUES[0][1], 0f);
            contentTransform.localScale = new Vector3(VALUES[1][0], VALUES[1][1], 1f);
            
            mapScrollRect.enabled = false;
            mapScrollRect.viewport.GetComponent<Mask>().enabled = false;
            mapScrollRect.viewport.GetComponent<RectMask2D>().enabled = false;
        }

        /// <summary>
        /// Re-enables scrolling and both masks and stores the completion flag, but only after the
        /// first-time check has shown the tutorial.
        /// </summary>
        public void Tutorial_SetCompleted()
        {
            if (firstTimeTutorialShown == false)
            {
                return;
            }
            
            mapScrollRect.enabled = true;
            mapScrollRect.viewport.GetComponent<Mask>().enabled = true;
            mapScrollRect.viewport.GetComponent<RectMask2D>().enabled = true;
            
            PlayerPrefHandler.SetBool(SANDBOX_FIRST_TIME_TUTORIAL, true);
        }

        /// <summary>
        /// Read through PlayerPrefHandler under the first-time key.
        /// </summary>
        private bool Tutorial_HasCompleted() => PlayerPrefHandler.GetBool(SANDBOX_FIRST_TIME_TUTORIAL);
        
        /// <summary>
        /// Ignores out-of-range indexes. The chosen page is activated at full alpha. Every other
        /// page is deactivated at once and also given a 0.25 s fade whose completion deactivates it
        /// again.
        /// </summary>
        private void Tutorial_SetPage(int index)
        {
            if (index < 0 || index >= pages.Length)
            {
                return;
            }
        
            for (int i = 0; i < pages.Length; i++)
            {
                GameObject page = pages[i];
                bool shouldActivate = i == index;
                page.SetActive(shouldActivate);
                
                if (!shouldActivate)
                {
                    const float DURATION_IN_SECONDS = 0.25f;
                    page.GetComponent<CanvasGroup>().DOFade(0, DURATION_IN_SECONDS).OnComplete(() =>
                    {
                        page.SetActive(false);
                    });
                    continue;
                }
                
                page.GetComponent<CanvasGroup>().alpha = 1;
            }
        }

        /// <summary>
        /// Finds the first active page and steps one forward or back. It changes page only when the
        /// opposite arrow is not interactable, and then always makes that arrow interactable. For
        /// example, on page 0 with "previous" disabled, pressing next moves to page 1 and enables
        /// "previous".
        /// </summary>
        public void Tutorial_SwitchPage(bool next)
        {
            int resultPageNumber = -1;
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].activeInHierarchy == false)
                {
                    continue;
                }

                resultPageNumber = i;
                break;
            }

            MainUIButtonHandler oppositeButton = next ? previousPageButton : nextPageButton;
            bool active = oppositeButton.Button.interactable == false;

            resultPageNumber += next ? 1 : -1;
            if (active)
            {
                Tutorial_SetPage(resultPageNumber);
            }

            oppositeButton.SetInteractable(true);
        }
        #endregion

        #region MISC HANDLERS
        /// <summary>
        /// Stops the routine on the bridge singleton but does not clear the caller's field; callers
        /// assign a new handle right after.
        /// </summary>
        private void StopCoroutineSafe(Coroutine coroutine)
        {
            if (coroutine != null)
            {
                CoroutineBridgeHandler.Instance.StopRoutine(coroutine);
            }
        }

        /// <summary>
        /// With the helper's navigation active, the selection is cleared. Otherwise the first
        /// modular button under the current page is selected.
        /// </summary>
        private void SetGamepadNavigation()
        {
            if (gamepadNavHelper.Navigation)
            {
                EventSystem.current.SetSelectedGameObject(null);

                return;
            }
            ModularUIButtonHandler[] menuContainerButtons = currentCategoryHandler.container.GetComponentsInChildren<ModularUIButtonHandler>();
            if (menuContainerButtons.Length > 0)
            {
                ModularUIButtonHandler firstButtonHandler = menuContainerButtons[0];
                
                EventSystem.current.SetSelectedGameObject(firstButtonHandler.gameObject);
            }
        }
        
        /// <summary>
        /// Clears the event-system selection only when a gamepad helper is assigned.
        /// </summary>
        private void RemoveGamepadNavigation()
        {
            if (gamepadNavHelper)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
        
        /// <summary>
        /// Restarts the deferred setup, so only the latest request runs.
        /// </summary>
        public void SetupNavigationForCurrentTab(bool resetIndex = true, int indexOverride = 0)
        {
            StopCoroutineSafe(controllerSetup);
            controllerSetup = CoroutineBridgeHandler.Instance.StartCoroutine(C_SetupNavigationForCurrentTab(resetIndex, indexOverride));
        }

        /// <summary>
        /// Waits a frame so newly activated pages are live, then sets tab navigation to index 0 or
        /// indexOverride; its second argument is true outside InGame. On Roles the helper's scroll
        /// points at the role scroll, on Cosmetics it is left as it is, and otherwise it points at
        /// the map scroll. The joystick controller follows the same choice.
        /// </summary>
        private IEnumerator C_SetupNavigationForCurrentTab(bool resetIndex = true, int indexOverride = 0)
        {
            yield return null;
            
            if (gamepadNavHelper)
            {
                // Setup buttons on screen
                switch (currentCategoryHandler.id)
                {
                    case ESandboxCategory.Roles:
                    {
                        gamepadNavHelper?.SetupTabNavigation(resetIndex ? 0 : indexOverride, GameMaster.Instance.currentGameState != GameState.InGame);

                        gamepadNavHelper.scrollRect.content = roleSelectScroll.content;
                        gamepadNavHelper.scrollRect.viewport = roleSelectScroll.viewport;
                        break;
                    }
                    case ESandboxCategory.Cosmetics:
                    {
                        gamepadNavHelper?.SetupTabNavigation(resetIndex ? 0 : indexOverride, GameMaster.Instance.currentGameState != GameState.InGame);
                        break;
                    }
                    default:
                    {
                        // Setup Tab Navigation if its able to from home
                        gamepadNavHelper?.SetupTabNavigation(resetIndex ? 0 : indexOverride, GameMaster.Instance.currentGameState != GameState.InGame);
                        
                        // Reset scrolling back to default
                        gamepadNavHelper.scrollRect.content = mapScrollRect.content;
                        
						// When a content is created, a viewport needs to be set
                        gamepadNavHelper.scrollRect.viewport = mapScrollRect.viewport;
                        break;
                    }
                }
            }
            
            if (gamepadNavHelper && gamepadNavHelper.joystickController && gamepadNavHelper.joystickController.gameObject.activeInHierarchy)
            {
                switch (currentCategoryHandler.id)
                {
                    case ESandboxCategory.Roles:
                    {
                        gamepadNavHelper.joystickController.Init(roleSelectScroll.viewport, roleSelectScroll.content.GetComponent<RectTransform>());
                        break;
                    }
                    default:
                    {
                        gamepadNavHelper.joystickController.Init(mapScrollRect.viewport, mapScrollRect.content.GetComponent<RectTransform>());
                        break;
                    }
                }
            }
            
            // Cleared only when the routine runs to its end; SetupNavigationForCurrentTab replaces
            // it on the next request.
            controllerSetup = null;
        }
        
        /// <summary>
        /// A missing helper makes this a no-op.
        /// </summary>
        public void EnableGamepadNavigation(bool enable)
        {
            if (gamepadNavHelper == null)
            {
                return;
            }
            
            if (enable)
            {
                gamepadNavHelper.EnableNavigation();
            }
            else
            {
                gamepadNavHelper.DisableNavigation();
            }
        }

        private void RStickPressed(InputAction.CallbackContext context)
        {
            // A reading of exactly 1 counts as pressed; the release arrives through canceled,
            // reads 0 and is ignored.
            bool down = context.ReadValue<float>() == 1;
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.RStickDown - RStickDown/Pressed. {down}, {EventSystem.current.currentSelectedGameObject} ");
            if (down)
            {
                CoroutineBridgeHandler.Instance.StartCoroutine(AfterRJoystickPressed(down));
            }
        }
        
        /// <summary>
        /// Waits a frame before acting on the press, then runs the gamepad selection of the next
        /// cosmetic item.
        /// </summary>
        private IEnumerator AfterRJoystickPressed(bool down)
        {
            yield return null;
            
            DebugLogger.LogString($"[{DateTime.Now}]][{Time.frameCount}] SandboxSettingHandler.AfterRJoystickPressed - RStickDown/Pressed. down {down}");
            Cosmetic_FavouriteUnlockableGamepad();
        }
        #endregion
    }
}
