/*
 * Drives world-space mute and deafen controls for voice chat on top of MicButtonManager.
 * StartTracking hooks chat connection changes and mic input-type changes, and Initialize wires the
 * two sprite buttons to VoiceChatManager's upcoming mute and deafen flags. In push-to-talk mode
 * only, Update turns the bound keys into those flags and refreshes the icons when the real state
 * changes. UpdateKeybindGlyphs reads the current Deafen and Mute bindings into path strings, which
 * Update turns into InputActions. UpdateInputType and SetMicImageColor color the text and
 * particles by connection and mute state.
 */
using Managers;
using Managers.SettingsManagers;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utilities;
using Common.Analytics;

public class WorldMicButtonManager : MicButtonManager
{
    [SerializeField] private SpriteButton micButtonWorld;
    [SerializeField] private SpriteButton deafenButtonWorld;

    [SerializeField] private TextMeshPro micTextWorld;
    [SerializeField] private TextMeshPro deafenTextWorld;

    [SerializeField] private SpriteRenderer micSprite;
    [SerializeField] private SpriteRenderer headphoneSprite;

    [SerializeField] private WorldControllerBindShower worldControllerBindUIMute;
    [SerializeField] private WorldControllerBindShower worldControllerBindUIDeafen;

    public override void StartTracking()
    {
        // Mic data is reset before the null check, so it is cleared even when tracking cannot
        // start.
        ResetMicData();
        if (ObjectRefProvider == null || ChatUiHandler == null)
            return;

        advMessageCurrent = null;
        // The bound handler resets the mic data and reapplies the voice chat level whenever the
        // connected status changes.
        ChatUiHandler.OnConnectedStatusChanged += EventBindings.Bind
        (
            _event => _event.ChangedObservers.Value, 
            (ChatConnectedEvent __event) =>
            {
                ResetMicData();
                ApplyVoiceChatLevel();
            }
        );
        // Input-type changes go to ChangeKeybinds, which rebuilds the binding glyphs and paths.
        MicInputManager.Instance.CachedMicInputType.AddDebugListener(ChangeKeybinds);
        base.StartTracking();
    }

    protected override void Initialize() 
    {
        micButtonWorld.onPress.AddListener ( () =>
        {
            if (!VoiceChatManager.Instance.IsMuted)
            {
                // Muting stores flag 1 and unmuting stores 0 in PlayerPrefs. Unmuting also clears
                // any pending deafen, so unmuting while deafened leaves both flags off.
                VoiceChatManager.Instance.UpcomingIsMuted = true;
                PlayerPrefs.SetInt(DataTrackingConstants.CACHED_VOICECHAT_NICHEFLAGS, 1);
            }
            else
            {
                VoiceChatManager.Instance.UpcomingIsMuted = false;
                VoiceChatManager.Instance.UpcomingIsDeafen = false;
                PlayerPrefs.SetInt(DataTrackingConstants.CACHED_VOICECHAT_NICHEFLAGS, 0);
            }

            UpdateMicText();
        });

        deafenButtonWorld.onPress.AddListener(() =>
        {
            //Lower priority than mute, so hide mute image if we shouldn't be muted
            VoiceChatManager.Instance.UpcomingIsMuted = !VoiceChatManager.Instance.IsDeafen;
            VoiceChatManager.Instance.UpcomingIsDeafen = !VoiceChatManager.Instance.IsDeafen;

            // Both flags take the opposite of the current deafen state: entering deafen also
            // mutes, leaving it also unmutes, and PlayerPrefs records 2 or 0 to match.
            if (VoiceChatManager.Instance.UpcomingIsMuted)
            {
                PlayerPrefs.SetInt(DataTrackingConstants.CACHED_VOICECHAT_NICHEFLAGS, 2);
            }
            else
            {
                PlayerPrefs.SetInt(DataTrackingConstants.CACHED_VOICECHAT_NICHEFLAGS, 0);
            }
        });

        // A change to either cached value redraws the icon, pairing the new value with the other
        // flag's current state.
        VoiceChatManager.Instance.CachedMuteButton.AddDebugListener(bValue => UpdateMicIcon(bValue, VoiceChatManager.Instance.IsDeafen));
        VoiceChatManager.Instance.CachedDeafenButton.AddDebugListener(bValue => UpdateMicIcon(VoiceChatManager.Instance.IsMuted, bValue));
    }

    protected override void ChangeKeybinds(MicInputManager.EMicInputType inputType)
    {
        UpdateKeybindGlyphs();
    }

    private void Update()
    {
        if(!gameObject.activeSelf) return;

        if(CurrentInputType == MicInputManager.EMicInputType.PushToTalk)
        {
            // Actions are built lazily from the cached binding paths, and only once while they
            // stay non-null.
            if ( deafenInputAction == null && !string.IsNullOrEmpty( deafenBinding ) )
            {
                deafenInputAction = new InputAction( "DeafenBinding", InputActionType.Button, deafenBinding );
                deafenInputAction.Enable();
            }

            if ( muteInputAction == null && !string.IsNullOrEmpty( muteBinding ) )
            {
                muteInputAction = new InputAction( "MuteBinding", InputActionType.Button, muteBinding );
                muteInputAction.Enable();
            }

            // While not deafened, the deafen binding works as push-to-talk: pressing it unmutes
            // unless the server blocks voice, and releasing it mutes again.
            if (!VoiceChatManager.Instance.IsDeafen && deafenInputAction != null) 
            {
                if (MicInputManager.Instance.CachedMicInputType.Value == MicInputManager.EMicInputType.PushToTalk &&
                    deafenInputAction.WasPressedThisFrame() &&
                    VoiceChatManager.Instance.UpcomingIsBlockedByServer == false) {
                    VoiceChatManager.Instance.UpcomingIsMuted = false;
                    VoiceChatManager.Instance.UpcomingIsDeafen = false;
                }
                else if (MicInputManager.Instance.CachedMicInputType.Value == MicInputManager.EMicInputType.PushToTalk && 
                         deafenInputAction.WasReleasedThisFrame())
                {
                    VoiceChatManager.Instance.UpcomingIsMuted = true;
                    VoiceChatManager.Instance.UpcomingIsDeafen = false;
                }
            }

            // The mute binding only mutes, and only from the fully unmuted, undeafened state; it
            // writes flag 1 just as the mute button does.
            if (!VoiceChatManager.Instance.IsDeafen && !VoiceChatManager.Instance.IsMuted && muteInputAction != null)
            {
                if (MicInputManager.Instance.CachedMicInputType.Value == MicInputManager.EMicInputType.PushToTalk &&
                    muteInputAction.WasPressedThisFrame())
                {
                    VoiceChatManager.Instance.UpcomingIsMuted = true;
                    VoiceChatManager.Instance.UpcomingIsDeafen = false;
                    PlayerPrefs.SetInt(DataTrackingConstants.CACHED_VOICECHAT_NICHEFLAGS, 1);
                }
            }

            bool updateWorldIcons;
            // Only one trigger is handled per frame, in this order. If mute and deafen both change
            // at once, the deafen status catches up on the next frame, which redraws again.
            if (generalMuteBindDetected)
            {
                updateWorldIcons = true;

                generalMuteBindDetected = false;
            }
            else if (muteStatusForIcon != VoiceChatManager.Instance.IsMuted)
            {
                updateWorldIcons = true;

                muteStatusForIcon = VoiceChatManager.Instance.IsMuted;
            }
            else if (deafenStatusForIcon != VoiceChatManager.Instance.IsDeafen)
            {
                updateWorldIcons = true;

                deafenStatusForIcon = VoiceChatManager.Instance.IsDeafen;
            }
            else
            {
                updateWorldIcons = false;
            }

            if (updateWorldIcons)
            {
                UpdateMicIcon(VoiceChatManager.Instance.IsMuted, VoiceChatManager.Instance.IsDeafen);
            }
        }
    }

    protected override void UpdateInputType(bool muted, bool deafened, MicInputManager.EMicInputType inputType)
    {
        // Without the chat handlers, only the icon is drawn.
        if (ObjectRefProvider == null || ChatUiHandler == null) {
            UpdateMicIcon(muted, deafened);
            return;
        }

        if (deafenSprite == null) return;

        // While the voice client is connected and not muted, deafened gives deafenedColor, and
        // otherwise white particles with the default text color. While muted, it is always white
        // particles with the default text color.
        if (PhotonManager.Instance != null && PhotonManager.Instance.VoiceClientConnectionState == Photon.Realtime.ConnectionState.Connected)
        {
            if (!VoiceChatManager.Instance.IsMuted)
            {
                if (deafened)
                {
                    MicParticleSystemMain.startColor = deafenedColor;
                    micTextWorld.color = deafenedColor;
                }
                else
                {
                    MicParticleSystemMain.startColor = Color.white;
                    micTextWorld.color = defaultMicColor;
                }
            }
            else
            {
                MicParticleSystemMain.startColor = Color.white;

                micTextWorld.color = defaultMicColor;
            }

            UpdateMicIcon(muted, deafened);
        }
        else
        {
            // Disconnected: the base method is called with true and false, then the texts show -XX
            // in grey.
            UpdateMicParticleColorAndMute(true, false);
            SetMicImageColor(false);
        }
    }

    private void SetMicImageColor(bool connected)
    {
        // The disconnected branch replaces both texts with -XX in grey. The connected branch only
        // restores colors and leaves the text as it was.
        if (connected == false)
        {
            if (micText != null)
            {
                micText.text = "-XX";
                micText.color = Color.gray;
            }

            if(micTextWorld != null)
            {
                micTextWorld.text = "-XX";
                micTextWorld.color = Color.gray;
            }

            SetMicImageDefaultColor();
        }
        else
        {
            if (micText != null)
            {
                micText.color = defaultMicColor;
            }

            if(micTextWorld != null)
            {
                micTextWorld.color = defaultMicColor;
            }

            MicSprite.color = defaultMicColor;
        }
    }

    private void SetMicImageDefaultColor()
    {
        MicSprite.color = defaultMicColor;
        DeafenSprite.color = defaultMicColor;
    }

    protected void UpdateKeybindGlyphs()
    {
        // The paths are cleared first, so voice-activity mode, or an action without controls,
        // leaves them empty and Update builds no new action from them.
        deafenBinding = string.Empty;
        muteBinding = string.Empty;

        if (MicInputManager.Instance.CachedMicInputType == null || 
            MicInputManager.Instance.CachedMicInputType.Value == MicInputManager.EMicInputType.VoiceActivity)
        {
            worldControllerBindUIDeafen.gameObject.SetActive(false);
            worldControllerBindUIMute.gameObject.SetActive(false);
        }
        else
        {
            worldControllerBindUIDeafen.gameObject.SetActive(true);
            worldControllerBindUIMute.gameObject.SetActive(true);

            var deafenAction = InputSystem.actions.FindAction("Deafen");
            worldControllerBindUIDeafen.SetBindingDirectToDevice(deafenAction, showKeybind, showIcon);
            if (deafenAction != null && deafenAction.controls.Count > 0)
            {
                // This uses the binding behind the first resolved control, so it needs the action
                // to have at least one.
                var bindingIndex = deafenAction.GetBindingIndexForControl(deafenAction.controls[0]);
                var deafenActionBinding = deafenAction.bindings[bindingIndex];
                
                // A composite binding's path lives in its parts, so the next entry, its first
                // part, is used: with the composite at index 3, the path comes from index 4.
                if (deafenActionBinding.isComposite)
                {
                    var firstComposite = deafenAction.bindings[bindingIndex + 1];
                    if (firstComposite.isPartOfComposite)
                        deafenBinding = firstComposite.effectivePath;
                }
                else
                {
                    deafenBinding = deafenActionBinding.effectivePath;
                }
            }

            var muteAction = InputSystem.actions.FindAction("Mute");
            worldControllerBindUIMute.SetBindingDirectToDevice(muteAction, showKeybind, showIcon);
            // Same extraction as for Deafen, filling muteBinding instead.
            if (muteAction != null && muteAction.controls.Count > 0)
            {
                var bindingIndex = muteAction.GetBindingIndexForControl(muteAction.controls[0]);
                var muteActionBinding = muteAction.bindings[bindingIndex];

                if (muteActionBinding.isComposite)
                {
                    var firstComposite = muteAction.bindings[bindingIndex + 1];
                    if (firstComposite.isPartOfComposite)
                        muteBinding = firstComposite.effectivePath;
                }
                else
                {
                    muteBinding = muteActionBinding.effectivePath;
                }
            }
        }
    }
}
