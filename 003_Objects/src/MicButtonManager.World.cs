using Managers.SettingsManagers;
using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// What the world-space mic widgets share: the push-to-talk key actions and their binding paths,
/// the icon state last shown, and the sprites and particles that show it.
/// </summary>
public partial class MicButtonManager
{
    [Header("World")]
    /// <summary>The object whose components the widget refers to (its chat UI).</summary>
    [SerializeField] protected GameObject ObjectRefProvider;
    [SerializeField] protected SpriteRenderer MicSprite;
    [SerializeField] protected SpriteRenderer DeafenSprite;
    [SerializeField] protected Sprite deafenSprite;
    [SerializeField] protected Sprite undeafenSprite;
    [SerializeField] protected ParticleSystem micParticles;
    [SerializeField] protected Color defaultMicColor = Color.white;
    [SerializeField] protected Color deafenedColor = Color.red;
    [SerializeField] protected bool showKeybind = true;
    [SerializeField] protected bool showIcon = true;

    protected InputAction deafenInputAction;
    protected InputAction muteInputAction;
    protected string deafenBinding;
    protected string muteBinding;

    /// <summary>The icons must be shown again, whatever the state.</summary>
    protected bool generalMuteBindDetected;
    protected bool muteStatusForIcon;
    protected bool deafenStatusForIcon;

    /// <summary>The announcement the widget shows, if any.</summary>
    protected string advMessageCurrent;

    protected ParticleSystem.MainModule MicParticleSystemMain;

    /// <summary>The chat UI of the referred object.</summary>
    protected ChatUiHandler ChatUiHandler => ObjectRefProvider != null ? ObjectRefProvider.GetComponent<ChatUiHandler>() : null;

    protected MicInputManager.EMicInputType CurrentInputType => MicInputManager.Instance.CachedMicInputType.Value;

    /// <summary>Forgets the key actions and the icon state shown, so all is built and shown again.</summary>
    protected void ResetMicData()
    {
        deafenInputAction?.Disable();
        muteInputAction?.Disable();
        deafenInputAction = null;
        muteInputAction = null;
        muteStatusForIcon = false;
        deafenStatusForIcon = false;
        generalMuteBindDetected = true;
        if (micParticles != null)
            MicParticleSystemMain = micParticles.main;
    }

    /// <summary>Shows the voice chat state the mic is in now.</summary>
    protected void ApplyVoiceChatLevel() =>
        UpdateInputType(MicInputManager.Instance.Muted, MicInputManager.Instance.Deafened, MicInputManager.Instance.InputType);

    protected void UpdateMicText() => micText.text = VoiceChatManager.Instance.UpcomingIsMuted ? "Unmute" : "Mute";

    /// <summary>The mic icon greys when muted; the headphone icon shows deafened in its colour.</summary>
    protected void UpdateMicIcon(bool muted, bool deafened)
    {
        muteStatusForIcon = muted;
        deafenStatusForIcon = deafened;
        if (MicSprite != null)
            MicSprite.color = muted ? Color.gray : defaultMicColor;
        if (DeafenSprite != null)
        {
            DeafenSprite.sprite = deafened ? deafenSprite : undeafenSprite;
            DeafenSprite.color = deafened ? deafenedColor : defaultMicColor;
        }
    }

    /// <summary>The mic particles take the deafened colour when deafened, and stop when muted.</summary>
    protected void UpdateMicParticleColorAndMute(bool muted, bool deafened)
    {
        if (micParticles == null)
            return;
        MicParticleSystemMain.startColor = deafened ? deafenedColor : Color.white;
        if (muted)
            micParticles.Stop();
        else
            micParticles.Play();
    }
}
