/*
 * Drives the in-game HUD as a singleton: it places the voice buttons and the duties (task) list,
 * and it queues and animates notifications. Initialize must run first. It shows the super speaker
 * and listener buttons, sets the role icon, and creates the notification queue and list. Until
 * then, any AddNotification or CheckToAddNotification call hits a null collection. Update and
 * FixedUpdate reposition the mic, deafen and super buttons every frame, based on platform, mute
 * state, the CommTypes setting and whether the TaskList is showing. AddNotification_* methods
 * instantiate a prefab and enqueue it. NotificationUpdate pulls up to four entries onto the screen
 * and hides each one six seconds after it appears, while NotificationFixedUpdate refreshes their
 * content.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.CoreScripts;
using Handlers.GameHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Objects;
using Photon.Pun;
using ScriptableObjectDependancies;
using Steamworks;
using UI.Notifications;
using UI.Safe_Areas;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GamePanelHandler : Singleton<GamePanelHandler>
{
    // Notifications
    private const float TASK_LIST_ELEMENT_HEIGHT = 80;
    /// <summary>
    /// Caps both how many notifications can be on screen at once and how many
    /// CheckToAddNotification will dequeue in one call.
    /// </summary>
    private const byte MAX_NOTIFICATION_ELEMENTS = 4;
    /// <summary>
    /// Seconds since SetSpawnTime(Time.time) after which NotificationUpdate starts hiding a
    /// notification.
    /// </summary>
    private const float NOTIFICATION_SPAWN_TIME = 6;
    /// <summary>
    /// Extra Y added to the second point of each entry path in CheckToAddNotification, e.g. 60 + 5
    /// = 65 for the second slot.
    /// </summary>
    private const float NOTIFICATION_BOUNCE = 5;
    /// <summary>
    /// Anchored position that every newly shown notification tweens to after its entry path starts.
    /// </summary>
    private readonly Vector3 notificationTopPosition = new Vector3(-1508, 120, 0);
    
    #region Public

    [Separator("HUD features")]
    
    [Header("Mic")]
    [SerializeField] private GameObject micButton;
    [SerializeField] private RectTransform micRect;
    
    [Header("Deafen")]
    [SerializeField] private GameObject deafenButton;
    [SerializeField] private RectTransform deafenRect;
    
    [Header("Mobile Positions")]
    [SerializeField] GameObject mobilePosMic;
    [SerializeField] GameObject mobilePosDeafen;
    
    [Header("Buttons")]
    public GameObject settingsCog;
    public GameObject helpButton;
    public GameObject chatButton;
    public Image chatButtonImage;
    private Color chatButtonDefaultColor;
    
    [Separator("Super Speaker")]
    public SuperSpeakerButtonManager superSpeakerButtonManager;
    [SerializeField] private GameObject superSpeakerButton;
    [SerializeField] private RectTransform superSpeakerRect;
    [SerializeField] GameObject mobilePosSuperSpeak;
    [SerializeField] private GameObject superListenerButton;
    [SerializeField] private RectTransform superListenerRect;
    
    [Separator("Role Icon")]
    public UIRoleIconHandler uiRoleIconHandler;
    
    [Separator("Task Bar")]
    [SerializeField] private GameObject tutorialObjective;
    [SerializeField] private GameObject spectatorObjective;
    [SerializeField] private GameObject spectatingText;
    
    [SerializeField] private Image bar;
    /// <summary>
    /// Bar width set by ChangeAmountFilled; it appears on screen only when UpdateTaskBar is called.
    /// </summary>
    private float amountFilled;
    const float MaxAmountFilled = 445f;
    /// <summary>
    /// Fixed height applied to the task bar on every UpdateTaskBar call.
    /// </summary>
    const  float MaxHeight = 15;

    // Task list UI.
    [Separator("Task List")]
    [SerializeField] private RectTransform dutiesRect;
    [SerializeField] private Image duitiesBG;
    [SerializeField] private Transform dropdownArrow;
    [SerializeField] private GameObject tasksList;
    
    [SerializeField] private ScrollRect tasksListScrollRect;
    [SerializeField] private GameObject targettedTask;
    
    [Header("Gamepad")]
    [SerializeField] private GameObject taskNavUp;
    [SerializeField] private GameObject taskNavDown;
    [SerializeField] private GameObject taskNavParent;

    [Separator("Notification")]
    [SerializeField] private GridLayoutGroup notificationGridLayout;
    [Header("Prefabs")]
    [SerializeField] private CircleNotification notificationCirclePrefab;
    [SerializeField] private CircleNotification notificationBackgroundCirclePrefab;
    [SerializeField] private IntercomNotification notificationIntercomPrehab;
    [SerializeField] private TributeNotification notificationTributePrefab;
    [Header("Specific Icons")]
    [SerializeField] private Sprite celebrityDeathIcon;
    [SerializeField] private Sprite mediumScanIcon;
    [SerializeField] private Sprite[] intercomSprites;
    
    /// <summary>
    /// Notifications waiting to be shown, ordered by PriorityQueue with the given comparer; null
    /// until Initialize or RemoveAllNotifications creates it.
    /// </summary>
    private PriorityQueue<NotificationBase, int> queuedNotifications;
    /// <summary>
    /// Notifications currently on screen; entries are added only by CheckToAddNotification and
    /// removed by the Remove methods or NotificationStartHide.
    /// </summary>
    private List<NotificationBase> activeNotifications;

    [Separator("Content Creator")]
    [SerializeField] private GameObject contentCreatorButton;

    #endregion Public

    #region Awake, Initilize, Update, FixedUpdate ####################################################################

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Sets the starting HUD state from network and game settings and creates the notification
    /// collections; it must run before any notification method.
    /// </summary>
    public void Initialize()
    {
        // The CommTypes setting is read as a bool and gates every voice-related button in this
        // class.
        bool isSuperSpeakerAllowed = GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes);
        // The super speaker appears only when comms are allowed, the local player's actor number
        // matches the settings' actor number, and the IsSuperSpeaker flag is set.
        superSpeakerButton.SetActive(isSuperSpeakerAllowed 
                                     && NetworkManager.MyPlayer.AdditionalCasingData.ActorNumber == NetworkManager.SettingsData.AdditionalSettings.ActorNumber
                                     && NetworkManager.SettingsData.AdditionalSettings.IsSuperSpeaker);
        
        UpdateSuperListenerButton(NetworkManager.SettingsData.AdditionalSettings.IsSuperListener);
        
        uiRoleIconHandler.SetIcon(NetworkManager.SettingsData.AdditionalSettings.JobID);

        // Created here so that AddNotification_* and CheckToAddNotification have a queue and list
        // to work with.
        queuedNotifications = new PriorityQueue<NotificationBase, int>(new DuplicatComparer<int>());
        activeNotifications = new List<NotificationBase>();

        UpdateContentCreatorButton();
    }

    #endregion Awake, Initilize, Update, FixedUpdate #################################################################

    #region Hud Buttons ##############################################################################################

    private void OnEnable()
    {
        // Returns early while the settings service is unavailable, leaving the buttons in whatever
        // state they already had.
        if (GameHandler.GetService<GameSettingsHandler>() == null)
        {
            return;
        }
        
        bool b = GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes);
        // The host keeps the mic button even with the comm setting off, but the deafen button
        // follows the setting alone.
        micButton.SetActive(b || NetworkManager.Instance.IsHost);
        deafenButton.SetActive(b);
        
        // Brings the duties panel in line with the scene's TaskList each time this HUD is
        // re-enabled.
        TaskList _taskList = GameObject.Find("TaskList").GetComponent<TaskList>();

        if (_taskList != null)
            UpdateTaskListPosition(_taskList.IsShowing);
    }
    
    private void Update()
    {
        // Nothing is positioned until the local player exists, since the mobile branch queries its
        // held usables.
        if (NetworkManager.MyPlayer == null)
            return;

        // Only values 0 and 1 are handled below; they decide whether the mic or the deafen button
        // is repositioned.
        int _value = GameHandler.GetService<VoiceChatHandler>().MuteState;

        if (Environment.IsMobilePlatform())
        {
            bool b = GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes);
            // With comms on, the mic sits at 190 and the super buttons at 300; with comms off,
            // they sit at 150 and 230. The task list offsets are the same in both cases.
            if (b)
            {
                micRect.anchoredPosition = new Vector2(micRect.anchoredPosition.x, 190);
                deafenRect.anchoredPosition = new Vector2(deafenRect.anchoredPosition.x, 150);
                superSpeakerRect.anchoredPosition = new Vector2(superSpeakerRect.anchoredPosition.x,300);
                superListenerRect.anchoredPosition = new Vector2(superListenerRect.anchoredPosition.x,300);
                tasksListScrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, -800);
                tasksListScrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -560);
                
            }
            else
            {
                tasksListScrollRect.GetComponent<RectTransform>().offsetMin = new Vector2(0, -800);
                tasksListScrollRect.GetComponent<RectTransform>().offsetMax = new Vector2(0, -560);
                micRect.anchoredPosition = new Vector2(micRect.anchoredPosition.x, 150);
                deafenRect.anchoredPosition = new Vector2(deafenRect.anchoredPosition.x, 150);
                superSpeakerRect.anchoredPosition = new Vector2(superSpeakerRect.anchoredPosition.x,230);
                superListenerRect.anchoredPosition = new Vector2(superListenerRect.anchoredPosition.x,230);
            }

            // Holding the Medium usable lowers the active voice button by 50 below the anchored
            // value set above, e.g. the mic goes from 190 to 140.
            bool hasMedium = NetworkManager.MyPlayer.Usables_IsHolding(Usable_T.Medium);
            
            if (_value == 0)
            {
                // This localPosition write overrides the anchored Y set a few lines earlier, so it
                // decides the mic's final height on mobile.
                micRect.localPosition = new Vector3(micRect.localPosition.x, hasMedium ? 140 : 190, micRect.localPosition.z);
                // Only the marker for the current mute state is shown; any mute value other than 0
                // or 1 leaves both markers as they were.
                mobilePosMic.SetActive(true);
                mobilePosDeafen.SetActive(false);
            }
            else if (_value == 1)
            {
                deafenRect.localPosition = new Vector3(deafenRect.localPosition.x, hasMedium ? 100 : 150, deafenRect.localPosition.z);
                mobilePosMic.SetActive(false);
                mobilePosDeafen.SetActive(true);
            }

            // With Medium held, the super buttons are placed again at 300 or 230, and their mobile
            // marker is shown only to non-master clients.
            if (hasMedium)
            {
                b = GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes);
                // A Vector3 is assigned to the Vector2 anchoredPosition, so only x and y are used.
                superSpeakerRect.anchoredPosition = new Vector3(superSpeakerRect.anchoredPosition.x,b ? 300 : 230, superSpeakerRect.localPosition.z);
                superListenerRect.anchoredPosition = new Vector3(superListenerRect.anchoredPosition.x,b ? 300 : 230, superListenerRect.localPosition.z);
                mobilePosSuperSpeak.SetActive(!PhotonNetwork.IsMasterClient);
            }
            else
            {
                mobilePosSuperSpeak.SetActive(false);
            }
        }
        else
        {
            // On desktop, the button for the current mute state is raised to 430 while the panel
            // and its tasks are both showing; otherwise it sits at 280.
            TaskList _taskList = GameObject.Find("TaskList").GetComponent<TaskList>();
            if (_value == 0)
                micButton.transform.localPosition = new Vector3(micButton.transform.localPosition.x, (_taskList != null && _taskList.IsShowing && _taskList.AreTasksShowing) ? 430 : 280, micButton.transform.localPosition.z);
            else if (_value == 1)
                deafenButton.transform.localPosition = new Vector3(deafenButton.transform.localPosition.x, (_taskList != null && _taskList.IsShowing && _taskList.AreTasksShowing) ? 430 : 280, deafenButton.transform.localPosition.z);
        }
    }
    
    //updates the position of the super speaker button when tasklist updates
    private void FixedUpdate()
    {
        // Mobile placement is done in Update, so this runs only on desktop and is skipped when the
        // mute state is 1.
        if (GameHandler.GetService<VoiceChatHandler>().MuteState != 1 && !Environment.IsMobilePlatform())
        {
            TaskList _taskList = GameObject.Find("TaskList").GetComponent<TaskList>();
            bool b = GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes);
            // Unlike the mic and deafen buttons in Update, the raised 430 position here also
            // requires the comm setting to be on.
            superSpeakerButton.transform.localPosition = new Vector3(superSpeakerButton.transform.localPosition.x, (_taskList != null && _taskList.IsShowing && _taskList.AreTasksShowing && b) ? 430 : 280, superSpeakerButton.transform.localPosition.z);
            superListenerButton.transform.localPosition = new Vector3(superListenerButton.transform.localPosition.x, (_taskList != null && _taskList.IsShowing && _taskList.AreTasksShowing && b) ? 430 : 280, superListenerButton.transform.localPosition.z);
        }
    }
    
    //activates/deactivates the super speaker button
    public void UpdateSuperSpeakerButton(bool _value)
    {
        // The master client gets the button whatever _value is, but the comm setting must always
        // be on.
        superSpeakerButton.SetActive((_value || NetworkManager.MyPlayer.IsMasterClient) && GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes));
    }
    //activates/deactivates the super listener button
    public void UpdateSuperListenerButton(bool _value)
    {
        // Requires both the listener flag and the comm setting; Initialize calls this with the
        // value from the settings.
        superListenerButton.SetActive(_value  && GameHandler.GetService<GameSettingsHandler>().GetCurrentValue(GameSettings.CommTypes));
    }
    
    #endregion Hud Buttons ###########################################################################################
    
    #region Task Bar ##################################################################################################
    
    /// <summary>
    /// Stores the width without clamping; nothing is redrawn until UpdateTaskBar.
    /// </summary>
    public void ChangeAmountFilled(float newAmountFilled)
    {
        amountFilled = newAmountFilled;
    }

    public void UpdateTaskBar()
    {
        // The bar's width is amountFilled and its height is fixed, e.g. ChangeAmountFilled(200)
        // followed by this call gives a 200 by 15 bar.
        bar.rectTransform.sizeDelta = new Vector2(amountFilled, MaxHeight);
    }

    public void EnableTaskBar()
    {
        // Despite its name, this touches only the spectating text, which shows while the game has
        // not ended and the local player is a spectator.
        bool _gameEnded = NetworkManager.SettingsData.GameData.GameEnded;
        if (spectatingText != null)
            spectatingText.SetActive(!_gameEnded && NetworkManager.MyAdditionalSettings.IsSpectator == true);
    }

    public void DisableTaskBar()
    {
        // Each object is null-checked, so this can run when some of them are not assigned.
        if (tutorialObjective != null)
            tutorialObjective.SetActive(false);
        if (spectatorObjective != null)
            spectatorObjective.SetActive(false);
        if (spectatingText != null)
            spectatingText.SetActive(false);
    }

    #endregion Task Bar ##############################################################################################

    #region Task List ###############################################################################################

    public void SetTaskListEffectActive(bool active) { }

    public void SetTutorialObjectiveActive(bool active)
    {
        targettedTask.SetActive(active);
    }
    
    public void SetSpectatingTextActive(bool active)
    {
        spectatingText.SetActive(active);
    }
    /// <summary>
    /// Shown: the panel is at y 80, the list is active, the background is transparent and the arrow
    /// is flipped with Y scale -1. Hidden: y -195, an opaque background and the normal arrow.
    /// </summary>
    private void UpdateTaskListPosition(bool show)
    {
        dutiesRect.anchoredPosition = new Vector2(dutiesRect.anchoredPosition.x, show ? 80 : -195);
        tasksList.SetActive(show);
        duitiesBG.color = new Color(duitiesBG.color.r, duitiesBG.color.g, duitiesBG.color.b, show ? 0 : 1);
        dropdownArrow.transform.localScale = new Vector3(dropdownArrow.localScale.x, show ? -1 : 1);
    }
    /// <summary>
    /// The list object's own activeSelf flag is the only record of whether the list is open, so
    /// toggling reads it directly.
    /// </summary>
    public void TaskListToggleVisibility()
    {
        UpdateTaskListPosition(!tasksList.activeSelf);
    }
    public void TaskListToggleVisibility(bool _value)
    {
        UpdateTaskListPosition(_value);
    }
    
    /// <summary>
    /// As an iterator, nothing here runs until it is started as a coroutine. Both rebuilds then
    /// happen in its first step, and it returns at once if either nav object is missing.
    /// </summary>
    public IEnumerator RebuildTaskLayout()
    {
        if (taskNavUp == null || taskNavDown == null)
            yield break;
        LayoutRebuilder.ForceRebuildLayoutImmediate(taskNavUp.GetComponent<RectTransform>());

        LayoutRebuilder.ForceRebuildLayoutImmediate(taskNavDown.GetComponent<RectTransform>());

    }
    public bool TaskListIsVisible()
    {
        return tasksList.activeSelf;
    }
    // If the child is not visibly within the list towards the bottom, adjust so that the child added is visible.
    public void TaskListScrollToChildIfNotVisible(RectTransform childTransform)
    {
        // On desktop this method does nothing; only the mobile branch scrolls.
        RectTransform listRect = tasksListScrollRect.content;

        if (Environment.IsMobilePlatform())
        {
            // On mobile the current task is kept at the top of the list so that it is in view of the object.
            if(listRect.transform.GetChild(1) != childTransform)
            {
            listRect.anchoredPosition = new Vector2(0, 80 * (listRect.transform.childCount-2));

            }
        
        }
    }
    public int TaskListGetNumberOfTasks()
    {
        // Counts only the direct children of tasksList.
        return tasksList.GetComponent<RectTransform>().transform.childCount;
    }
    public Transform TaskListGetTaskAtIndex(int index)
    {
        // An index at or past the count logs an error and returns null; negative indices are not
        // checked here.
        if (index >= TaskListGetNumberOfTasks())
        {
            Debug.LogError(string.Format("IndexOutOfRange for TaskList.\nRequested {0}, but there are only {1} children.", index, TaskListGetNumberOfTasks()));
            return null;
        }
        return tasksList.GetComponent<RectTransform>().transform.GetChild(index);
    }

    public GameObject GetTaskList()
    {
        return tasksList;
    }
    #endregion Task List ########################################################################################

    #region Button Responses #########################################################################################

    /// <summary>
    /// Like each Open* handler below, this does nothing while a blocking panel is open and
    /// otherwise adds one to the shared GenericUIHandler.panelsOpened counter.
    /// </summary>
    public void OpenClientSettings()
    {
        if (GenericUIHandler.isBlockingPanelOpen)
            return;
        // Resets every options toggle to its stored value, so edits left over from an earlier
        // visit are discarded.
        foreach (OptionsButtonManager obm in FindObjectsOfType<OptionsButtonManager>())
            obm.ResetToggleToOptionValue();
        GenericUIHandler.panelsOpened++;
    }
    
    public void OpenChatPanel()
    {
        if (GenericUIHandler.isBlockingPanelOpen)
            return;
        
        // On desktop, opening chat hides the chat notification.
        if (!Environment.IsMobilePlatform())
            ChatHandler.SetNotificationVisibility(false);
        // With 8 or more players in the Photon room, broadcast is enabled and chat fading is
        // turned off.
        if (PhotonNetwork.PlayerList.Length >= 8)
        {
            ChatHandler.EnableBroadcast();
            ChatHandler.SetFadeState(false);
        }

        GenericUIHandler.panelsOpened++;
    }

    public void OpenHelpPanel()
    {
        if (GenericUIHandler.isBlockingPanelOpen)
            return;

        // Sends every information handler back to page 0, so help always opens at the first page.
        foreach (GeneralInformationHandler gih in FindObjectsOfType<GeneralInformationHandler>())
            gih.PageNumber = 0;
        
        GenericUIHandler.panelsOpened++;
    }

    public void RoleIconClicked()
    {
        if (GenericUIHandler.isBlockingPanelOpen)
            return;
        
        // A JobID of -1 returns before anything is opened or counted.
        int e = NetworkManager.SettingsData.AdditionalSettings.JobID;
        PageHandler[] pageHandler = FindObjectsOfType<PageHandler>();
        GeneralInformationHandler gih = FindObjectOfType<GeneralInformationHandler>();
        if (e == -1)
            return;
        // If any PageHandler is on the MemberList page, only the panel counter is raised and the
        // jobs page is not opened.
        foreach (var t in pageHandler)
        {
            if (t.pageTypes.Length > 0 && t.pageTypes[t.currentPage] == PageHandler.ContentTypes.MemberList)
            {
                GenericUIHandler.panelsOpened++;
                return;
            }
        }
        
        gih.OpenInformationPanel(GeneralInformationHandler.Types.Jobs);
        // Every tutorial entry whose enumName matches the job name is selected in turn, so with
        // several matches the last one stays selected.
        for (int i = 0; i < Services.DataService.TutorialEntryTree.Entries.Count; i++)
        {
            if (Services.DataService.TutorialEntryTree.Entries[i].enumName == NetworkManager.SettingsData.AdditionalSettings.JobName)
                gih.SelectInfoButton((int)Services.DataService.TutorialEntryTree.Entries[i].Type, i);
        }
        GenericUIHandler.panelsOpened++;
    }

    private void UpdateContentCreatorButton()
    {
        if (contentCreatorButton != null)
        {
            // The button is shown only for content creator accounts; the null check allows scenes
            // without the button.
            contentCreatorButton.SetActive(NetworkManager.SettingsData.AccountAddtionalData.IsContentCreator);
        }
    }

    public void ContentCreatorClicked()
    {
        Application.OpenURL((NetworkManager.SettingsData.AccountAddtionalData.ContentCreatorLink.StartsWith("http://") || NetworkManager.SettingsData.AccountAddtionalData.ContentCreatorLink.StartsWith("https://")) ? NetworkManager.SettingsData.AccountAddtionalData.ContentCreatorLink : "http://" + NetworkManager.SettingsData.AccountAddtionalData.ContentCreatorLink);
    }

    #endregion Button Responses ######################################################################################

    #region Notifications ############################################################################################

    public void AddNotification_Generic(NotificationBase.NotificationType _notificationType)
    {
        NotificationBase _notificationBase = null;

        switch (_notificationType)
        {
            case NotificationBase.NotificationType.DEFAULT_CIRCLE:
            {
                // Each prefab is instantiated under this object, keeping its local transform
                // values.
                _notificationBase = Instantiate(notificationCirclePrefab, transform, false);
                break;
            }
            case NotificationBase.NotificationType.BACKGROUND_CIRCLE:
            {
                _notificationBase = Instantiate(notificationBackgroundCirclePrefab, transform, false);
                break;
            }
            case NotificationBase.NotificationType.CELEBRITY_DEATH:
            {
                // Celebrity death reuses the background circle prefab and only swaps in its own
                // icon.
                _notificationBase = Instantiate(notificationBackgroundCirclePrefab, transform, false);
                ((CircleNotification)_notificationBase).Icon.sprite = celebrityDeathIcon;
                break;
            }

            default:
            {
                _notificationBase = Instantiate(notificationCirclePrefab, transform, false);
                break;
            }
        }

        // Formatting is applied before queuing, so the notification is ready when
        // CheckToAddNotification shows it.
        _notificationBase.SetParentAndFormatting();

        // Generic notifications are queued with priority 0.
        Internal_AddNotification(_notificationBase, 0);
    }

    public void AddNotification_MaterialObtained(string material, int value)
    {
        CircleNotification newNotification = Instantiate(notificationCirclePrefab, transform, false);

        // Convert string to sprite.
        newNotification.Icon.sprite = CS_MaterialsSprites.GetSprite((Task_MaterialTypes)System.Enum.Parse(typeof(Task_MaterialTypes), material));
        newNotification.Icon.color = Color.white;

        // Change background color.
        switch ((Task_MaterialTypes)System.Enum.Parse(typeof(Task_MaterialTypes), material))
        {
            case Task_MaterialTypes.Consumables:
            {
                newNotification.Background.color = new Color(152/255f, 167/255f, 120/255f);
                break;
            }
            case Task_MaterialTypes.Fabric:
            {
                newNotification.Background.color = new Color(106/255f, 136/255f, 173/255f);
                break;
            }
            case Task_MaterialTypes.Magnets:
            {
                newNotification.Background.color = new Color(128/255f, 125/255f, 166/255f);
                break;
            }
            case Task_MaterialTypes.Metal:
            {
                newNotification.Background.color = new Color(74/255f, 136/255f, 131/255f);
                break;
            }
            case Task_MaterialTypes.Wooden:
            {
                newNotification.Background.color = new Color(173/255f, 121/255f, 120/255f);
                break;
            }
            default:
            {
                newNotification.Background.color = new Color(31/255f, 31/255f, 31/255f);
                break;
            }
        }
        newNotification.Border.color = newNotification.Background.color;

        // Text Fields.
        newNotification.Text.text = value.ToString();

        Internal_AddNotification(newNotification, 0);
    }

    public void AddNotification_MediumScan(int ghostCount, int totalNonSpectatorCount)
    {
        CircleNotification newNotification = Instantiate(notificationCirclePrefab, transform);

        // Change icon.
        newNotification.Icon.sprite = mediumScanIcon;
        newNotification.Icon.color = Color.white;

        // Change background color.
        newNotification.Background.color = new Color(0.227f, 0.655f, 0.216f, 1);
        newNotification.Border.color = newNotification.Background.color;

        // Text.
        newNotification.Text.enabled = true;
        // Shows the two counts as a fraction, e.g. 2 ghosts out of 7 gives "2/7".
        newNotification.Text.text = ghostCount + "/" + totalNonSpectatorCount;
        
        newNotification.SetParentAndFormatting();

        Internal_AddNotification(newNotification, 0);
    }

    public void AddNotification_Tribute(Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity)
    {
        TributeNotification newNotification = Instantiate(notificationTributePrefab, transform);

        // The cast throws if the entity's workstation component is not an IntercomHandler.
        IntercomHandler intercom = (IntercomHandler)entity.WorkstationComponent;

        // workstationVariant is used directly as an index into intercomSprites.
        newNotification.Icon.sprite = intercomSprites[intercom.workstationVariant];

        // RemainingTime is passed twice, as both of the two time arguments.
        newNotification.SetDetails(intercom.messageText, entity.RemainingTime, entity.RemainingTime);

        // Queued with the SUPREME type's numeric value as its priority, unlike the 0 used
        // elsewhere.
        Internal_AddNotification(newNotification, (int)NotificationBase.NotificationType.SUPREME);
    }

    public void AddNotification_Intercom(Handlers.GameHandlers.PlayerHandlers.PlayableEntity entity)
    {
        IntercomNotification newNotification = Instantiate(notificationIntercomPrehab, transform);

        IntercomHandler intercom = (IntercomHandler)entity.WorkstationComponent;

        if(intercom.id == 2) //Satellite Intercom id = 2
            newNotification.Icon.sprite = intercomSprites[3];
        else
            newNotification.Icon.sprite = intercomSprites[intercom.workstationVariant];

        newNotification.SetDetails(intercom.messageText, entity.EntityName);

        Internal_AddNotification(newNotification, 0);
    }

    private void Internal_AddNotification(NotificationBase notification, int priority)
    {
        // Only queues the notification; nothing appears until CheckToAddNotification dequeues it.
        queuedNotifications.Enqueue(notification, priority);
    }

    public void RemoveNotification(int instanceID)
    {
        for(int i = 0; i < activeNotifications.Count; i++)
        {
            // Matches an on-screen notification by its GameObject instance ID; queued entries are
            // not searched.
            if(activeNotifications.Count > 0 && activeNotifications[i] != null && activeNotifications[i].gameObject != null && activeNotifications[i].gameObject.GetInstanceID() == instanceID)
            {
                UnityEngine.Debug.Log("Removing notification: " + instanceID);

                RectTransform _rt = activeNotifications[i].GetComponent<RectTransform>();
                if(_rt != null)
                {
                    // A matching notification slides to y -8 over 0.25 s and fades out, then
                    // leaves the active list.
                    _rt.DOAnchorPosY(-8, 0.25f).SetEase(Ease.InQuad);
                    activeNotifications[i].FadeOut();
                }

                activeNotifications.RemoveAt(i);
            }
        }
    }

    public void RemoveNotificationsOfType(NotificationBase.NotificationType type)
    {
        for(int i = 0; i < activeNotifications.Count; i++)
        {
            if(activeNotifications[i].Type == type)
            {
                UnityEngine.Debug.Log("Removing notification: " + activeNotifications[i].gameObject.GetInstanceID());

                RectTransform _rt = activeNotifications[i].GetComponent<RectTransform>();
                if(_rt != null)
                {
                    _rt.DOAnchorPosY(-8, 0.25f).SetEase(Ease.InQuad);
                    activeNotifications[i].FadeOut();
                }

                // Stepping i back after RemoveAt keeps the loop on the element that shifted into
                // the removed slot, so consecutive matches are all removed.
                activeNotifications.RemoveAt(i);
                i--;
            }
        }
    }

    public void RemoveAllNotifications()
    {
        // Clears pending entries, or creates the queue if Initialize has not yet done so.
        if(queuedNotifications != null)
        {
            queuedNotifications.Clear();
        }
        else
        {
            queuedNotifications = new PriorityQueue<NotificationBase, int>(new DuplicatComparer<int>());
        }

        // Active entries are animated up and faded but stay in activeNotifications;
        // NotificationStartHide removes them later, when their time runs out.
        for(int i = 0; i < activeNotifications.Count; i++)
        {
            RectTransform _rt = activeNotifications[i].GetComponent<RectTransform>();
            if(_rt != null)
            {
                _rt.MoveUp(500, 0.25f).SetEase(Ease.InQuad);
                activeNotifications[i].FadeOut();
            }
        }
    }

    public void CheckToAddNotification()
    {
        // At most four passes. Each one dequeues only while entries are waiting and fewer than
        // four are active, e.g. 2 active and 5 queued shows 2.
        for(int i = 0; i < MAX_NOTIFICATION_ELEMENTS; i++)
        {
            if(queuedNotifications.Count > 0 && activeNotifications.Count < MAX_NOTIFICATION_ELEMENTS)
            {
                NotificationBase nc = queuedNotifications.Dequeue();
                // The spawn time starts the six-second timeout, and alpha 0 lets FadeIn start from
                // invisible.
                nc.SetSpawnTime(Time.time);
                nc.SetColorAlpha(0);

                // The entry path depends on how many entries remain queued after this dequeue: 0
                // to 3 pick rising start points, and 4 or more skip the path tween.
                switch(queuedNotifications.Count)
                {
                    case 0:
                    {
                        nc.GetComponent<RectTransform>().DOLocalPath(new[] { Vector3.zero, new Vector3(20, NOTIFICATION_BOUNCE) }, 0.2f, PathType.CatmullRom).SetEase(Ease.OutExpo);
                        break;
                    }
                    case 1:
                    {
                        nc.GetComponent<RectTransform>().DOLocalPath(new[] { new Vector3(-20, 60), new Vector3(80, 60 + NOTIFICATION_BOUNCE) }, 0.2f, PathType.CatmullRom).SetEase(Ease.OutSine);
                        break;
                    }
                    case 2:
                    {
                        nc.GetComponent<RectTransform>().DOLocalPath(new[] { new Vector3(-80, 180), new Vector3(160, 180 + NOTIFICATION_BOUNCE) }, 0.2f, PathType.CatmullRom).SetEase(Ease.OutSine);
                        break;
                    }
                    case 3:
                    {
                        nc.GetComponent<RectTransform>().DOLocalPath(new[] { new Vector3(-140, 360), new Vector3(240, 360 + NOTIFICATION_BOUNCE) }, 0.2f, PathType.CatmullRom).SetEase(Ease.OutSine);
                        break;
                    }
                }

                // After a 0.15 s delay, every shown notification moves to the top position over
                // 0.15 s.
                nc.GetComponent<RectTransform>().DOAnchorPos(notificationTopPosition,
                        0.15f)
                    .SetDelay(0.15f)
                    .SetEase(Ease.OutQuad);

                nc.FadeIn();

                activeNotifications.Add(nc);
            }
        }
    }

    public void NotificationUpdate()
    {
        // New entries are pulled in before the timeouts are checked, in the same call.
        CheckToAddNotification();
        if (activeNotifications.Count > 0)
        {
            // Iterates over a copy because NotificationStartHide removes from the list, and
            // changing a List during foreach throws.
            foreach (NotificationBase nc in activeNotifications.ToArray())
            {
                if (nc != null)
                {
                    // E.g. a notification shown at Time.time 10 starts hiding on the first call at
                    // or after 16.
                    if (Time.time - nc.SpawnTime >= NOTIFICATION_SPAWN_TIME)
                    {
                        NotificationStartHide(nc);
                    }
                }
            }
        }
    }

    public void NotificationFixedUpdate()
    {
        if (activeNotifications.Count > 0)
        {
            foreach (NotificationBase nc in activeNotifications)
            {
                if (nc != null)
                {
                    // Refreshes each non-null active notification's content once per call.
                    nc.UpdateContent();
                }
            }
        }
    }

    private void NotificationStartHide(NotificationBase notification)
    {
        // The notification leaves the active list only when it has a RectTransform; otherwise
        // nothing changes.
        RectTransform _rt = notification.GetComponent<RectTransform>();
        if (_rt != null)
        {
            _rt.MoveUp(500, 0.25f).SetEase(Ease.InQuad);
            notification.FadeOut();
            activeNotifications.Remove(notification);
        }
    }

    public Sprite GetRandomIntercomSprite()
    {
        // Random.Range with ints excludes the upper bound, so the index runs from 0 to Length − 1;
        // an empty array gives null.
        if (intercomSprites.Length > 0)
            return intercomSprites[Random.Range(0, intercomSprites.Length)];
        return null;
    }

    #endregion Notifications #########################################################################################
}
