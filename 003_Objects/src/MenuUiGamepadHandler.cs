/*
 * Drives gamepad and keyboard focus across the main menu's panels, each of which has its own
 * GamepadNavHelper. The Switch, Setup and On methods turn off the helpers that should stop
 * reacting, turn on the target helper, and then pick a starting element through
 * SetSelectedGameObject. That method skips selection when a keyboard is driving a non-primary
 * control. Start takes the shared PlayerControls and InputManager from GamepadNavigationManager,
 * enables menuActions and hooks the shortcut handlers, which OnDisable unhooks. The quick play and
 * filter flows also show or hide extra objects and rewire back buttons at runtime, and the
 * offlineMode flag tracks which play path was last set up.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.UI;
using Data;
using Objects;

/// <summary>
/// Update reads an EventSystem with GetComponent on this GameObject, so the component is expected
/// to share its GameObject with the scene's EventSystem.
/// </summary>
public class MenuUiGamepadHandler : MonoBehaviour
{
    [Header("Canvas Groups")]
    public GameObject adsPanel;
    /// <summary>
    /// IsMenuOpened treats a panel as open when its group's blocksRaycasts is true, not by its
    /// alpha or active state.
    /// </summary>
    [SerializeField] private CanvasGroup mainMenuCg;
    [SerializeField] private CanvasGroup startGameCg;
    [SerializeField] private CanvasGroup findGameCg;
    [SerializeField] private CanvasGroup modeSelectCg;
    [SerializeField] private CanvasGroup mapSelectCg;
    [SerializeField] private CanvasGroup createGameCg;
    
    
    [Header("Main Menu")]
    [SerializeField] private GamepadNavHelper mainMenuNavHelper;
    public Button mainMenuPlayButton;
    public Button announcementCloseButton;
    public Button signOutButton;
    public FriendButton friendsButton;
    public Button dailyRewardsCollect;
    public Button dailyRewardsLoopCollect;
    public Button mainMenuSettingsButton;
    [SerializeField] private EventTrigger watchAdsButton;
    [SerializeField] private Button offlinePlayButton;

    [Header("Start Game Select")]
    [SerializeField] private GamepadNavHelper startGameNavHelper;
    [SerializeField] private Button startGameBackButton;
    [SerializeField] private Toggle roomCodeEye;
    [SerializeField] private GameObject quickPlayButton;

    [Header("Room Code")]
    [SerializeField] private GamepadNavHelper roomCodeNavHelper;
    
    [Header("Mode Select")]
    [SerializeField] private GamepadNavHelper modeSelectNavHelper;
    [SerializeField] private Button modeSelectBackButton;

    
    [Header("Find Game")]
    [SerializeField] private GamepadNavHelper findGameNavHelper;
    [SerializeField] private Button findGameBackButton;
    [SerializeField] private EventTrigger filterButton;
    [SerializeField] private GameObject filterPanel;
    [SerializeField] private GameObject gameModeDropdown;
    
    [Header("Tutorial")]
    [SerializeField] private GamepadNavHelper tutorialNavHelper;
    [SerializeField] private Button tutorialBackButton;
    
    [Header("Tutorial Roles")]
    [SerializeField] private GamepadNavHelper tutorialRolesNavHelper;
    [SerializeField] private Button tutorialRolesBackButton;
    
    [Header("Map Select")]
    [SerializeField] private GamepadNavHelper mapSelectNavHelper;
    [SerializeField] private Button mapSelectBackButton;
    
    [Header("Offline Map Select")]
    [SerializeField] private GamepadNavHelper offlineMapSelectNavHelper;
    [SerializeField] private Button offlineMapSelectBackButton;
    
    [Header("Create Game")]
    [SerializeField] private GamepadNavHelper createGameNavHelper;
    [SerializeField] private Button createGameBackButton;
    [SerializeField] private TMP_Dropdown languagesDropdown;
    [SerializeField] private Button createGameInMapSelect;
    
    [Header("Quickplay")]
    [SerializeField] private GameObject quickPlayGameModeDropdown;
    [SerializeField] private GameObject quickPlayFakeButton;
    [SerializeField] private Button quickPlayBackButton;
    [SerializeField] private GameObject quickPlayJoinLobby;
    [SerializeField] private GameObject quickPlayFindGame;

    /// <summary>
    /// Set to true by SetupOfflineModeNav and SwitchToOfflineMapNav, and set back to false by
    /// SetupOnlineModeNav and SwitchToMainMenuNav; other code reads it through GetOfflineMode.
    /// </summary>
    private bool offlineMode = false;
    
    
    private PlayerControls playerControls;
    private InputSystemUIInputModule uiInputModule;
    private InputManager InputManager;
    /// <summary>
    /// Assigned in Awake, so with several instances the last one to wake wins; nothing clears it on
    /// destroy.
    /// </summary>
    public static MenuUiGamepadHandler Instance { get; private set; }

    public bool GetOfflineMode()
    {
        return offlineMode;
    }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Custom and QuickPlay have no canvas group here, so IsMenuOpened always reports them closed.
    /// </summary>
    public enum MenuPanel
    {
        Main,
        StartGame,
        Find,
        Mode,
        Map,
        Create,
        Custom,
        QuickPlay
    }

    private void Start()
    {
        // Start needs GamepadNavigationManager.Instance and its globalInputManager to exist
        // already; otherwise these lines throw and no shortcut is hooked.
        playerControls = GamepadNavigationManager.Instance.playerControls;
        uiInputModule = FindObjectOfType<InputSystemUIInputModule>();

        InputManager = GamepadNavigationManager.Instance.globalInputManager;
        
        // The action map is enabled before the handlers are added, so callbacks can fire from the
        // next input update.
        InputManager.menuActions.Enable();

        InputManager.menuActions.Friends.performed += FriendsPressed;
        InputManager.menuActions.News.performed += NewsPressed;
        InputManager.menuActions.Ads.performed += AdsButtonPressed;
        InputManager.menuActions.Filters.performed += FilterButtonPressed;
        InputManager.menuActions.HideCode.performed += HideCodeButtonPressed;
        InputManager.menuActions.Banner1.performed += Banner1Pressed;
        InputManager.menuActions.Banner2.performed += Banner2Pressed;
        InputManager.menuActions.StartGamePetOfTheWeekUp.performed += StartGamePetOfTheWeekUpPressed;
        
        InputManager.menuActions.Discord.performed += DiscordPressed;
        InputManager.menuActions.Language.performed += LanguagePressed;

        // The two gifting shortcuts are hooked only when Observer.IsAppleReviewed() is true.
        // OnDisable removes them unconditionally, and in C# removing a delegate that was never
        // added does nothing.
        if (Observer.IsAppleReviewed())
        {
            InputManager.menuActions.GiftingRefresh.performed += GiftingRefreshPressed;
            InputManager.menuActions.GiftingSendGift.performed += GiftingSendGiftPressed;
        }
    }

    private void OnDisable()
    {
        // InputManager is still null if the component is disabled before Start has run, so the
        // guard prevents a null dereference.
        if(InputManager != null)
        {
            InputManager.menuActions.Friends.performed -= FriendsPressed;
            InputManager.menuActions.News.performed -= NewsPressed;
            InputManager.menuActions.Ads.performed -= AdsButtonPressed;
            InputManager.menuActions.Filters.performed -= FilterButtonPressed;
            InputManager.menuActions.HideCode.performed -= HideCodeButtonPressed;
            InputManager.menuActions.Banner1.performed -= Banner1Pressed;
            InputManager.menuActions.Banner2.performed -= Banner2Pressed;
            InputManager.menuActions.StartGamePetOfTheWeekUp.performed -= StartGamePetOfTheWeekUpPressed;
            InputManager.menuActions.Discord.performed -= DiscordPressed;
            InputManager.menuActions.Language.performed -= LanguagePressed;
            InputManager.menuActions.GiftingRefresh.performed -= GiftingRefreshPressed;
            InputManager.menuActions.GiftingSendGift.performed -= GiftingSendGiftPressed;
        }
    }

    private void Update()
    {
        // If a gamepad is in use and focus has been lost, this restores the EventSystem's
        // configured first selection every frame until something is selected again.
        if (TextChatInput.IsUsingGamepad && EventSystem.current.currentSelectedGameObject == null)
        {
            gameObject.GetComponent<EventSystem>().SetSelectedGameObject(EventSystem.current.firstSelectedGameObject);
        }
    }

    public void SetSelectedGameObject(GameObject objectToSelect)
    {
        // A null target is logged and ignored, leaving the current selection unchanged.
        if (objectToSelect == null)
        {
            Debug.LogError("Tried to select a null object! Please Investigate.");
            return;
        }

        // Selection is skipped only when this is not the primary control and the last device was
        // named Keyboard1 or Keyboard2. A gamepad, or any device on the primary control, always
        // gets the selection.
        if (!HardwareManager.Instance.IsPrimaryControl &&
            (HardwareManager.Instance.LastControllerName == "Keyboard1" ||
             HardwareManager.Instance.LastControllerName == "Keyboard2"))
            return;
        
        EventSystem.current.SetSelectedGameObject(objectToSelect);
    }
    
    public void BackFromModeSelect()
    {
        // Finding lobbies takes precedence over creating a game; if neither flag is set, the back
        // action does nothing.
        if(MenuController.Instance.isFindingLobbies)
            SwitchToFindGame();
        else if (MenuController.Instance.isCreatingGame)
            SwitchToCreateGame();
    }
    
    /// <summary>
    /// Waiting to the end of the frame lets the filter panel's hide take effect first. The
    /// coroutine then waits until every other tracked panel has closed before returning focus to
    /// the filter button.
    /// </summary>
    private IEnumerator SelectBeforePopupAfterDelay()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitWhile(IsPrefabPanelOpen);
        SetSelectedGameObject(filterButton.gameObject);
    }

    /// <summary>
    /// Returns true as soon as any panel in UISoundManager's allPanels other than adsPanel is
    /// active in the hierarchy; an empty list yields false.
    /// </summary>
    private bool IsPrefabPanelOpen()
    {
        foreach (var panel in UISoundManager.Instance.allPanels)
        {
            if (panel != adsPanel && panel.activeInHierarchy)
                return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// For example, IsMenuOpened(MenuPanel.Find) returns findGameCg.blocksRaycasts, while
    /// IsMenuOpened(MenuPanel.QuickPlay) falls to the default arm and returns false.
    /// </summary>
    public bool IsMenuOpened(MenuPanel menuPanel) => menuPanel switch
    {
        MenuPanel.Main => mainMenuCg.blocksRaycasts,
        MenuPanel.StartGame => startGameCg.blocksRaycasts,
        MenuPanel.Find => findGameCg.blocksRaycasts,
        MenuPanel.Mode => modeSelectCg.blocksRaycasts,
        MenuPanel.Map => mapSelectCg.blocksRaycasts,
        MenuPanel.Create => createGameCg.blocksRaycasts,
        _ => false
    };

    /// <summary>
    /// Differs from SetupOnlineModeNav only in the flag value. Neither method selects anything, so
    /// callers such as the offlinePlayButton listener set the selection afterwards.
    /// </summary>
    public void SetupOfflineModeNav()
    {
        offlineMode = true;
        UISoundManager.Instance.ForcePunchedButton(UISoundManager.Instance.tutorialPunchedButton);
        
        mainMenuNavHelper.SetThisHelperActive(true);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
    }

    /// <summary>
    /// Hands navigation from the main and start game helpers to the offline map helper and focuses
    /// that helper's first button.
    /// </summary>
    public void SwitchToOfflineMapNav()
    {
        offlineMode = true;
        UISoundManager.Instance.ForcePunchedButton(UISoundManager.Instance.tutorialPunchedButton);
        
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);
        offlineMapSelectNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(offlineMapSelectNavHelper.firstButton.gameObject);
    }

    public void SetupOnlineModeNav()
    {
        offlineMode = false;
        UISoundManager.Instance.ForcePunchedButton(UISoundManager.Instance.tutorialPunchedButton);
        
        mainMenuNavHelper.SetThisHelperActive(true);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
    }
    
    /// <summary>
    /// Besides resetting to online mode, this closes the offline map helper, so it also serves as
    /// the back target from tutorial and start game.
    /// </summary>
    public void SwitchToMainMenuNav()
    {
        offlineMode = false;
        UISoundManager.Instance.ForcePunchedButton(UISoundManager.Instance.tutorialPunchedButton);
        
        mainMenuNavHelper.SetThisHelperActive(true);
        startGameNavHelper.SetThisHelperActive(false);
        offlineMapSelectNavHelper.SetThisHelperActive(false);
        
        SetSelectedGameObject(mainMenuNavHelper.firstButton.gameObject);
    }

    // allows setting a main menu nav index on first frame
    public void SetMainMenuNavIndex(int index)
    {
        // The helper is activated before its index is written, so the index applies to an already
        // active helper.
        mainMenuNavHelper.SetThisHelperActive(true);
        mainMenuNavHelper.currentIndex = index;
    }

    public void SwitchToTutorialNav()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        tutorialNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(tutorialNavHelper.firstButton.gameObject);
    }

    public void SwitchToTutorialRolesNav()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        tutorialRolesNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(tutorialRolesNavHelper.firstButton.gameObject);
    }
    
    /// <summary>
    /// Focus goes to quickPlayButton rather than to the helper's firstButton.
    /// </summary>
    public void SwitchToStartGameNav()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(quickPlayButton);
    }

    /// <summary>
    /// All three menu helpers are switched off so that only the room code popup reacts to
    /// navigation.
    /// </summary>
    public void SwitchToRoomCodePopupNav()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
        roomCodeNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(roomCodeNavHelper.firstButton.gameObject);
    }
    
    /// <summary>
    /// Only the start game helper is closed here, because mode select is reached from that panel.
    /// </summary>
    public void SwitchToModeSelectNav()
    {
        startGameNavHelper.SetThisHelperActive(false);
        modeSelectNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(modeSelectNavHelper.firstButton.gameObject);
    }
    
    public void SwitchToMapSelectNav()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);
        mapSelectNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(mapSelectNavHelper.firstButton.gameObject);
    }
    
    /// <summary>
    /// Also used by BackFromModeSelect, where it reopens the create game helper.
    /// </summary>
    public void SwitchToCreateGame()
    {
        mapSelectNavHelper.SetThisHelperActive(false);
        createGameNavHelper.SetThisHelperActive(true);

        SetSelectedGameObject(createGameNavHelper.firstButton.gameObject);
    }
    
    public void SwitchToFindGame()
    {
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(findGameNavHelper.firstButton.gameObject);
    }
    
    /// <summary>
    /// Focus goes to the first TMP_Dropdown found under filterPanel, and that list is opened at
    /// once. This uses EventSystem.current directly, so the keyboard check and null logging in
    /// SetSelectedGameObject do not apply.
    /// </summary>
    public void OnFilterMenuOpened()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
        TMPro.TMP_Dropdown skinDropDown = filterPanel.GetComponentInChildren<TMPro.TMP_Dropdown>();
        EventSystem.current.SetSelectedGameObject(skinDropDown.gameObject);
        skinDropDown.Show();

        // the back button closes the filter panel while it is open
        findGameBackButton.onClick.RemoveAllListeners();
        findGameBackButton.onClick.AddListener(() =>
        {
            MenuUIHandler.SpecialHide(filterPanel.gameObject);
            EventSystem.current.SetSelectedGameObject(filterButton.gameObject);
            StartCoroutine(SelectBeforePopupAfterDelay());
        });
    }

    public void OnQuickPlayFilterOpened()
    {
        quickPlayButton.SetActive(false);
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);

        quickPlayFakeButton.SetActive(true);
        quickPlayBackButton.gameObject.SetActive(true);
        quickPlayGameModeDropdown.SetActive(true);
        
        SetSelectedGameObject(quickPlayGameModeDropdown);

        // The quick play dropdown uses the legacy UnityEngine.UI.Dropdown, unlike the TMP
        // dropdowns used for filters and languages.
        Dropdown dropDown = quickPlayGameModeDropdown.GetComponent<Dropdown>();
        dropDown.Show();

        // the back button closes the dropdown while it is open
        quickPlayBackButton.onClick.RemoveAllListeners();
        quickPlayBackButton.onClick.AddListener(() =>
        {
            quickPlayGameModeDropdown.GetComponent<Dropdown>().Hide();
            // After hiding the list, this restores the quick play button and gives navigation back
            // to the start game helper.
            ClearQuickPlayBackButtons();
        });
    }

    /// <summary>
    /// While searching, navigation returns to the main menu helper and focus moves to its first
    /// button.
    /// </summary>
    public void OnQuickPlaySearchStarted()
    {
        quickPlayFindGame.SetActive(true);
        
        mainMenuNavHelper.SetThisHelperActive(true);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
        
        SetSelectedGameObject(mainMenuNavHelper.firstButton.gameObject);
    }
    
    public void OnQuickPlaySearchCompleted(bool foundLobby)
    {
        // A found lobby swaps the searching object for the join lobby object and leaves navigation
        // alone. A failed search restores the quick play button and gives navigation back to the
        // start game helper.
        if (foundLobby)
        {
            quickPlayFindGame.SetActive(false);
            quickPlayJoinLobby.SetActive(true);
        }
        else
        {
            quickPlayButton.SetActive(true);
            quickPlayBackButton.gameObject.SetActive(false);
            quickPlayFakeButton.SetActive(false);
        
            mainMenuNavHelper.SetThisHelperActive(false);
            startGameNavHelper.SetThisHelperActive(true);
            findGameNavHelper.SetThisHelperActive(false);
            
            SetSelectedGameObject(quickPlayButton);
        }
    }
    
    /// <summary>
    /// Resets all five quick play objects to their idle state, so it can be called from any point
    /// in the flow.
    /// </summary>
    public void ClearQuickPlayBackButtons()
    {
        quickPlayButton.SetActive(true);
        quickPlayBackButton.gameObject.SetActive(false);
        quickPlayFakeButton.SetActive(false);
        quickPlayJoinLobby.SetActive(false);
        quickPlayFindGame.SetActive(false);
        
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(true);
        
        SetSelectedGameObject(quickPlayButton);
    }
    
    /// <summary>
    /// Only the main, start game and find game helpers are turned off; the other helpers keep their
    /// state.
    /// </summary>
    public void DisableAllNavHelpers()
    {
        mainMenuNavHelper.SetThisHelperActive(false);
        startGameNavHelper.SetThisHelperActive(false);
        findGameNavHelper.SetThisHelperActive(false);
    }

    #region inputs
    
    /// <summary>
    /// Each shortcut acts only while its target is active in the hierarchy, so pressing it while
    /// the owning panel is hidden does nothing.
    /// </summary>
    private void FriendsPressed(InputAction.CallbackContext context)
    {
        if(friendsButton.button.gameObject.activeInHierarchy)
            friendsButton.button.onClick.Invoke();
    } // friends menu - main menu

    private void NewsPressed(InputAction.CallbackContext context)
    {
        if(announcementCloseButton.gameObject.activeInHierarchy)
            announcementCloseButton.onClick.Invoke();
    } // news menu - main menu

    private void AdsButtonPressed(InputAction.CallbackContext context)
    {
        if(watchAdsButton.gameObject.activeInHierarchy)
            watchAdsButton.triggers[0].callback.Invoke(new BaseEventData(EventSystem.current));
    } // watch ads - main menu
    
    private void FilterButtonPressed(InputAction.CallbackContext context)
    {
        if(filterButton.gameObject.activeInHierarchy)
            filterButton.triggers[0].callback.Invoke(new BaseEventData(EventSystem.current));
    } // advanced filter - find game menu

    private void HideCodeButtonPressed(InputAction.CallbackContext context)
    {
        // Flips isOn, which also sends the new state to the onValueChanged listeners.
        if(roomCodeEye.gameObject.activeInHierarchy)
            roomCodeEye.isOn = !roomCodeEye.isOn;
    } // hide/show room code - start game menu

    /// <summary>
    /// The action is named Discord, but it clicks mainMenuSettingsButton.
    /// </summary>
    private void DiscordPressed(InputAction.CallbackContext context)
    {
        if(mainMenuSettingsButton.gameObject.activeInHierarchy)
            mainMenuSettingsButton.onClick.Invoke();
    } // toggle settings - main menu
    
    private void LanguagePressed(InputAction.CallbackContext context)
    {
        if (GameSettings.Instance == null)
            return;
        
        // Steps to the next option and wraps around: with three options the value goes 0, 1, 2,
        // then back to 0. With no options, 0 < -1 is false, so the value stays 0. Assigning value
        // raises the dropdown's onValueChanged.
        languagesDropdown.value = languagesDropdown.value < languagesDropdown.options.Count - 1
            ? languagesDropdown.value + 1
            : 0;
    } // cycle languages - main menu

    private void Banner1Pressed(InputAction.CallbackContext context)
    {
        // Runs without any visibility check and passes straight to the main menu handler.
        GamepadNavigationManager.Instance.mainMenuHandler.ContactUsButton();
    } // open contact us - main menu
    
    private void Banner2Pressed(InputAction.CallbackContext context)
    {
           GamepadNavigationManager.Instance.mainMenuHandler.DodgeButton();
    } // dodge panel - main menu

    private void StartGamePetOfTheWeekUpPressed(InputAction.CallbackContext context)
    {
        // This is the reverse of the gifting shortcuts: pet of the week is blocked exactly when
        // Observer.IsAppleReviewed() is true.
        if (Observer.IsAppleReviewed())
            return;

        GamepadNavigationManager.Instance.mainMenuHandler.OpenPetOfTheWeekVotePopup();
    } // open pet of the week vote - main menu

    private void GiftingRefreshPressed(InputAction.CallbackContext context)
    {
        // Hooked only when IsAppleReviewed is true, so this runs only in that case.
        GamepadNavigationManager.Instance.mainMenuHandler.RefreshGiftButton();
    } // refresh gift list - find game menu

    private void GiftingSendGiftPressed(InputAction.CallbackContext context)
    {
        GamepadNavigationManager.Instance.mainMenuHandler.SendGiftButton();
    } // send gift - find game menu
    #endregion

    private void AddAllListeners()
    {
        // Opening settings focuses the last main menu button and sets currentIndex to match. With
        // five buttons, buttons[^1] is index 4 and Count - 1 is 4. An empty buttons list would
        // throw.
        mainMenuSettingsButton.onClick.AddListener(() =>
        {
            SetSelectedGameObject(mainMenuNavHelper.buttons[^1].gameObject);
        
            mainMenuNavHelper.SetThisHelperActive(true);
            mainMenuNavHelper.currentIndex = mainMenuNavHelper.buttons.Count - 1;
        });
        // These subscriptions form the back chain: tutorial returns to the main menu, tutorial
        // roles to tutorial, start game to the main menu, and create game and find game to start
        // game.
        tutorialNavHelper.onBackButtonPressed += SwitchToMainMenuNav;
        tutorialRolesNavHelper.onBackButtonPressed += SwitchToTutorialNav;
        offlinePlayButton.onClick.AddListener(() =>
        {
            SetupOfflineModeNav();
            SetSelectedGameObject(offlinePlayButton.gameObject);
        });
        startGameNavHelper.onBackButtonPressed += SwitchToMainMenuNav;
        mainMenuPlayButton.onClick.AddListener(() =>
        {
            SetupOnlineModeNav();
            SetSelectedGameObject(mainMenuPlayButton.gameObject);
        });
        createGameNavHelper.onBackButtonPressed += SwitchToStartGameNav;
        findGameNavHelper.onBackButtonPressed += SwitchToStartGameNav;

        createGameInMapSelect.onClick.AddListener(() =>
        {
            SetSelectedGameObject(createGameNavHelper.firstButton.gameObject);

            createGameNavHelper.SetThisHelperActive(true);
        });

        mapSelectBackButton.onClick.AddListener(() =>
        {
            // Focus returns to the map button that GameDataManager last recorded as selected,
            // rather than to the helper's first button.
            SetSelectedGameObject(GameDataManager.Instance.RetrieveLastMapSelected().gameObject);

            mapSelectNavHelper.SetThisHelperActive(true);
        });
    }

    private void RemoveAllListeners()
    {
        // The delegate removals must match the subscriptions in AddAllListeners to take effect.
        // The onClick calls remove every code-added listener on those buttons, including any added
        // elsewhere.
        mainMenuSettingsButton.onClick.RemoveAllListeners();
        tutorialNavHelper.onBackButtonPressed -= SwitchToMainMenuNav;
        tutorialRolesNavHelper.onBackButtonPressed -= SwitchToTutorialNav;
        offlinePlayButton.onClick.RemoveAllListeners();
        startGameNavHelper.onBackButtonPressed -= SwitchToMainMenuNav;
        mainMenuPlayButton.onClick.RemoveAllListeners();
        createGameNavHelper.onBackButtonPressed -= SwitchToStartGameNav;
        findGameNavHelper.onBackButtonPressed -= SwitchToStartGameNav;
    }
}
