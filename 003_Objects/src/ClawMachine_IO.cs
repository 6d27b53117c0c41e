/*
 * Drives a claw machine panel: it colours and fills the front panel from machine data, starts play
 * and unlock requests through CraneMachineManager, moves the claw with a mouse or a gamepad and
 * shows the prize egg. OnEnable registers the canvas lock, the play/unlock navigation links, the
 * gamepad connection callback and two input handlers, and OnDisable removes the canvas lock, the
 * callback and both handlers. SwitchToGameplay enters gamepad mode by turning on the Minigame
 * action map and freezing the other machines' navigation. OnGamepadDisconnected and
 * EnableClawMachineMovement leave that mode. DropEggEarly, set by CheckWinCondition, tells
 * PressButton and OnGamepadUpdate to release the claw over an egg.
 */
using Managers.GameManagers;
using ClawMachine;
using Assets.Scripts.Objects;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.InputSystem;

public partial class ClawMachine_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    public string MachineName;
    public Animator ClawAnimation;

    public Transform ClawParent;

    public Transform Joystick;
    public int Speed;

    public Vector2 MouseHoldDownPos;

    public Image[] Eggs;

    Vector3[] eggOrgPositions;

    [SerializeField]
    Color32[] EggColors;
    /// <summary>
    /// Egg colour from the last SetEggAnimation call; it is fully transparent after an unlockable
    /// prize.
    /// </summary>
    Color32 cachedEggColor;

    [SerializeField]
    Dictionary<string, Color32> MachineColors = new Dictionary<string, Color32>();
    private readonly string[] currencyNames = new string[7] { "tokens", "money", "diamonds", "treats", "coins", "burgers", "newspaper" };
    /// <summary>
    /// Horizontal bound used by ClampedDrag, where the right limit is MinX plus 1200 in unscaled
    /// units.
    /// </summary>
    static int MinX = 955;
    static int MaxX = 3110;
    public bool AllowButtonPress;
    public bool ResetClawPosition;
    [SerializeField]
    private bool EnableRNGCraneFail;

    public Image HandleMask;
    public Image MachineBackground;
    public Image ClawButton;
    public MainUIButtonHandler playButton;
    public MainUIButtonHandler unlockButton;
    public GachaPurchasePanel purchasePanel;
    public TokenFrameHandler[] tokenFrameHandlers;
    public Image playCurrencySprite;
    public GameObject eggAnimation;
    public Image unlockableSprite;
    public Image eggRightSprite;

    public TMP_Text currencyText;

    /// <summary>
    /// Set by CheckWinCondition once the claw overlaps an egg. While it is set and no egg is shown,
    /// PressButton and OnGamepadUpdate release the claw over the first enabled egg in range.
    /// </summary>
    bool DropEggEarly = false;
    public bool isShowingEgg;

    /// <summary>
    /// Tracks whether the crane loop sound is running, so PressButton starts it only once;
    /// PlayMachine sets it and ProcessWin clears it.
    /// </summary>
    public bool isMusicPlaying;

    public SfxGroup sfx;
    public GamepadTaskHelper gamepadTaskHelper;
    public bool infoPanelOpened;
    private InputAction infoAction;
    private InputAction closeInfoAction;
    /// <summary>
    /// The panel hides itself right after base initialisation, so it stays off until something
    /// activates it and OnEnable runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        // Registers this panel's canvas group in the manager's navigation lock list; OnDisable
        // removes it again.
        CraneMachineManager.Instance.canvasNav.canvasesToLockNavigationFor.Add(mainCanvasGroup);
        foreach (var handler in tokenFrameHandlers)
        {
            handler.SetCurrencySprite();
        }
        // Without a current machine, the play and unlock buttons are linked as if play were
        // enabled.
        if (CraneMachineManager.Instance.currentMachine != null)
        {
            AddButtonNavs(CraneMachineManager.Instance.currentMachine.playButtonEnabled);
        }
        else
        {
            AddButtonNavs(true);
        }
        // Gamepad navigation starts on only when a gamepad is already connected, and in that case
        // the panel goes straight to gameplay input.
        CraneMachineManager.Instance.isGamepadNavigating = GamepadConnectionMonitor.IsGamepadConnected();
        // a gamepad connected after opening a claw machine still works with the menus
        GamepadConnectionMonitor.Instance.AddGamepadConnectionStatusCallback(this);
        if (CraneMachineManager.Instance.isGamepadNavigating)
        {
            SwitchToGameplay();
        }
        // Both lookups need a ClawMachineAllowPlay on the claw button's parent; if that component
        // is missing, this throws.
        gamepadTaskHelper.fieldsToSelectOnConnect.Add(ClawButton.transform.parent.GetComponent<ClawMachineAllowPlay>().leftSelection);
        gamepadTaskHelper.fieldsToSelectOnDisconnect.Add(ClawButton.transform.parent.GetComponent<ClawMachineAllowPlay>().rightSelection);
        // The actions are kept in fields so that OnDisable can unsubscribe from the same
        // instances.
        closeInfoAction = LoadSaveData.Instance.InputChecker.GetActionMap("UI").FindAction("Close");
        closeInfoAction.performed += ClosePressed;
        infoAction = LoadSaveData.Instance.InputChecker.GetActionMap("Minigame").FindAction("CraneMachineInfo");
        infoAction.performed += InfoPressed;
    }

    void OnDisable()
    {
        // The camera is moved back only when HoldPosition reports true.
        if (CameraController.Instance != null)
        {
            if (CameraController.Instance.HoldPosition())
            {
                CameraController.Instance.SetPosition(new Vector3(-49f, 6.45f, -100f), speed: 100, target: GameManager.playerAvatarTransform);
                CameraController.Instance.SetDimension(0);
            }
        }
        // Each singleton is null-checked, so a disable with a missing manager skips only that
        // manager's cleanup.
        if(CraneMachineManager.Instance != null)
        {
            CraneMachineManager.Instance.canvasNav.canvasesToLockNavigationFor.Remove(mainCanvasGroup);
            ClearGamepadNav();
            gamepadTaskHelper.CloseGamepadTaskHelper();
        }
        QuitPanel();
        if (GamepadConnectionMonitor.Instance != null)
        {
            GamepadConnectionMonitor.Instance.RemoveGamepadConnectionStatusCallback(this);
        }
        // A disable before OnEnable has run leaves these fields null.
        if (closeInfoAction != null)
            closeInfoAction.performed -= ClosePressed;
        if (infoAction != null)
            infoAction.performed -= InfoPressed;
    }

    /// <summary>
    /// A parsable HTML override colour takes priority over the per-machine table. The background
    /// gets a contrast colour made by inverting the handle's 24-bit RGB. Example: override #FF0000
    /// scales red by 150 to 0x96, giving 0x960000, whose inverse 0x69FFFF becomes the background.
    /// </summary>
    public void ChangeMachineColor(string machineName, string overrideColor)
    {
        CraneMachineManager.Instance.gameObject.SetActive(true);
        var tempColor = new Color();
        if (overrideColor != null)
        {
            if (ColorUtility.TryParseHtmlString(overrideColor, out tempColor))
            {
                HandleMask.color = tempColor;
                //Gets contrast color.
                var invert = 0xFFFFFF & ~((Mathf.RoundToInt(tempColor.r * 150f) << 16) + (Mathf.RoundToInt(tempColor.g * 150f) << 8) + Mathf.RoundToInt(tempColor.b * 150f));
                MachineBackground.color = ColorUtility.TryParseHtmlString("#" + invert.ToString("X6"), out tempColor) ? tempColor : new Color(0, 0, 0, 0);
                return;
            }
        }
        // An unknown machine without a usable override gets a fully transparent handle and
        // background.
        if (!MachineColors.ContainsKey(machineName))
        {
            HandleMask.color = new Color32(0, 0, 0, 0);
            MachineBackground.color = new Color32(0, 0, 0, 0);
            return;
        }
        var color = MachineColors[machineName];
        HandleMask.color = color;
        //Gets contrast color.
        var inverse = 0xFFFFFF & ~((color.r << 16) + (color.g << 8) + color.b);
        MachineBackground.color = ColorUtility.TryParseHtmlString("#" + inverse.ToString("X6"), out tempColor) ? tempColor : new Color(0, 0, 0, 0);
    }
    /// <summary>
    /// A gamepad user is switched to gameplay input before the manager starts the round for
    /// MachineName.
    /// </summary>
    public void PlayMachine()
    {
        if (GamepadConnectionMonitor.IsGamepadConnected())
        {
            SwitchToGameplay();
        }
        sfx.StartCraneMachineLoop();
        isMusicPlaying = true;
        CraneMachineManager.Instance.PlayMachine(MachineName);
    }
    public void UnlockMachine()
    {
        if (AudioManager.Instance != null)
            AudioManager.Instance.PlaySound("confirm");
        CraneMachineManager.Instance.UnlockCurrentMachine();
    }
    /// <summary>
    /// Runs after an unlock finishes. It logs a quest update when an events manager exists,
    /// refreshes the play button and its fonts, and then asks the manager to rebuild all machine
    /// info with a new canvas.
    /// </summary>
    public void UnlockMachineDone(FrontPanelData data)
    {
        if (EventsManager.Instance != null)
        {
            EventsManager.Instance.Notify(new LogQuestUpdateEvent(data));
        }
        playButton.UpdateButton();
        AudioManager.Instance.PlaySound("quest_complete");
        FontHandler.MainInstance.UpdateFonts(playButton.transform);

        CraneMachineManager.Instance.GetAllMachineInformation(spawnCanvas: true);
    }
    /// <summary>
    /// Handles the claw button. Nothing happens while LoadSaveData reports the first-time state.
    /// Eggs must hold at least six images because index 5 is read, and the claw is activated only
    /// while that sixth egg is disabled.
    /// </summary>
    public void PressButton()
    {
        if (GamepadConnectionMonitor.IsGamepadConnected())
        {
            SwitchToGameplay();
        }
        if (InteractGamepadVibration.Instance != null)
        {
            InteractGamepadVibration.Instance.EnableVibration(0.1f, 0.1f, 0.25f);
        }
        if (!LoadSaveData.Instance.IsFirstTime())
        {
            if (!isMusicPlaying)
            {
                sfx.StartCraneMachineLoop();
                isMusicPlaying = true;
            }
            if (!Eggs[5].enabled)
                ClawParent.GetChild(0).GetComponent<ClawMotion>().TryActivateClaw();
            // Hit test: the claw's first child must be within 75 horizontally and 100 vertically
            // of an enabled egg. Example: a claw at (500, 300) and an egg at (560, 390) give 60
            // and 90, so the claw releases; only the first such egg counts.
            if (DropEggEarly && !isShowingEgg)
            {
                for (var i = 0; i < Eggs.Length; i++)
                {
                    if (Eggs[i].enabled)
                    {
                        var diffX = Mathf.Abs(ClawParent.GetChild(0).position.x - Eggs[i].transform.position.x);
                        var diffY = Mathf.Abs(ClawParent.GetChild(0).position.y - Eggs[i].transform.position.y);
                        if (diffX <= 75 && diffY <= 100)
                        {
                            ClawParent.GetChild(0).GetComponent<ClawMotion>().ReleaseClaw();
                            break;
                        }
                    }
                }
            }
            // With a gamepad connected, control goes back to the menu after each press.
            if (GamepadConnectionMonitor.IsGamepadConnected())
            {
                SwitchToMenu();
            }
        }
    }

    /// <summary>
    /// Every frame, the claw button's sprite is kept in step with the Image member; it is assigned
    /// only when the two differ.
    /// </summary>
    void Update()
    {
        if (Image != null)
        {
            if (ClawButton.sprite != Image.sprite)
                ClawButton.sprite = Image.sprite;
        }
    }

    /// <summary>
    /// The parameterless overload toggles the current permission.
    /// </summary>
    public void AllowMachinePlay()
    {
        AllowMachinePlay(!AllowButtonPress);
    }
    public void AllowMachinePlay(bool allow)
    {
        if (AllowButtonPress != allow)
            AllowButtonPress = allow;
    }
    /// <summary>
    /// Fills the front panel from data and stores data.id as MachineName, which the later lookups
    /// here and PlayMachine use.
    /// </summary>
    public void SetFrontPanel(FrontPanelData data, Sprite currency)
    {
        playCurrencySprite.sprite = currency;
        eggAnimation.SetActive(false);

        // Only the exact lowercase string "true" gives a white icon; any other value tints it
        // black.
        if (data.goldEnabled == "true")
            playCurrencySprite.color = new Color32(255, 255, 255, 255);
        else
            playCurrencySprite.color = new Color32(0, 0, 0, 255);

        currencyText.text = data.amount;
        MachineName = data.id;
        // The unlockable icon and the egg icon are mutually exclusive. The unlockable icon shows
        // when the machine is unlocked and the egg icon otherwise, and both are hidden for the
        // name "GOOD".
        if (CraneMachineManager.Instance.GetMachineInformation(MachineName).name == "GOOD")
        {
            unlockableSprite.gameObject.SetActive(false);
            eggRightSprite.gameObject.SetActive(false);
        }
        else
        {
            unlockableSprite.gameObject.SetActive(CraneMachineManager.Instance.GetUnlockData(MachineName).unlocked);
            eggRightSprite.gameObject.SetActive(!unlockableSprite.gameObject.activeSelf);

        }

        // For the name "EBT", the price text and the price icon are hidden.
        if (CraneMachineManager.Instance.GetMachineInformation(MachineName).name == "EBT")
        {
            currencyText.gameObject.SetActive(false);
            playCurrencySprite.gameObject.SetActive(false);
        }
        else
        {
            currencyText.gameObject.SetActive(true);
            playCurrencySprite.gameObject.SetActive(true);
        }

        eggAnimation.transform.GetChild(1).GetComponent<Image>().sprite = currency;
        var res = new Color();
        // Any '#' is stripped and one is prefixed, so both "FF8800" and "#FF8800" parse; on
        // failure the text keeps its previous colour.
        if (ColorUtility.TryParseHtmlString("#" + data.currencycolor.Replace("#", ""), out res))
        {
            currencyText.color = res;
        }

        // Every ClawMachineAllowPlay in the scene whose MachineName matches data.id gets the
        // display name.
        foreach (ClawMachineAllowPlay cm in FindObjectsByType<ClawMachineAllowPlay>(FindObjectsSortMode.None))
        {
            if (data.id == cm.MachineName)
            {
                cm.SetName(data.displayname);
            }
        }

        // The rebuild is forced so that the purchase panel's layout matches the new text
        // immediately.
        LayoutRebuilder.ForceRebuildLayoutImmediate(purchasePanel.transform as RectTransform);
    }

    /// <summary>
    /// Maps a currency name to an EggColors index. "sandwiches" shares index 5 with "burgers", and
    /// unknown names, null included, fall back to 0, so EggColors needs at least seven entries.
    /// </summary>
    public int GetCurrencyIndex(string currencyType)
    {
        switch (currencyType)
        {
            case "tokens":
                return 0;
            case "money":
                return 1;
            case "diamonds":
                return 2;
            case "treats":
                return 3;
            case "coins":
                return 4;
            case "burgers":
            case "sandwiches":
                return 5;
            case "newspaper":
                return 6;
            default:
                return 0;
        }
    }
    /// <summary>
    /// long.Parse throws on a non-numeric amount. The frame and its inner image share the egg
    /// colour, which is also cached in cachedEggColor.
    /// </summary>
    public void SetEggAnimation(Objects.LoginBonusDeposit deposit, Sprite currencyIconSprite)
    {
        var currencyIndex = GetCurrencyIndex(deposit.currency);

        eggAnimation.transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>().color = Color.white;

        eggAnimation.transform.GetChild(0).GetComponent<Image>().color = eggAnimation.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = EggColors[currencyIndex];
        eggAnimation.transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>().text = "x" + Utilities.Utilities.FormatNumberToSuffix(long.Parse(deposit.amount));
        LayoutRebuilder.ForceRebuildLayoutImmediate(eggAnimation.transform.GetChild(0).GetChild(1) as RectTransform);
        eggAnimation.transform.GetChild(1).GetComponent<Image>().sprite = currencyIconSprite;
        cachedEggColor = EggColors[currencyIndex];
        eggAnimation.SetActive(true);
    }

    /// <summary>
    /// Builds a sprite covering the whole texture at Products/&lt;bundle path&gt;/&lt;asset
    /// name&gt; with a centred pivot; a missing texture yields null, and reading its width then
    /// throws. The egg frame is made transparent, so only the prize icon shows.
    /// </summary>
    public void SetEggAnimation(Objects.LoginBonusUnlockable unlockable)
    {
        string unlockablePath = unlockable.GetAssetName();
        Sprite unlockableSprite = Sprite.Create((Texture2D)Resources.Load("Products/" + unlockable.GetUnlockableBundlePath() + "/" + unlockablePath), new Rect(0, 0, ((Texture2D)Resources.Load("Products/" + unlockable.GetUnlockableBundlePath() + "/" + unlockablePath)).width, ((Texture2D)Resources.Load("Products/" + unlockable.GetUnlockableBundlePath() + "/" + unlockablePath)).height), new Vector2(0.5f, 0.5f));

        eggAnimation.transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>().text = "";
        eggAnimation.transform.GetChild(0).GetChild(1).GetComponent<TMP_Text>().color = Handlers.GameHandlers.PlayerHandlers.UIHandler.Instance.themeSO.currentSetting.graphicColor;
        eggAnimation.transform.GetChild(1).GetComponent<Image>().sprite = unlockableSprite;
        eggAnimation.transform.GetChild(0).GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        cachedEggColor = new Color32(0, 0, 0, 0);
        eggAnimation.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = Color.black;
        eggAnimation.SetActive(true);
    }

    /// <summary>
    /// StopAllCoroutines also stops a pending CloseDelay or an earlier egg run on this component
    /// before the new run starts.
    /// </summary>
    public void PlayEggAnimation(GachaPrize WonPrize, System.Action callback)
    {
        StopAllCoroutines();
        var prize = WonPrize;
        StartCoroutine(PlayEggAnimationCo(prize, callback));
    }

    public IEnumerator PlayEggAnimationCo(GachaPrize WonPrize, System.Action callback)
    {
        yield return new WaitForSeconds(0.75f);
    }

    /// <summary>
    /// Clearing isMusicPlaying lets the next PressButton restart the loop.
    /// </summary>
    public void ProcessWin()
    {
        isMusicPlaying = false;
        sfx.StopCraneMachineLoop();
    }

    /// <summary>
    /// This only raises the flag; whatever reads ResetClawPosition performs the move.
    /// </summary>
    public void ResetClawPos()
    {
        ResetClawPosition = true;
    }
    #region Gamepad Controlling
    /// <summary>
    /// Moves the pointer to the position of the claw's first child.
    /// </summary>
    public void SetMousePosition()
    {
        Mouse.current.WarpCursorPosition(ClawParent.GetChild(0).position);
    }

    /// <summary>
    /// The claw is released here only in mouse mode; with a gamepad connected this does nothing.
    /// </summary>
    public void ReleaseMouseButton()
    {
        if (!GamepadConnectionMonitor.IsGamepadConnected())
        {
            ClawParent.GetChild(0).GetComponent<ClawMotion>().ReleaseClaw();
        }
    }
    #endregion
    /// <summary>
    /// Tests each active, enabled egg against the ClawMotion's claw transform, using the same 75 by
    /// 100 box as PressButton. A hit sets DropEggEarly, then either calls PlayMachine when
    /// EnableRNGCraneFail is set or plays the win sounds. There is no break, so every overlapping
    /// egg repeats these steps.
    /// </summary>
    private void CheckWinCondition()
    {
        GachaPrizePanel prizePanel = CraneMachineManager.Instance.prizePanel;
        foreach (Image i in Eggs)
        {
            if (!i.enabled || !i.gameObject.activeSelf)
            {
                continue;
            }
            Vector3 clawPos = ClawParent.GetChild(0).GetComponent<ClawMotion>().claw.position;
            float diffX = Mathf.Abs(clawPos.x - i.transform.position.x);
            float diffY = Mathf.Abs(clawPos.y - i.transform.position.y);
            if (diffX <= 75 && diffY <= 100)
            {
                DropEggEarly = true;
                if (EnableRNGCraneFail)
                {
                    PlayMachine();
                }
                else
                {
                    AudioManager.Instance.PlaySound("claw_get");
                    AudioManager.Instance.PlaySound("quest_complete");
                }
                if (!GamepadConnectionMonitor.IsGamepadConnected())
                {
                    ClawParent.GetChild(0).GetComponent<ClawMotion>().ReleaseClawBool();
                }
            }
        }
    }

    /// <summary>
    /// Relies on the hierarchy: the navigation three parents above playCurrencySprite, and a child
    /// named "MainUIButton" under the next ancestor. Both lists are cleared first, and the two
    /// buttons are linked to each other only when play is enabled.
    /// </summary>
    void AddButtonNavs(bool playEnabled)
    {
        GamepadButtonNavigation buttonNavigation1 = playCurrencySprite.transform.parent.parent.parent.gameObject.GetComponent<GamepadButtonNavigation>();
        GamepadButtonNavigation buttonNavigation2 = playCurrencySprite.transform.parent.parent.parent.parent.Find("MainUIButton").gameObject.GetComponent<GamepadButtonNavigation>();
        buttonNavigation1.buttonsToNavigate.Clear();
        buttonNavigation2.buttonsToNavigate.Clear();
        if (playEnabled)
        {
            buttonNavigation1.buttonsToNavigate.Add(buttonNavigation2);
            buttonNavigation2.buttonsToNavigate.Add(buttonNavigation1);
        }
    }

    /// <summary>
    /// On disable, the play and unlock buttons lose all their navigation links.
    /// </summary>
    void ClearGamepadNav()
    {
        playButton.GetComponent<GamepadButtonNavigation>().buttonsToNavigate.Clear();
        unlockButton.GetComponent<GamepadButtonNavigation>().buttonsToNavigate.Clear();
    }

    /// <summary>
    /// Disables the nav parent, cursor navigation and ClawMachineAllowPlay of every other machine
    /// that has a nav parent, so gamepad input reaches only the current machine. The Minigame map
    /// is then enabled and the UI map disabled, and all canvas navigation except this panel's is
    /// switched off.
    /// </summary>
    void SwitchToGameplay()
    {
        var clawMachines = LoadSaveData.Instance.GetListedGameObjectsWithComponent<ClawMachineAllowPlay>();
        CraneMachineManager.Instance.isGamepadNavigating = true;
        foreach (var clawMachine in clawMachines)
        {
            if (clawMachine.MachineName != CraneMachineManager.Instance.currentMachineName && clawMachine.GetComponentInParent<NavigationButtonIndividualParent>() != null)
            {
                clawMachine.ClawButton.transform.parent.GetComponentInParent<NavigationButtonIndividualParent>().enabled = false;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<GamepadCursorNavigation>().enabled = false;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<ClawMachineAllowPlay>().enabled = false;
            }
        }
        playButton.ControllerOverrideSelect = null;
        unlockButton.ControllerOverrideSelect = null;
        LoadSaveData.Instance.InputChecker.GetActionMap("Minigame").Enable();
        LoadSaveData.Instance.InputChecker.GetActionMap("UI").Disable();
        if (CanvasManager.Instance != null)
        {
            CanvasManager.Instance.canvasNav.DisableAllCanvasNavigation(mainCanvasGroup);
            CanvasManager.Instance.canvasNav.AddCanvasNavigation(mainCanvasGroup, false, false);
        }
    }

    public void OnGamepadConnected()
    {

    }

    /// <summary>
    /// Reverses SwitchToGameplay. It does nothing when the panel is closing or play is disabled.
    /// Otherwise it re-enables the other machines, swaps input back to the UI map, restores canvas
    /// navigation and sets the current machine's initial selection.
    /// </summary>
    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (closingPanel || !CraneMachineManager.Instance.playButtonEnabled)
        {
            return;
        }
        var clawMachines = LoadSaveData.Instance.GetListedGameObjectsWithComponent<ClawMachineAllowPlay>();
        foreach (var clawMachine in clawMachines)
        {
            if (clawMachine.MachineName != CraneMachineManager.Instance.currentMachineName && clawMachine.GetComponentInParent<NavigationButtonIndividualParent>() != null)
            {
                clawMachine.ClawButton.transform.parent.GetComponentInParent<NavigationButtonIndividualParent>().enabled = true;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<GamepadCursorNavigation>().enabled = true;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<ClawMachineAllowPlay>().enabled = true;
            }
        }
        LoadSaveData.Instance.InputChecker.GetActionMap("UI").Enable();
        LoadSaveData.Instance.InputChecker.GetActionMap("Minigame").Disable();
        if (CanvasManager.Instance != null)
        {
            CanvasManager.Instance.canvasNav.ReEnableActiveCanvasNavigation(mainCanvasGroup);
        }
        CraneMachineManager.Instance.currentMachine.SetInitialSelection();
    }

    /// <summary>
    /// Per-update hook from the gamepad cursor. It stops when no canvas manager or mouse exists, or
    /// when a canvas is active and the first Canvas under CanvasManager is not the crane manager's
    /// first child. Only in mouse mode does it repeat PressButton's activate and early-release
    /// steps.
    /// </summary>
    public void OnGamepadUpdate()
    {
        if (CanvasManager.Instance == null || Mouse.current == null)
        {
            return;
        }
        if (CanvasManager.Instance.IsAnyCanvasActive())
        {
            if (CanvasManager.Instance.transform.GetComponentInChildren<Canvas>().gameObject.GetInstanceID() != CraneMachineManager.Instance.transform.GetChild(0).gameObject.GetInstanceID())
            {
                return;
            }
        }
        if (!GamepadConnectionMonitor.IsGamepadConnected())
        {
            if (!Eggs[5].enabled)
            {
                ClawParent.GetChild(0).GetComponent<ClawMotion>().TryActivateClaw();
            }
            if (DropEggEarly && !isShowingEgg)
            {
                for (var i = 0; i < Eggs.Length; i++)
                {
                    if (Eggs[i].enabled)
                    {
                        var diffX = Mathf.Abs(ClawParent.GetChild(0).position.x - Eggs[i].transform.position.x);
                        var diffY = Mathf.Abs(ClawParent.GetChild(0).position.y - Eggs[i].transform.position.y);
                        if (diffX <= 75 && diffY <= 100)
                        {
                            ClawParent.GetChild(0).GetComponent<ClawMotion>().ReleaseClaw();
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Acts only if key 3 was released in the same frame, as read through the legacy Input API. It
    /// flags warp events on the gamepad cursor before warping the pointer to the screen origin.
    /// </summary>
    void InfoPressed(InputAction.CallbackContext context)
    {
        if (Input.GetKeyUp(KeyCode.Alpha3))
        {
            GamepadCursor.Instance.fireWarpEvents = true;
            Mouse.current.WarpCursorPosition(Vector2.zero);
        }
    }

    /// <summary>
    /// A Close that arrives while Interact is in progress is ignored; otherwise it matters only
    /// while the info panel is open.
    /// </summary>
    void ClosePressed(InputAction.CallbackContext context)
    {
        if (InputManager.Instance.playerInput.currentActionMap.FindAction("Interact").inProgress)
        {
            return;
        }
        if (infoPanelOpened)
        {
            EnableClawMachineMovement();
        }
    }

    /// <summary>
    /// Marks the info panel open and puts the active token frame in state 6. It registers the
    /// unlock button with the first GachaUnlockablesPanel found, which throws if none exists. It
    /// also turns off menu switching and gamepad navigation, freezes the other machines, and adds
    /// the play button's navigation to the current machine's play panel.
    /// </summary>
    public void DisableMovementForInfoPanel()
    {
        infoPanelOpened = true;
        foreach (var handler in tokenFrameHandlers)
        {
            if (handler.activeObject == CraneMachineManager.Instance.tokenFrameText.gameObject)
            {
                handler.ChangeTokenFrameState(6);
                break;
            }
        }
        var clawMachines = LoadSaveData.Instance.GetListedGameObjectsWithComponent<ClawMachineAllowPlay>();
        var unlockablesPanel = LoadSaveData.Instance.GetAllGameObjectWithComponent<GachaUnlockablesPanel>()[0];
        unlockablesPanel.GetComponent<GachaUnlockablesPanel>().gamepadTaskHelper.fieldsToSelectOnConnect.Add(unlockButton.GetComponent<GamepadTaskHelper>());
        unlockablesPanel.GetComponent<GachaUnlockablesPanel>().gamepadTaskHelper.fieldsToSelectOnDisconnect.Add(unlockButton.GetComponent<GamepadTaskHelper>());
        gamepadTaskHelper.switchToMenu = false;
        CraneMachineManager.Instance.isGamepadNavigating = false;
        if (CanvasManager.Instance != null)
        {
            CanvasManager.Instance.inputHelper.switchToMenu = false;
        }
        foreach (var clawMachine in clawMachines)
        {
            if (clawMachine.MachineName != CraneMachineManager.Instance.currentMachineName && clawMachine.GetComponentInParent<NavigationButtonIndividualParent>() != null)
            {
                clawMachine.ClawButton.transform.parent.GetComponentInParent<NavigationButtonIndividualParent>().enabled = false;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<ClawMachineAllowPlay>().enabled = false;
            }
        }
        CraneMachineManager.Instance.currentMachine.playPanel.gamepadTaskHelper.AddNavigationButton(playButton.GetComponentInParent<GamepadCursorNavigation>());
    }

    /// <summary>
    /// Undoes DisableMovementForInfoPanel: it sets token frame state 0, removes the unlock button,
    /// and turns menu switching and gamepad navigation back on. It then re-enables the other
    /// machines and closes the panel one frame later through CloseDelay.
    /// </summary>
    public void EnableClawMachineMovement()
    {
        infoPanelOpened = false;
        var clawMachines = LoadSaveData.Instance.GetListedGameObjectsWithComponent<ClawMachineAllowPlay>();
        var unlockablesPanel = LoadSaveData.Instance.GetAllGameObjectWithComponent<GachaUnlockablesPanel>()[0];
        foreach (var handler in tokenFrameHandlers)
        {
            if (handler.activeObject == CraneMachineManager.Instance.tokenFrameText.gameObject)
            {
                handler.ChangeTokenFrameState(0);
                break;
            }
        }
        unlockablesPanel.GetComponent<GachaUnlockablesPanel>().gamepadTaskHelper.fieldsToSelectOnConnect.Remove(unlockButton.GetComponent<GamepadTaskHelper>());
        unlockablesPanel.GetComponent<GachaUnlockablesPanel>().gamepadTaskHelper.fieldsToSelectOnDisconnect.Remove(unlockButton.GetComponent<GamepadTaskHelper>());
        CraneMachineManager.Instance.isGamepadNavigating = true;
        gamepadTaskHelper.switchToMenu = true;
        if (CanvasManager.Instance != null)
        {
            CanvasManager.Instance.inputHelper.switchToMenu = true;
        }
        foreach (var clawMachine in clawMachines)
        {
            if (clawMachine.MachineName != CraneMachineManager.Instance.currentMachineName && clawMachine.GetComponentInParent<NavigationButtonIndividualParent>() != null)
            {
                clawMachine.ClawButton.transform.parent.GetComponentInParent<NavigationButtonIndividualParent>().enabled = true;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<GamepadCursorNavigation>().enabled = true;
                clawMachine.ClawButton.transform.parent.GetComponentInParent<ClawMachineAllowPlay>().enabled = true;
            }
        }
        StartCoroutine(CloseDelay());
    }

    /// <summary>
    /// Waits one frame, then calls QuitPanel only if the current machine's panel is still active.
    /// </summary>
    IEnumerator CloseDelay()
    {
        yield return null;
        if (!CraneMachineManager.Instance.currentMachine.panel.gameObject.activeSelf)
        {
            yield break;
        }
        QuitPanel();
    }

    /// <summary>
    /// Returns zero when the allow-play component is disabled. Otherwise it clamps the pointer to a
    /// scaled box that starts half the panel size past MouseHoldDownPos and ends at MinX+1200
    /// horizontally and the hold Y+600 vertically, then warps the pointer there. Example: Width
    /// 200, Height 100, scale 1 and hold (1000, 400) give x in 1100..2055 and y in 450..950.
    /// </summary>
    Vector2 ClampedDrag(Vector3 pos)
    {
        if (!ClawButton.transform.parent.GetComponent<ClawMachineAllowPlay>().enabled)
            return Vector2.zero;

        float minYValue = MouseHoldDownPos.y;

        float x = pos.x;
        float y = pos.y;

        var halfWidth = Width / 2f;
        var halfHeight = Height / 2f;
        var ScaleX = PuzzleInitializer.scaleX;
        var ScaleY = PuzzleInitializer.scaleY;
        Vector2 clampedDrag = new Vector2(
            Mathf.Clamp(x, ScaleX * (MouseHoldDownPos.x + halfWidth), ScaleX * (MinX + 1200f - halfWidth)),
            Mathf.Clamp(y, ScaleY * (MouseHoldDownPos.y + halfHeight), ScaleY * (minYValue + 600f - halfHeight))
        );

        Mouse.current.WarpCursorPosition(clampedDrag);
        return clampedDrag;
    }
}
