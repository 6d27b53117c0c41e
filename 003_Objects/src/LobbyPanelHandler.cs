using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine.EventSystems;
using Managers;

public class LobbyPanelHandler : Singleton<LobbyPanelHandler>
{
    public Transform SettingsButton => settingsButton;
    public Transform MuteButton => muteButton;
    public Transform DeafenButton => deafenButton;
    public Transform HelpButton => helpButton;
    public Transform LeaveButton => leaveButton;
    public Transform FriendButton => friendButton;
    public Transform ChatButton => chatButton;
    public EventTrigger StartButton => startButton;
    public Transform StartButtonBlocker => startButtonBlocker;
    public LobbyReadyButton ReadyButton => readyButton;
    public Transform SummaryButton => summaryButton;
    public TextMeshProUGUI GamemodeLabeltext => gamemodeLabeltext;
    public TextMeshProUGUI PlayerCountText => playerCountText;
    public Transform ChatToastHolder => chatToastHolder;

    static float HOLD_TO_START_GAME_FILL_SPEED = .20f;

    [Separator("Buttons", true), SerializeField]
    private Transform settingsButton;
    [SerializeField]
    private Transform muteButton;
    [SerializeField]
    private Transform deafenButton;
    [SerializeField]
    private Transform helpButton;
    [SerializeField]
    private Transform leaveButton;
    [SerializeField]
    private Transform friendButton;
    [SerializeField]
    private Transform summaryButton;
    [SerializeField]
    private Transform contentCreatorButton;
    [SerializeField]
    private Transform chatButton;
    [SerializeField]
    private Image chatButtonImage;
    private Color chatButtonDefaultColor;

    [Header("Start Game Button")]
    [SerializeField] private RectTransform startButtonRect;
    [SerializeField]
    private EventTrigger startButton;
    [SerializeField]
    private MainUIButtonHandler startUIButton;
    [SerializeField]
    private RectTransform startButtonBlocker;
    [SerializeField]
    private TextMeshProUGUI startButtonText;

    [Header("Ready Button")]
    [SerializeField]
    private RectTransform readyButtonRect;
    [SerializeField]
    private LobbyReadyButton readyButton;

    [Header("RoomCode")]
    [SerializeField]
    private GameObject roomCodeShow;
    [SerializeField]
    private GameObject roomCodeHide; 

    [Separator("Texts", true),SerializeField]
    private TextMeshProUGUI gamemodeLabeltext;
    [SerializeField]
    private TextMeshProUGUI playerCountText;
    [SerializeField]
    private TextMeshProUGUI roomCodeText;

    [Separator("Holders", true), SerializeField]
    private RectTransform chatToastParentRect;
    [SerializeField]
    private Vector2 chatToastParentRectDefaultSize;
    [SerializeField]
    private Vector2 chatToastParentRectJoystickSize;
    [SerializeField]
    private Transform chatToastHolder;
    [SerializeField]
    private Transform readyButtonLobbyHolder;

    [Separator("LobbyTextBox", true),SerializeField]
    private CanvasGroup lobbyTextBox;
    [SerializeField]
    private TextMeshProUGUI lobbyText;
    private bool lobbyTextBoxClosing;


    [Separator("ForceStartGame", true), SerializeField]
    private Slider holdToForceStartSlider;
    bool canHoldToForceStart = false;
    bool isHoldingToStart = false;
    bool triggeredForceStart = false;
    float forceStartTimer = 0f;


    public void Initialize()
    {        
        ResetPanel();
    }

    void OnEnable()
    {
        chatButtonDefaultColor = chatButtonImage.color;
    }

    void FixedUpdate()
    {
        if(canHoldToForceStart)
        {
            holdToForceStartSlider.gameObject.SetActive(true);

            if(isHoldingToStart)
            {
                UpdateForceStartStartButtonText();

                if(forceStartTimer <= 10)
                    forceStartTimer += Time.deltaTime;


                if (forceStartTimer <= 3)
                {
                    startButtonText.fontSize = 24;
                    holdToForceStartSlider.transform.localPosition = new Vector3(-10, 0, 0);
                    holdToForceStartSlider.value = forceStartTimer / 3;
                }

                else if (forceStartTimer >= 3 && forceStartTimer <= 6)
                {
                    startButtonText.fontSize = 26;
                    holdToForceStartSlider.transform.localPosition = new Vector3(0, 0, 0);
                    holdToForceStartSlider.value = (forceStartTimer -3) / 3;
                }

                else if (forceStartTimer >= 6 && forceStartTimer <=9)
                {
                    startButtonText.fontSize = 28;
                    holdToForceStartSlider.transform.localPosition = new Vector3(15, 0, 0);
                    holdToForceStartSlider.value = (forceStartTimer -6) / 3;
                }

                else if(forceStartTimer >= 9)
                {
                    startButtonText.fontSize = 30;
                    holdToForceStartSlider.transform.localPosition = new Vector3(12, 0, 0);

                    holdToForceStartSlider.value = (forceStartTimer -9) / 1;
                }


                if (forceStartTimer >= 10 && triggeredForceStart == false)
                {
                    triggeredForceStart = true;
                }
            }
        }
    }
    
    public void ResetPanel()
    {
        chatToastParentRect.sizeDelta = chatToastParentRectDefaultSize;

        OpenGameSummary();

        ToggleReadyButton(false);
        SetStartButtonCanStart(false);

        chatButtonImage.color = chatButtonDefaultColor;

        UpdateContentCreatorButton();
    }


    public void ToggleReadyButton(bool isActive)
    {
        readyButtonRect.gameObject.SetActive(isActive);
        if (DesktopUtility.IsDesktopCapable())
        {
            DesktopUtility.CanvasInputSelection(readyButtonRect.gameObject, null, isActive, null);
        }
    }

    public void SetStartButtonCanStart(bool canStart)
    {
        UpdateForceStartStartButtonText();
        startButtonBlocker.gameObject.SetActive(!canStart);
        startUIButton.SetDisabled(!canStart);
    }

    public void OpenGameSummary()
    {
        Managers.GameManagers.GameSummaryManager.Instance.OpenGameSummary();
    }

    public void UpdateGameModeUI()
    {
        MapManager.GameMode mode = MapManager.CURRENT_MODE;

        switch (mode)
        {
            case MapManager.GameMode.EVENT:

                break;

            case MapManager.GameMode.RACE:



                if (LobbyLevelData.Instance.DifficultyRange != null && LobbyLevelData.Instance.DifficultyRange != "")
                    gamemodeLabeltext.text = Localizer.GetTranslationWithParameters("gui.lobby.ChallengeRace", EventVelnodexData.CurrentChallengeDescriptor.ChallengeName, EventVelnodexData.CurrentChallengeDescriptor.ChallengeDifficulty
                        + " <size=50%> " + Localizer.GetTranslationWithParameters("gui.lobby.RaceDifficulty", LobbyLevelData.Instance.DifficultyRange));
                else
                    gamemodeLabeltext.text = Localizer.GetTranslationWithParameters("gui.lobby.ChallengeRace", EventVelnodexData.CurrentChallengeDescriptor.ChallengeName, EventVelnodexData.CurrentChallengeDescriptor.ChallengeDifficulty);
                break;

            case MapManager.GameMode.SCAVENGER:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.scavenger");

                break;
            case MapManager.GameMode.DEFAULT:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.mansion");
                break;
            case MapManager.GameMode.TUTORIAL:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.tutorial");
                break;
            case MapManager.GameMode.MUSEUM:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.museum");
                break;
            case MapManager.GameMode.TOWER:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.tower");
                break;
            case MapManager.GameMode.TOWERSIDE:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.towerside" + PlayerPrefs.GetInt("TowerType"));

                break;
            case MapManager.GameMode.MYSTERY:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.mansion") + ": " + Localizer.GetText("gui.lobby.mystery");
                break;
            default:
                gamemodeLabeltext.text = Localizer.GetText("gui.lobby.mansion");
                break;
        }
    }

    public void UpdatePlayerCountUI()
    {
        playerCountText.text = LobbyManager.Instance.PlayerCountText;

        startButton.GetComponent<MainUIButtonHandler>().buttonText.text = Localizer.GetText("gui.lobby.start");

        if(PlayerController.ALL_PLAYERS.Count <= 1 && MapManager.CurrentlyLoadedLevel.GetStartConditions() == null)
        {
            startButton.GetComponent<MainUIButtonHandler>().buttonText.text = Localizer.GetText("gui.lobby.startAnyway");
        }

    }

    public void ShowStartConditionsUI(MapManager.EStartReason _startCondition)
    {

        gamemodeLabeltext.text = Localizer.GetText("gui.lobby.lobbyText");

        string startReasonText;
        startReasonText = _startCondition switch
        {
            MapManager.EStartReason.CAPACITY => Localizer.GetTranslationWithParameters("gui.lobby.lobbyText.capacity", "" + MapManager.CurrentlyLoadedLevel.GetStartConditions().numPlayers),
            MapManager.EStartReason.TIMER => Localizer.GetTranslationWithParameters("gui.lobby.lobbyText.timer", "" + MapManager.CurrentlyLoadedLevel.GetStartConditions().startAfterTime),
            MapManager.EStartReason.COUNTDOWN => Localizer.GetTranslationWithParameters("gui.lobby.lobbyText.countdown", "" + MapManager.CurrentlyLoadedLevel.GetStartConditions().startAfterTime),
            MapManager.EStartReason.COUNTDOWN_AFTER_MIN => Localizer.GetTranslationWithParameters("gui.lobby.lobbyText.countdown", "" + MapManager.CurrentlyLoadedLevel.GetStartConditions().startAfterTime),
            MapManager.EStartReason.COUNTDOWN_FORCESTART => Localizer.GetTranslationWithParameters("gui.lobby.lobbyText.countdown", "" + MapManager.CurrentlyLoadedLevel.GetStartConditions().startAfterTime),
            _ => "",
        };

        UpdateLobbyText(startReasonText);
    }

    public void HideStartConditionsUI()
    {
        ToggleLobbyTextBox(false);
    }

    public void UpdateReadyButtonPosition(bool isInChatPanel)
    {
        if(isInChatPanel)
        {
            readyButtonRect.SetParent(chatToastParentRect, true);
            readyButtonRect.SetAsFirstSibling();
        }
        else
        {
            readyButtonRect.SetParent(readyButtonLobbyHolder, false);
        }

        readyButtonRect.localPosition = Vector3.zero;
        readyButtonRect.localRotation = Quaternion.identity;
        readyButtonRect.localScale = Vector3.one;
    }

    public void UpdateRoomCode(bool hide , string roomCode)
    {
        roomCodeShow.gameObject.SetActive(!hide);
        roomCodeHide.gameObject.SetActive(hide);
        if(!hide)
            roomCodeText.text = $"{Localizer.GetText("gui.lobby.roomCode")} {roomCode}";

        
    }

    public void UpdateChatToastPosition()
    {
        bool usingController = PlayerController.IsUsingController();

        chatToastParentRect.sizeDelta = usingController ? chatToastParentRectJoystickSize : chatToastParentRectDefaultSize;
    }

    public void SetHoldToStartGameActive(bool active)
    {
        canHoldToForceStart = active;
        ResetPanel();
    }


    private void UpdateForceStartStartButtonText()
    {

        if (isHoldingToStart)
        {
            if(forceStartTimer >=10)
                startButtonText.text = Localizer.GetText("gui.lobby.holdToStart.forceStart");
            else if(forceStartTimer >=6 && forceStartTimer <=9)
                startButtonText.text = Localizer.GetText("gui.lobby.holdToStart.7");
            else if (forceStartTimer >=3 && forceStartTimer <=6)
                startButtonText.text = Localizer.GetText("gui.lobby.holdToStart.4"); 
            else
                startButtonText.text = Localizer.GetText("gui.lobby.holdToStart.1"); 
        }
        else
        {
            startButtonText.fontSize = 24;
            startButtonText.text = Localizer.GetText("gui.lobby.start");
        }
    }

    public void StartHoldingStartGame()
    {
        if(canHoldToForceStart)
        {
            isHoldingToStart = true;
            UpdateForceStartStartButtonText();
        }
    }

    public void StopHoldingStartGame()
    {
        if(canHoldToForceStart)
        {
            isHoldingToStart = false;
            forceStartTimer =0;
            triggeredForceStart = false;
            UpdateForceStartStartButtonText();
            holdToForceStartSlider.gameObject.SetActive(false);            
        }
    }

    public void ForceStartGame()
    {
        startButtonText.text = Localizer.GetText("gui.lobby.start");

        startButtonBlocker.gameObject.SetActive(false);
    }

    public void SetForceStartTimer(float startTime)
    {
        forceStartTimer = startTime;

        ForceStartGame();
    }

    public void ToggleLobbyTextBox(bool toggle)
    {
        lobbyTextBoxClosing = !toggle;
    }

    public void UpdateLobbyText(string text)
    {
        lobbyText.text = text;
    }

    private void UpdateContentCreatorButton()
    {
        contentCreatorButton.gameObject.SetActive(VersionHandler.IsRelease());
    }

    public void ContentCreatorClicked()
    {
        bool usingController = PlayerController.IsUsingController();


        if (!usingController)
        {
            if (DigitalHandler.lastControlledByDevice == DigitalHandler.KEYBOARD)
            {
#if UNITY_EDITOR_OSX
                Application.OpenURL("https://store.steampowered.com/app/1119560/Goose_Goose_Duck/");
#elif UNITY_ANDROID
                        Application.OpenURL("https://play.google.com/store/apps/details?id=com.fentevik.goosegoose");
#elif UNITY_IOS
                        Application.OpenURL("https://apps.apple.com/us/app/goose-goose-duck/id1527618358");
#else
                        Application.OpenURL("https://store.steampowered.com/app/1119560/Goose_Goose_Duck/");
#endif
                return;
            }

            UIManager.Instance.OpenSubMenu(UIManager.Instance.politicsPanel, false);
        }
        else
        {
            UIManager.Instance.OpenPoliticsPanel();
        }
    }
}
