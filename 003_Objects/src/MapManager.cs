using System;
using System.Collections;
using System.Collections.Generic;
using APIs.DragAndDrop;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.ConnectionManagers;
using CodeStage.AntiCheat.ObscuredTypes;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Handlers.LobbyHandlers;
using Handlers.SettingsHandler;
using Managers.GameManagers;
using Objects;
using Objects.Overmind;
using Objects.UI;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public abstract partial class MapManager : Singleton<MapManager>
{
	/// <summary>
	/// Reasons the lobby gives for letting a game start or not: CanStart allows it, the values up to
	/// TooManyPlayers each name one failed condition, and the capitalised ones what starts it on its own.
	/// </summary>
	public enum EStartReason
	{
		CanStart,
		NotEnoughPlayers,
		NotEnoughReadyPlayers,
		UnbalancedTeams,
		TooManyPlayers,
		CAPACITY,
		TIMER,
		COUNTDOWN,
		COUNTDOWN_AFTER_MIN,
		COUNTDOWN_FORCESTART
	}

	/// <summary>
	/// The lobby's game mode; CURRENT_MODE is the one the lobby shows.
	/// </summary>
	public enum GameMode
	{
		DEFAULT,
		TUTORIAL,
		EVENT,
		RACE,
		SCAVENGER,
		MUSEUM,
		TOWER,
		TOWERSIDE,
		MYSTERY
	}

	public static GameMode CURRENT_MODE = GameMode.DEFAULT;

	/// <summary>
	/// The level loaded with the lobby, with its start conditions.
	/// </summary>
	public static LobbyLevelData CurrentlyLoadedLevel => LobbyLevelData.Instance;

	/// <summary>
	/// Serializable so each map can list its two-floor rooms in the inspector.
	/// </summary>
	[Serializable]
	public struct TwoFloorRoom
	{
		public string groundFloorRoomName;

		public string secondFloorRoomName;
	}

	public static bool InGameScene;

	public static bool ExploreMode;

	/// <summary>
	/// Static, so the value outlives scene loads and is shared by every map.
	/// </summary>
	public static EMap CurrentMap = default(EMap);

	public static bool IsPublicGame = false;

	public static bool IsMicEnabled = false;

	public static int TutorialIndex = 0;

	/// <summary>
	/// Static fields are not serialized by Unity anyway; the attribute only states the intent.
	/// </summary>
	[NonSerialized]
	public static BanStatusResponse BannedInfo;

	/// <summary>
	/// Hashed once so animators are driven by an int id rather than by rehashing the parameter name
	/// on every call.
	/// </summary>
	protected static readonly int IsCaution = Animator.StringToHash("IsCaution");

	/// <summary>
	/// Shares the caching reason of IsCaution; the hash must match the animator parameter name
	/// exactly, or the set silently does nothing.
	/// </summary>
	protected static readonly int IsSabotaged = Animator.StringToHash("IsSabotaged");

	/// <summary>
	/// Keyed by string, so each vent needs a unique key; adding a second vent under an existing key
	/// throws.
	/// </summary>
	public readonly Dictionary<string, Handlers.GameHandlers.VentHandlers.VentHandler> ventsList = new Dictionary<string, Handlers.GameHandlers.VentHandlers.VentHandler>();

	public Dictionary<string, GlobalVolume> globalVolumeLevels = new Dictionary<string, GlobalVolume>();

	/// <summary>
	/// Maps a player key to a list of blocked player keys, separate from globallyMicBlockedPlayers,
	/// which applies to everyone.
	/// </summary>
	public Dictionary<string, List<string>> micBlockedPlayers = new Dictionary<string, List<string>>();

	public Dictionary<string, bool> killSwitches = new Dictionary<string, bool>();

	[Separator("Main Variables", true)]
	public bool initialized;

	public bool gameStarted;

	public bool hasEnvironmentKills;

	public bool hasSuffocatedShuttle = default(bool);

	public string mapTheme = "Default";

	public float timeInRoom;

	public Camera mainCamera;

	public Canvas mainCanvas;

	public CanvasGroup mainCanvasGroup;

	public Handlers.LoadingSceneHandlers.LoadingPanelHandler loadingPanel;

	public GameObject blockingPanel;

	public GameObject gamePanel;

	public GameObject blackGameObject;

	public Color tealOverride = Color.green;

	public List<Canvas> allOverlayCanvases = new List<Canvas>();

	public List<string> globallyMicBlockedPlayers = new List<string>();

	private bool isMainCanvasDisabled;

	[Separator("Authority", true)]
	public EAuthorityLevel LocalAuthorityLevel = EAuthorityLevel.NotLogged;

	public bool isCreator;

	[Separator("Achievements", true)]
	public int AchievementId;

	public int WinAchievementId;

	[Separator("Handlers needed for everymap", true)]
	public BlockImageHandler raycastBlockHandler;

	public DoorsHandler doorsHandler;

	public AnimatedEffects effects;

	public NewSettingsPanelHandler settingsPanelHandler;

	public HelpPanelHandler helpPanelHandler;

	public ChatPanelHandler chatPanelHandler;

	public MiniMapHandler miniMapHandler;

	public MaterialsHandler materialsHandler;

	[HideInInspector]
	public SpectateHandler spectateHandler;

	public RoomSoundRules[] roomSoundRulesList;

	public DeathStingerSplash deathStingerSplash;

	public MicButtonManager[] micButtons;

	[SerializeField]
	protected PlayerSpawner playerSpawner;

	public MapSoundHandler mapSoundHandler;

	[Header("Tracking system")]
	[SerializeField]
	protected GameObject miniMapTrackingDotPrefab;

	[SerializeField]
	protected Transform miniMapPanel;

	[Separator("Room Info", true)]
	public Collider2D[] roomTriggers;

	public TextMeshProUGUI roomName;

	public TextMeshProUGUI currentRoomText;

	public TextMeshProUGUI missingRoomText;

	/// <summary>
	/// "NoInfo" is the placeholder shown until real room details arrive; roomLanguage,
	/// roomRegionString, roomMap and soundRoomRef share it.
	/// </summary>
	public string roomIdString = "NoInfo";

	public string roomLanguage = "NoInfo";

	public string roomRegionString = "NoInfo";

	/// <summary>
	/// Starts at 1, counting the local player, rather than 0.
	/// </summary>
	protected int roomPlayersNumber = 1;

	public string roomMap = "NoInfo";

	public string currentRoomRef;

	public string soundRoomRef = "NoInfo";

	[Separator("Locations, Spawns, Anchors and Parents", true)]
	public Transform spawnPosition;

	/// <summary>
	/// Must match the name of a room on the map for the starting location to resolve.
	/// </summary>
	public string startingLocationName = "Hall";

	public Transform[] startGameSpawnPositions;

	public Transform[] startGameRandomSpawnPositions;

	public Transform[] LobbySpawnPoints;

	public Transform petAndFartParent;

	public Transform[] safeSpaceParents;

	public string[] outsideRooms;

	public TwoFloorRoom[] twoFloorRooms;

	public Transform lobbyParent;

	[Separator("Lobby Info", true)]
	public LobbyPanelHandler lobbyPanel;

	public Sprite lobbyFrameHostSprite;

	public Sprite lobbyFrameNonHostSprite;

	public Sprite lobbyFrameMobileSprite;

	public Sprite startGameReadyButtonFrameMobile;

	public Interactable settingsObject;

	/// <summary>
	/// Starts as an empty array rather than null, so looping over it is valid before anything is
	/// assigned.
	/// </summary>
	public Image[] newChatMessage = new Image[0];

	public SpriteRenderer newChatMessageCard;

	protected bool hideRoomCode;

	/// <summary>
	/// Holds one EStartReason value, so at most one failing reason is kept at a time.
	/// </summary>
	protected EStartReason canStartGame;

	[Separator("Map Reskin Info", true)]
	[SerializeField]
	private Transform mapAndmasksHolder;

	/// <summary>
	/// An empty string means no skin has been applied yet.
	/// </summary>
	private string currentSkin = string.Empty;

	[Separator("Inactivity Info", true)]
	[SerializeField]
	protected GameObject inactivityScreen;

	/// <summary>
	/// Starts at 900 and is set per scene in the inspector.
	/// </summary>
	[SerializeField]
	public float inactiveTimeThreshold = 900f;

	/// <summary>
	/// A separate limit from inactiveTimeThreshold, so the two can be tuned apart; both default to
	/// 900.
	/// </summary>
	[SerializeField]
	public float privateInactiveTimeThreshold = 900f;

	/// <summary>
	/// Defaults to 600, below both inactivity thresholds.
	/// </summary>
	[SerializeField]
	public float inactiveTimeThresholdBumpTime = 600f;

	protected float inactivityTimer;

	protected bool inactiveLeft;

	[Separator("Mouse Click", true)]
	public ObscuredBool mouseClicked = false;

	/// <summary>
	/// Obscured for the same reason as mouseClicked.
	/// </summary>
	private ObscuredFloat mouseClickTimer;

	[Separator("KONAMI CODE APRIL FOOL", true)]
	public bool KCodeActive = false;

	private bool EnableKCode;

	/// <summary>
	/// Recent key presses held for comparison against KCode.
	/// </summary>
	private List<KeyCode> KHistory = new List<KeyCode>();

	/// <summary>
	/// Order matters: keys are compared as a ten-key sequence (W W S S A D A D B A), so a duplicate
	/// or a reordered key changes which input matches.
	/// </summary>
	private readonly List<KeyCode> KCode = new List<KeyCode>
	{
		KeyCode.W,
		KeyCode.W,
		KeyCode.S,
		KeyCode.S,
		KeyCode.A,
		KeyCode.D,
		KeyCode.A,
		KeyCode.D,
		KeyCode.B,
		KeyCode.A
	};

	public Animator tasksAnimator;

	private TaskPanelHandler currentTaskPanel;

	private bool _isTaskPanelOpen;

	public float cameraRotatingStart;

	/// <summary>
	/// Step size for camera rotation, 0.1 per step.
	/// </summary>
	private float rotDelta = 0.1f;

	private TrackingOnMap trackingSystem;

	public TaskPanelHandler CurrentTaskPanel
	{
		get
		{
			return default(TaskPanelHandler);
		}
		set
		{
		}
	}

	public bool IsTaskPanelOpen
	{
		get
		{
			return false;
		}
		set
		{
		}
	}

	public TrackingOnMap TrackingSystem => default(TrackingOnMap);

	public void Internal_OnMapLoad()
	{
		initialized = OnMapGenericLoad();
		(this as IMap)?.OnMapLoad();
	}

	private void Internal_OnMapUnload()
	{
		OnMapGenericUnload();
		(this as IMap)?.OnMapUnload();
	}

	private void Internal_OnMapStart()
	{
		gameStarted = true;
		OnMapGenericStart();
		(this as IMap)?.OnMapStart();
	}

	private void Internal_OnMapStop()
	{
		gameStarted = false;
		ResetCanStartGame();
		OnMapGenericStop();
		(this as IMap)?.OnMapStop();
	}

	private void Internal_OnReconnectMap(ReconnectionData _data)
	{
		(this as IMap)?.OnReconnectGame(_data);
	}

	private void Internal_OnReconnectLocalPlayer(ReconnectionData _data)
	{
		(this as IMap)?.OnReconnectLocalPlayer(_data);
	}

	private void Internal_OnReconnectOtherPlayers(ReconnectionData _data)
	{
		(this as IMap)?.OnReconnectOtherPlayers(_data);
	}

	public bool IsAdminOrMod()
	{
		return false;
	}

	public virtual bool LoungeMode => false;

	protected override void Awake()
	{
	}

	protected virtual void Start()
	{
	}

	protected override void OnDestroy()
	{
	}

	protected virtual void Update()
	{
	}

	protected virtual void FixedUpdate()
	{
	}

	private void OnGUI()
	{
	}

	/// <summary>
	/// The base returns false; maps override it to report their own load result.
	/// </summary>
	protected virtual bool OnMapGenericLoad()
	{
		return false;
	}

	protected virtual void OnMapGenericUnload()
	{
	}

	public virtual void OnMapGenericStart()
	{
	}

	public virtual void OnMapGenericStop()
	{
	}

	public virtual void OnMapGenericMeetingStart()
	{
	}

	public virtual void OnMapGenericMeetingStop()
	{
	}

	/// <summary>
	/// Passed by ref so a map can replace or change the rules it is given.
	/// </summary>
	public virtual void MapSpecificRoomSoundRulesOverride(ref RoomSoundRules roomSoundRules)
	{
	}

	/// <summary>
	/// Maps that add no footstep conditions keep the null result.
	/// </summary>
	protected virtual int[] MapSpecificFootstepConditions()
	{
		return null;
	}

	public void PlayFootstep()
	{
	}

	protected IEnumerator UpdateRoomPing()
	{
		return null;
	}

	protected virtual void UpdateRoom(RoomAdvancedInfo room)
	{
	}

	public void LeaveRoom()
	{
	}

	public void CopyRoom()
	{
	}

	private void CopyRoomCode()
	{
	}

	private void CopyRoomLink()
	{
	}

	public void ToggleRoomCode()
	{
	}

	public void UpdateRoomCode()
	{
	}

	public bool IsRoomCodeHidden()
	{
		return false;
	}

	protected IEnumerator DisableLoadingScreenWithDelay()
	{
		return null;
	}

	protected IEnumerator StartGameWithDelay()
	{
		yield return new WaitForSeconds(GameManager.Instance.startGameDelay);
		GameManager.Instance.StartMatch();
	}

	/// <summary>
	/// The lobby's start (the master client, in the lobby): only while the game may start; the countdown then runs,
	/// and a second press waits for the next lobby.
	/// </summary>
	public void StartGame()
	{
		if (canStartGame != EStartReason.CanStart || !PhotonNetwork.IsMasterClient || !GameManager.Instance.IsInLobby())
			return;
		canStartGame = EStartReason.COUNTDOWN;
		StartCoroutine(StartGameWithDelay());
	}

	public void StartBGSound()
	{
	}

	public bool IsStreamerModeEnabled()
	{
		return false;
	}

	public void ResetInactivityTimer()
	{
	}

	public void OpenCustomizationPanel()
	{
	}

	public virtual void OpenTaskPanel(TaskPanelHandler _taskPanelHandler)
	{
	}

	public void CloseTaskPanel(TaskPanelHandler _taskPanelHandler)
	{
	}

	private IEnumerator ClosePanelAfterAnimation(TaskPanelHandler _taskPanelHandler)
	{
		return null;
	}

	public virtual void CloseTaskPanelInstantly(TaskPanelHandler _taskPanelHandler)
	{
	}

	public virtual void ClosePanels(bool closeAgainAfterASecond)
	{
	}

	private IEnumerator ClosePanelsCoroutine()
	{
		return null;
	}

	public bool TaskPanelInAnimation()
	{
		return false;
	}

	public virtual void UpdateChatNotification(bool status)
	{
	}

	public void OpenClientSettings()
	{
	}

	public void ShowMainCanvas()
	{
	}

	public void HideMainCanvas()
	{
	}

	private void SetMouseClicked()
	{
	}

	private IEnumerator C_OnMouseEnter()
	{
		return null;
	}

	public void OnMouseEnterStartButton()
	{
	}

	public void OnMouseExitStartButton()
	{
	}

	public void ResetCanStartGame()
	{
		canStartGame = EStartReason.CanStart;
	}

	public void ChangeMapSkin(string skinName)
	{
	}

	public bool DoesMapHaveSkins()
	{
		return false;
	}

	public PlayerSpawner GetPlayerSpawner()
	{
		return null;
	}

	public virtual ESoundSFX GetLightsOnSound()
	{
		return default(ESoundSFX);
	}

	public virtual ESoundSFX GetLightsOffSound()
	{
		return default(ESoundSFX);
	}

	public virtual ESoundSFX GetEmergencyMeetingSound()
	{
		return default(ESoundSFX);
	}

	public virtual ESoundSFX GetEmergencySoundLoop()
	{
		return default(ESoundSFX);
	}
}
