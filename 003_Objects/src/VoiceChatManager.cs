using System.Collections;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Photon.Pun;
using Utilities;
using GameAnalyticsSDK;

public partial class VoiceChatManager : Singleton<VoiceChatManager>
{
    private bool isInitialized = false;
    [HeaderAttribute("Voice Chat")]
    [SerializeField] private SerializableDictionary<ChatTypes.VoiceChatType, VoiceChatHandler> voiceChatHandlers = null;
    /// <summary>
    /// Used when no other chat type is chosen; it should be a key in voiceChatHandlers, or no
    /// handler can be looked up for it.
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
    /// Counted in the same units that retryTimer accumulates, so both must change together.
    /// </summary>
    private int MAX_RETRIES_TIME = 30;
    private float retryTimer = 0;
    /// <summary>
    /// None means no backend is loaded yet, and currentChatHandler is then expected to stay null.
    /// </summary>
    private ChatTypes.VoiceChatType currentChatType = ChatTypes.VoiceChatType.None;
    private VoiceChatHandler currentChatHandler = null;
    public VoiceChatHandler VoiceHandler { get { return null; } }
    public ChatTypes.VoiceChatType CurrentChatType { get { return default; } }
    private void Start()
    {

    }
    private void Update()
    {

    }
    public Task Initialize()
    {
        return null;
    }
    public Task InitializeUnityServices(ChatTypes.VoiceLoginPayload payload = null)
    {
        return null;
    }

    private IEnumerator FreezeKeys()
    {
        return null;
    }
    private void Load(ChatTypes.VoiceChatType type)
    {
    }
    private void Unload()
    {
    }
    [ObfuscationAttribute(Exclude = false)]
    [global::Beebyte.Obfuscator.ReplaceLiteralsWithName]
    public void HandleVoiceEvent(object[] args)
    {
    }
    [ObfuscationAttribute(Exclude = false)]
    [global::Beebyte.Obfuscator.ReplaceLiteralsWithName]
    public void ResendJoinChannel()
    {
    }
    public void SetRetryTimer(bool resetJoin = true)
    {
    }
    public void StartRetryTimer()
    {
    }
    public void StopRetryTimer()
    {
    }
    private void RetryTimer()
    {
    }
    /// <summary>
    /// The error flag does not change the output. Every message goes through Debug.Log with the
    /// same prefix, and nothing is logged while enableLogs is off.
    /// </summary>
    public void OnLog(string log, bool error = false)
    {
        if (this.enableLogs)
        {
            Debug.Log("[VOICE CHAT MANAGER] - " + log);
        }
    }
    public void OnLog(string log, ChatTypes.VoiceChatType type, bool error = false)
    {
    }
}
