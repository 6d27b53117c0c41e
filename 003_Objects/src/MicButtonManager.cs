/*
 * Keeps the mic and deafen button widgets in step with the mute, deafen and push-to-talk state
 * that Update reads every frame from MicInputManager and GameManager. Update takes one of two
 * paths. The first is a fixed meeting layout. The second applies lobby-based visibility rules,
 * resyncs through Initialize, and then picks icons and colors, where deafened wins over muted and
 * muted wins over the normal connected view. Outside code can push keybind or input-type changes
 * to every registered button through the static All methods.
 */
using Managers.GameManagers;
using System.Collections.Generic;
using Managers.SettingsManagers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.DualShock;
using UnityEngine.UI;
using UnityEngine.Serialization;

public partial class MicButtonManager : MonoBehaviour
{
    /// <summary>
    /// Holds the instances whose isColored flag was set when Awake ran; OnDestroy removes them
    /// under the same flag, so that flag must not change while the object lives.
    /// </summary>
    public static List<MicButtonManager> micButtons = new List<MicButtonManager>();
    public bool isColored;
    public bool isProximity;
    /// <summary>
    /// Once true, Update takes the meeting branch every frame and skips the lobby and mute logic;
    /// in this class only the lobby switch assigns it, and only to true.
    /// </summary>
    public bool isMeeting;
    [SerializeField] protected GameObject deafenedObject;
    [SerializeField] private EventTrigger micTrigger;
    [SerializeField] private EventTrigger deafenTrigger;
    [SerializeField] protected GameObject micKeybindObject;
    [SerializeField] protected GameObject headphoneKeybindObject;
    [SerializeField] protected TextMeshProUGUI micText;
    [SerializeField] private TextMeshProUGUI deafenText;
    [SerializeField] private Image micImage;
    [SerializeField] private Image headphoneImage;
    [SerializeField] protected GameObject warningObj;
    private Image warningImage;
    [SerializeField] protected GameObject reconnectingObject;
    [SerializeField] protected GameObject tryReconnectIcon;
    [SerializeField] protected GameObject mutedImage;
    [SerializeField] protected GameObject deafenedImage;
    [SerializeField] private ControllerBindShower controllerBindUIMute;
    [SerializeField] private ControllerBindShower controllerBindUIDeafen;
    private Image pttFillImage;
    protected MicInputManager.EMicInputType micInputType;
    /// <summary>
    /// The last mute state applied by UpdateInputType; a call that computes the same value changes
    /// nothing.
    /// </summary>
    protected bool isMuted;
    private Color micActiveColor;

    private void OnDestroy()
    {
        if (isColored)
        {
            micButtons.Remove(this);
        }
    }

    public virtual void StartTracking()
    {
        micTrigger.enabled = true;
        deafenTrigger.enabled = true;
        SetMicImageColor(true);
    }

    protected virtual void Initialize()
    {
        // Returns early when the cached input type and mute state match MicInputManager and the
        // deafened and reconnecting objects already show the manager's values; otherwise refreshes
        // keybind prompts, then mute visuals, then the reconnecting object.
        if (micInputType == MicInputManager.Instance.InputType &&
            isMuted == MicInputManager.Instance.Muted &&
            deafenedObject.activeInHierarchy == MicInputManager.Instance.Deafened &&
            reconnectingObject.activeInHierarchy == GameManager.Instance.Reconnecting &&
            isMuted == MicInputManager.Instance.Muted) return;

        ChangeKeybinds(MicInputManager.Instance.InputType);
        UpdateInputType(MicInputManager.Instance.Muted, MicInputManager.Instance.Deafened,
            MicInputManager.Instance.InputType);
        reconnectingObject.SetActive(GameManager.Instance.Reconnecting);
    }

    /// <summary>
    /// Reaches registered (isColored) buttons only; non-colored buttons resync through Initialize
    /// in their own Update.
    /// </summary>
    public static void AllInitialize()
    {
        foreach (var button in micButtons)
        {
            button.Initialize();
        }
    }

    protected virtual void ChangeKeybinds(MicInputManager.EMicInputType inputType)
    {
        controllerBindUIMute.inputType = inputType;
        controllerBindUIDeafen.inputType = inputType;
    }

    private void Awake()
    {
        micText.text = "Mute";
        deafenText.text = "Deafen";
        warningImage = warningObj.GetComponent<Image>();
        // Takes the fill image from the mic trigger's first child, so that child must exist and
        // carry an Image.
        pttFillImage = micTrigger.transform.GetChild(0).GetComponent<Image>();
        if (isColored) micButtons.Add(this);
    }

    private void Update()
    {
        if (isMeeting)
        {
            bool headphoneImageActive = false;

            // Because && binds tighter than ||, the headphone icons show when deafened, or when
            // GetInputType reports push-to-talk with its out override flag true.
            if (MicInputManager.Instance.Deafened ||
                MicInputManager.Instance.GetInputType(out bool overridePtt) == MicInputManager.EMicInputType.PushToTalk && overridePtt)
            {
                headphoneImageActive = true;
            }

            pttFillImage.fillAmount = 0;
            reconnectingObject.SetActive(false);
            tryReconnectIcon.SetActive(true);
            mutedImage.SetActive(false);
            deafenedObject.SetActive(headphoneImageActive);
            deafenedImage.SetActive(headphoneImageActive);
            warningObj.SetActive(GameManager.InMission ? false : GameManager.ConnectionProblem);

            return;
        }

        if (isColored)
        {
            // Proximity only counts while LobbyRoomList.FriendActive; otherwise it falls to
            // default along with every type but None and Private, which turns on meeting mode,
            // while None and Private leave both flags unchanged.
            switch (SteamLobby.CurrentLobbyType)
            {
                case SteamLobby.LobbyType.Proximity when LobbyRoomList.FriendActive:
                    isProximity = true;
                    break;
                case SteamLobby.LobbyType.None:
                    break;
                default:
                    isProximity = false;
                    isMeeting = true;
                    break;
                case SteamLobby.LobbyType.Private:
                    break;
            }
        }
        else
        {
            // Non-colored buttons hide both triggers in proximity and return before any state
            // sync; in a mission they are hidden but still synced.
            if (isProximity)
            {
                micTrigger.gameObject.SetActive(false);
                deafenTrigger.gameObject.SetActive(false);
                return;
            }

            if (GameManager.InMission)
            {
                micTrigger.gameObject.SetActive(false);
                deafenTrigger.gameObject.SetActive(false);
            }
            else
            {
                micTrigger.gameObject.SetActive(true);
                deafenTrigger.gameObject.SetActive(true);
            }
        }

        Initialize();

        deafenedObject.SetActive(MicInputManager.Instance.Deafened);
        deafenedImage.SetActive(MicInputManager.Instance.Deafened);
        SetMicImageDefaultColor();

        bool muted = MicInputManager.Instance.Muted;
        bool deafened = MicInputManager.Instance.Deafened;
        bool usingPtt = false;

        // With push-to-talk, muted follows whether the talk key is up rather than the manager's
        // Muted flag, and usingPtt also selects the full fill bar and glyph refresh below.
        if (MicInputManager.Instance.InputType == MicInputManager.EMicInputType.PushToTalk)
        {
            usingPtt = true;
            muted = !GameManager.Instance.TalkingPtt;
        }

        if (deafened)
        {
            deafenedObject.SetActive(true);
            mutedImage.SetActive(true);
            deafenedImage.SetActive(true);
            warningObj.SetActive(false);
            reconnectingObject.SetActive(false);
        }
        else if (!deafened
                 && muted
                 && (usingPtt || usingPtt == MicInputManager.Instance.UnmuteOverridePtt))
        {
            deafenedObject.SetActive(false);
            mutedImage.SetActive(true);
            deafenedImage.SetActive(false);
            warningObj.SetActive(false);
            reconnectingObject.SetActive(false);
        }
        else
        {
            // In the normal view, reconnecting shows only on colored buttons, the warning is
            // hidden during missions, and the warning is tinted white for colored buttons with a
            // connection problem and red otherwise.
            deafenedObject.SetActive(false);
            reconnectingObject.SetActive(isColored && GameManager.Instance.Reconnecting);
            warningObj.SetActive(GameManager.InMission ? false : GameManager.ConnectionProblem);
            warningImage.color = GameManager.ConnectionProblem && isColored ? Color.white : Color.red;
            mutedImage.SetActive(false);
            deafenedImage.SetActive(false);
        }

        micImage.color = muted ? Color.white : micActiveColor;
        headphoneImage.color = deafened ? Color.white : micActiveColor;
        pttFillImage.color = micActiveColor;

        float pttFillAmount = 0;

        if (usingPtt)
        {
            pttFillAmount = 1;
            UpdateKeybindGlyphs();
        }
        else
        {
            // Without push-to-talk the bar shows the reactivation timer as a fraction; e.g. a
            // timer of 1.5 against a reactivation time of 3 fills half the bar.
            pttFillAmount = GameManager.Instance.VoiceReactivationTimer / PhotonManager.Instance.voiceReactivationTimeByPtt;
        }

        if (pttFillImage.fillAmount != pttFillAmount)
            pttFillImage.fillAmount = pttFillAmount;
    }

    public static void AllChangeKeybinds(MicInputManager.EMicInputType inputType)
    {
        foreach (var button in micButtons)
        {
            button.ChangeKeybinds(inputType);
        }
    }

    protected virtual void UpdateInputType(bool muted, bool deafened,
        MicInputManager.EMicInputType inputType)
    {
        bool pttKeyDown = GameManager.Instance.TalkingPtt;

        // A released talk key counts as muted, and in a proximity lobby deafened forces muted too;
        // e.g. voice activation, unmuted but deafened in proximity, yields muted.
        if (inputType == MicInputManager.EMicInputType.PushToTalk && !pttKeyDown)
            muted = true;

        switch (SteamLobby.CurrentLobbyType)
        {
            case SteamLobby.LobbyType.None:
                break;
            case SteamLobby.LobbyType.Proximity:
                if (!muted && deafened)
                    muted = true;
                break;
        }

        // Only a change of mute state does work, and only the switch to unmuted touches visuals;
        // reconnecting can be turned on here but not off.
        if (muted == isMuted) return;
        isMuted = muted;

        if (!isMuted)
        {
            if (isColored && GameManager.Instance.Reconnecting) reconnectingObject.SetActive(true);
            warningObj.SetActive(isColored && GameManager.ConnectionProblem);
            warningImage.color = GameManager.ConnectionProblem && isColored ? Color.white : Color.red;
            micImage.color = isColored ? Color.white : micActiveColor;
        }
    }

    public static void AllUpdateInputType(bool muted, bool deafened, MicInputManager.EMicInputType inputType)
    {
        foreach (var button in micButtons)
        {
            button.UpdateInputType(muted, deafened, inputType);
        }
    }

    private void SetMicImageColor(bool connected)
    {
        if (connected)
        {
            micImage.color = micActiveColor;
            headphoneImage.color = micActiveColor;
            pttFillImage.color = micActiveColor;
        }
        else
        {
            micImage.color = ColorPaletteManager.instance.GetWhiteColor();
            headphoneImage.color = ColorPaletteManager.instance.GetWhiteColor();
            pttFillImage.color = ColorPaletteManager.instance.GetWhiteColor();
        }
    }

    private void SetMicImageDefaultColor()
    {
        if (MicInputManager.Instance.Muted && !MicInputManager._camouflageMuteForSpectator)
        {
            micImage.color = ColorPaletteManager.instance.GetWhiteColor();
        }
    }

    protected void UpdateKeybindGlyphs()
    {
        // Starts with the keyboard Q glyph; the controller lookup below replaces it only when a
        // gamepad is current.
        ControlGlyph blind = GlyphManager.Instance.GetGlyphByKeyboardInput(Key.Q);


        // && binds tighter than ||, so result is true when a current gamepad yields a PlayStation
        // A glyph, or when the first listed gamepad is a DualShock even if no lookup ran.
        bool result = UnityEngine.InputSystem.Gamepad.current is not null &&
                      GlyphManager.Instance.TryGetGlyphByControllerInput(GlyphManager.ButtonCode.A, out blind,
                          GamePadController.GamePadType.PlayStation) || GlyphManager._gamepadList[0] is DualShockGamepad;

        // While the talk key is held the prompt is hidden; otherwise it is hidden only when the
        // controller glyph is the PlayStation 4 A entry.
        if (GameManager.Instance.TalkingPtt)
        {
            micKeybindObject.SetActive(false);
            return;
        }

        if (!result)
        {
            micKeybindObject.SetActive(true);
            return;
        }

        if (blind is GlyphPropertyBase)
        {
            if ((blind as GlyphPropertyBase).name != "Playstation 4 - A")
            {
                micKeybindObject.SetActive(true);
            }
            else
            {
                micKeybindObject.SetActive(false);
            }
        }
        else
        {
            micKeybindObject.SetActive(true);
        }
    }

    public void MicButtonPointerDown()
    {
        controllerBindUIMute.Show();
    }

    public void MicButtonPointerUp()
    {
        controllerBindUIMute.Hide();
    }

    public void DeafenPointerDown()
    {
        controllerBindUIDeafen.Show();
    }
}
