/*
 * A singleton that owns whichever voice chat handler is active. Start wires the mute and deafen
 * buttons to the mic input manager and the current handler, then calls Initialize, which loads
 * defaultType once. Load always unloads the previous handler first, then activates, registers and
 * mutes the new one to match. SetRetryTimer or StartRetryTimer raises retryStarted, and Update
 * then adds frame time until MAX_RETRIES_TIME seconds pass and asks the handler to reconnect.
 * Voice events reach the handler through HandleVoiceEvent.
 */
using System.Collections;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Photon.Pun;
using Utilities;
using GameAnalyticsSDK;

public partial class VoiceChatManager : Singleton<VoiceChatManager>
{
    /// <summary>
    /// Makes Initialize load only once. Later calls, including InitializeUnityServices, return
    /// without reloading.
    /// </summary>
    private bool isInitialized = false;
    [HeaderAttribute("Voice Chat")]
    [SerializeField] private SerializableDictionary<ChatTypes.VoiceChatType, VoiceChatHandler> voiceChatHandlers = null;
    /// <summary>
    /// Must have a non-null entry in voiceChatHandlers, or Load logs an error and leaves no handler
    /// active.
    /// </summary>
    [SerializeField] private ChatTypes.VoiceChatType defaultType = ChatTypes.VoiceChatType.PhotonVoice;
    [HeaderAttribute("Debugs")]
    [SerializeField] private bool enableLogs = true;
    [SerializeField] private bool enableDebug = false;
    [SerializeField] private GameObject debugContainer = null;
    private bool enableDebugContainer = false;
    private bool pauseDebugShortcut = false;
    [HeaderAttribute("Channels")]
    public bool joiningChannels = false;
    public bool joiningChannelInProgress = false;
    public bool leavingAllChannelsInProgress = false;
    public bool joinedChannel = false;
    [HeaderAttribute("Retry")]
    public bool retryStarted = false;
    private const bool USE_SERVER_TOKEN_PROVIDER = true;
    /// <summary>
    /// Seconds, compared with retryTimer, which sums Time.deltaTime. At 60 fps that is about 1800
    /// frames before a reconnect.
    /// </summary>
    private int MAX_RETRIES_TIME = 30;
    private float retryTimer = 0;
    /// <summary>
    /// Stays None while no handler is loaded, and Unload puts it back to None.
    /// </summary>
    private ChatTypes.VoiceChatType currentChatType = ChatTypes.VoiceChatType.None;
    private VoiceChatHandler currentChatHandler = null;
    public VoiceChatHandler VoiceHandler { get { return currentChatHandler; } }
    public ChatTypes.VoiceChatType CurrentChatType { get { return currentChatType; } }
    private void Start()
    {
        // The applied mute and deafen reach the mic's state (the widgets') and the voice handler.
        CachedMuteButton.AddDebugListener(muted =>
        {
            if (global::Managers.SettingsManagers.MicInputManager.Instance != null)
                global::Managers.SettingsManagers.MicInputManager.Instance.Muted = muted;
            // The null check is needed because Load may have found no handler.
            currentChatHandler?.MuteLocalMic(muted);
            OnLog(muted ? "The mic is muted" : "The mic is open");
        });
        CachedDeafenButton.AddDebugListener(deafened =>
        {
            if (global::Managers.SettingsManagers.MicInputManager.Instance != null)
                global::Managers.SettingsManagers.MicInputManager.Instance.Deafened = deafened;
            currentChatHandler?.MuteAllRemotePlayers(deafened);
        });
        Initialize();
    }
    private void Update()
    {
        if (retryStarted)
            RetryTimer();
    }
    public Task Initialize()
    {
        if (!isInitialized)
        {
            Load(defaultType);
            // Set even when Load failed, so a missing handler is not looked up again.
            isInitialized = true;
        }
        return Task.CompletedTask;
    }
    public Task InitializeUnityServices(ChatTypes.VoiceLoginPayload payload = null)
    {
        // The payload is ignored; this only runs the same once-only initialization.
        return Initialize();
    }

    private IEnumerator FreezeKeys()
    {
        pauseDebugShortcut = true;
        // WaitForSeconds uses scaled time, and this only takes effect when run as a coroutine.
        yield return new WaitForSeconds(0.5f);
        pauseDebugShortcut = false;
    }
    private void Load(ChatTypes.VoiceChatType type)
    {
        // Runs before the lookup, so after a failed lookup the old handler is gone and
        // currentChatHandler is null.
        Unload();
        if (voiceChatHandlers == null || !voiceChatHandlers.TryGetValue(type, out VoiceChatHandler handler) || handler == null)
        {
            OnLog("No voice chat handler for " + type, true);
            return;
        }
        currentChatType = type;
        currentChatHandler = handler;
        handler.gameObject.SetActive(true);
        global::Handlers.GameHandlers.GameHandler.RegisterService<VoiceChatHandler>(handler);
        // Brings the new handler's local mic in line with IsMuted at once, instead of keeping its
        // own earlier state.
        handler.MuteLocalMic(IsMuted);
        // The coloured mic buttons show the loaded voice and take their presses.
        MicButtonManager.AllInitialize();
        OnLog("Loaded", type);
    }
    private void Unload()
    {
        if (currentChatHandler == null)
            return;
        // The leave is not awaited, so the handler object is deactivated straight after starting
        // it.
        currentChatHandler.LeaveAllChannels_FireAndForget(VoiceChatHandler.LeaveReason.None);
        currentChatHandler.gameObject.SetActive(false);
        currentChatHandler = null;
        currentChatType = ChatTypes.VoiceChatType.None;
    }
    [ObfuscationAttribute(Exclude = false)]
    [global::Beebyte.Obfuscator.ReplaceLiteralsWithName]
    public void HandleVoiceEvent(object[] args)
    {
        // With no handler loaded, the event is dropped without a message.
        currentChatHandler?.HandleEvent(args);
    }
    [ObfuscationAttribute(Exclude = false)]
    [global::Beebyte.Obfuscator.ReplaceLiteralsWithName]
    public void ResendJoinChannel()
    {
        HandleVoiceEvent(new object[] { ChatTypes.VoiceEventType.RESEND_JOIN_CHANNEL });
    }
    public void SetRetryTimer(bool resetJoin = true)
    {
        if (resetJoin)
        {
            // Clearing joinedChannel here keeps RetryTimer from stopping on its first frame
            // because of a stale join.
            joinedChannel = false;
            joiningChannels = false;
            joiningChannelInProgress = false;
        }
        StartRetryTimer();
    }
    public void StartRetryTimer()
    {
        // Each start begins the full wait again from zero.
        retryTimer = 0;
        retryStarted = true;
    }
    public void StopRetryTimer()
    {
        retryTimer = 0;
        retryStarted = false;
    }
    private void RetryTimer()
    {
        // Joined meanwhile: nothing to retry.
        if (joinedChannel)
        {
            StopRetryTimer();
            return;
        }
        // Scaled time: with Time.timeScale at 0, the timer never reaches the limit.
        retryTimer += Time.deltaTime;
        // Example: 29.98 s keeps waiting, while 30.01 s goes on to reconnect.
        if (retryTimer < MAX_RETRIES_TIME)
            return;
        OnLog("Retrying the voice connection", true);
        // Retrying happens once per start. Another attempt needs SetRetryTimer or StartRetryTimer
        // again.
        StopRetryTimer();
        currentChatHandler?.ReconnectVoice();
    }
    public void OnLog(string log, bool error = false)
    {
        // Nothing is printed unless enableLogs is set, and every message goes through Debug.Log
        // with a fixed prefix.
        if (this.enableLogs)
        {
            Debug.Log("[VOICE CHAT MANAGER] - " + log);
        }
    }
    public void OnLog(string log, ChatTypes.VoiceChatType type, bool error = false)
    {
        // OnLog("Loaded", PhotonVoice) prints "[VOICE CHAT MANAGER] - [PhotonVoice] Loaded".
        OnLog("[" + type + "] " + log, error);
    }
}
