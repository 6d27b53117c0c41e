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
			return currentTaskPanel;
		}
		set
		{
			currentTaskPanel = value;
		}
	}

	public bool IsTaskPanelOpen
	{
		get
		{
			return _isTaskPanelOpen;
		}
		set
		{
			_isTaskPanelOpen = value;
		}
	}

	public TrackingOnMap TrackingSystem => trackingSystem;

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
		return LocalAuthorityLevel == EAuthorityLevel.Mod || LocalAuthorityLevel == EAuthorityLevel.Admin;
	}

	public virtual bool LoungeMode => false;

	protected override void Awake()
	{
		base.Awake();
	}

	/// <summary>The room's code shows (or is hidden), its info is kept up to date, and the inactivity timer starts.</summary>
	protected virtual void Start()
	{
		UpdateRoomCode();
		if (PhotonNetwork.InRoom)
			StartCoroutine(UpdateRoomPing());
		ResetInactivityTimer();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// A click's guard runs out half a second after it; any input resets the inactivity timer, and a player inactive
	/// past the bump time is warned, past the threshold (a public room's or a private one's) leaves the room.
	/// </summary>
	protected virtual void Update()
	{
		if (mouseClickTimer < 0.5f)
			mouseClickTimer += Time.deltaTime;
		else
			mouseClicked = false;

		if (Input.anyKey)
			ResetInactivityTimer();
		else
			inactivityTimer += Time.deltaTime;
		if (inactivityScreen != null)
			inactivityScreen.SetActive(inactivityTimer >= inactiveTimeThresholdBumpTime);
		if (!inactiveLeft && inactivityTimer >= (IsPublicGame ? inactiveTimeThreshold : privateInactiveTimeThreshold))
		{
			inactiveLeft = true;
			LeaveRoom();
		}
	}

	/// <summary>The time the player has been in the room.</summary>
	protected virtual void FixedUpdate()
	{
		timeInRoom += Time.fixedDeltaTime;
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

	/// <summary>The map goes: its open task panel closes.</summary>
	protected virtual void OnMapGenericUnload()
	{
		ClosePanels(false);
	}

	/// <summary>The game starts on the map: its background sound plays, and the inactivity timer starts again.</summary>
	public virtual void OnMapGenericStart()
	{
		StartBGSound();
		ResetInactivityTimer();
	}

	/// <summary>The game ends: the open task panel closes.</summary>
	public virtual void OnMapGenericStop()
	{
		ClosePanels(false);
	}

	/// <summary>A meeting starts: the open task panel closes.</summary>
	public virtual void OnMapGenericMeetingStart()
	{
		ClosePanels(false);
	}

	/// <summary>The meeting is over: the players sat through it, so the inactivity timer starts again.</summary>
	public virtual void OnMapGenericMeetingStop()
	{
		ResetInactivityTimer();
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

	/// <summary>A footstep of the map's sounds: the map's own conditions when it has some, else the lobby's.</summary>
	public void PlayFootstep()
	{
		if (mapSoundHandler == null)
			return;
		int[] range = MapSpecificFootstepConditions();
		if (range == null || range.Length == 0)
			range = mapSoundHandler.GetLobbyFootsteps();
		if (range != null && range.Length > 0)
			mapSoundHandler.PlayFootStep(range);
	}

	/// <summary>Every second while in the room, the room's info (its code, map, region, players) is read again and its code shown.</summary>
	protected IEnumerator UpdateRoomPing()
	{
		while (PhotonNetwork.InRoom)
		{
			Photon.Realtime.Room room = PhotonNetwork.CurrentRoom;
			roomIdString = room.Name;
			roomMap = CurrentMap.ToString();
			roomRegionString = PhotonNetwork.CloudRegion ?? roomRegionString;
			roomPlayersNumber = room.PlayerCount;
			UpdateRoomCode();
			yield return new WaitForSeconds(1f);
		}
	}

	/// <summary>The room of the map the player is in changed: its name shows (none: the player left it).</summary>
	protected virtual void UpdateRoom(RoomAdvancedInfo room)
	{
		currentRoomRef = room?.room != null ? room.room.roomEnum : null;
		soundRoomRef = currentRoomRef ?? "NoInfo";
		if (currentRoomText != null)
			currentRoomText.text = currentRoomRef ?? string.Empty;
		if (missingRoomText != null)
			missingRoomText.gameObject.SetActive(currentRoomRef == null);
	}

	/// <summary>
	/// The local player leaves the room: its player despawns, the room is left, and the first scene (the menu)
	/// loads.
	/// </summary>
	public void LeaveRoom()
	{
		PlayerController local = PlayerController.LocalPlayerController;
		if (local != null)
		{
			GameManager.Instance?.OnPlayerQuitEvent(local);
			local.Despawn();
			LocalPlayer.Instance.controller = null;
		}
		Managers.RoomManager.JustPlayed = true;
		InGameScene = false;
		if (InputManager.HasInstance)
			InputManager.I.SwitchInputMapping(InputManager.EInputMapping.Menus);
		if (PhotonNetwork.InRoom)
			PhotonNetwork.LeaveRoom();
		UnityEngine.SceneManagement.SceneManager.LoadScene(0);
	}

	/// <summary>Copies the room's code, for the player to pass on.</summary>
	public void CopyRoom()
	{
		CopyRoomCode();
	}

	private void CopyRoomCode()
	{
		roomIdString.Copy();
	}

	private void CopyRoomLink()
	{
	}

	public void ToggleRoomCode()
	{
		hideRoomCode = !hideRoomCode;
		UpdateRoomCode();
	}

	/// <summary>The room's name shows its code, or stars while the code is hidden.</summary>
	public void UpdateRoomCode()
	{
		if (roomName != null)
			roomName.text = hideRoomCode ? new string('*', roomIdString.Length) : roomIdString;
	}

	public bool IsRoomCodeHidden()
	{
		return hideRoomCode;
	}

	/// <summary>The loading screen goes a moment after the map is up.</summary>
	protected IEnumerator DisableLoadingScreenWithDelay()
	{
		yield return new WaitForSeconds(0.5f);
		if (loadingPanel != null)
			loadingPanel.ClosePanel();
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

	/// <summary>The map's background sound fades in.</summary>
	public void StartBGSound()
	{
		if (mapSoundHandler != null)
			StartCoroutine(mapSoundHandler.StartFadeInAmbient(MapSoundHandler.BACKGROUND_MUSIC_FADE_IN_DURATION, 0f));
	}

	/// <summary>Whether the room was made in streamer mode (its property).</summary>
	public bool IsStreamerModeEnabled()
	{
		return PhotonNetwork.CurrentRoom != null && PhotonNetwork.CurrentRoom.CustomProperties.TryGetValue(APIs.Photon.Constants.RoomPropertyKeys.StreamerMode, out object streamerMode) && streamerMode is true;
	}

	public void ResetInactivityTimer()
	{
		inactivityTimer = 0f;
		if (inactivityScreen != null)
			inactivityScreen.SetActive(false);
	}

	public void OpenCustomizationPanel()
	{
		GlobalPanelsHandler.Instance.CustomizationPanel.gameObject.SetActive(true);
	}

	/// <summary>
	/// Opens the task's panel (the one open before closes at once): it is the current panel, and its task is being
	/// worked on.
	/// </summary>
	public virtual void OpenTaskPanel(TaskPanelHandler _taskPanelHandler)
	{
		if (_taskPanelHandler == null)
			return;
		if (currentTaskPanel != null && currentTaskPanel != _taskPanelHandler)
			CloseTaskPanelInstantly(currentTaskPanel);
		currentTaskPanel = _taskPanelHandler;
		_isTaskPanelOpen = true;
		if (_taskPanelHandler.parentTask != null)
			_taskPanelHandler.parentTask.isInteracting = true;
		_taskPanelHandler.Open();
	}

	/// <summary>Closes the task's panel once its animation is over.</summary>
	public void CloseTaskPanel(TaskPanelHandler _taskPanelHandler)
	{
		if (_taskPanelHandler != null)
			StartCoroutine(ClosePanelAfterAnimation(_taskPanelHandler));
	}

	private IEnumerator ClosePanelAfterAnimation(TaskPanelHandler _taskPanelHandler)
	{
		yield return new WaitWhile(TaskPanelInAnimation);
		CloseTaskPanelInstantly(_taskPanelHandler);
	}

	/// <summary>Closes the task's panel now: its task is no longer worked on, and no panel is open if it was the current one.</summary>
	public virtual void CloseTaskPanelInstantly(TaskPanelHandler _taskPanelHandler)
	{
		if (_taskPanelHandler == null)
			return;
		_taskPanelHandler.Close(true);
		if (_taskPanelHandler.parentTask != null)
			_taskPanelHandler.parentTask.isInteracting = false;
		if (currentTaskPanel == _taskPanelHandler)
		{
			currentTaskPanel = null;
			_isTaskPanelOpen = false;
		}
	}

	/// <summary>Closes the open task panel; with closeAgainAfterASecond, once more a second later (a panel opened meanwhile).</summary>
	public virtual void ClosePanels(bool closeAgainAfterASecond)
	{
		if (currentTaskPanel != null)
			CloseTaskPanelInstantly(currentTaskPanel);
		if (closeAgainAfterASecond)
			StartCoroutine(ClosePanelsCoroutine());
	}

	private IEnumerator ClosePanelsCoroutine()
	{
		yield return new WaitForSeconds(1f);
		ClosePanels(false);
	}

	/// <summary>Whether the task panels' animator is still playing its state through.</summary>
	public bool TaskPanelInAnimation()
	{
		if (tasksAnimator == null || !tasksAnimator.isActiveAndEnabled)
			return false;
		AnimatorStateInfo state = tasksAnimator.GetCurrentAnimatorStateInfo(0);
		return state.length > 0f && state.normalizedTime < 1f;
	}

	/// <summary>The chat's new-message marks show while a message is unread.</summary>
	public virtual void UpdateChatNotification(bool status)
	{
		foreach (Image mark in newChatMessage)
			if (mark != null)
				mark.enabled = status;
		if (newChatMessageCard != null)
			newChatMessageCard.enabled = status;
	}

	public void OpenClientSettings()
	{
		settingsPanelHandler.OpenPanel();
	}

	public void ShowMainCanvas()
	{
		isMainCanvasDisabled = false;
		if (mainCanvasGroup != null)
		{
			mainCanvasGroup.alpha = 1f;
			mainCanvasGroup.interactable = mainCanvasGroup.blocksRaycasts = true;
		}
		else if (mainCanvas != null)
			mainCanvas.enabled = true;
	}

	public void HideMainCanvas()
	{
		isMainCanvasDisabled = true;
		if (mainCanvasGroup != null)
		{
			mainCanvasGroup.alpha = 0f;
			mainCanvasGroup.interactable = mainCanvasGroup.blocksRaycasts = false;
		}
		else if (mainCanvas != null)
			mainCanvas.enabled = false;
	}

	/// <summary>The pointer acted (a click, or its leave of the start button): for half a second (Update) it counts.</summary>
	private void SetMouseClicked()
	{
		mouseClicked = true;
		mouseClickTimer = 0f;
	}

	/// <summary>
	/// Held over the start button a moment, the lobby tells why the game may not start (or what starts it); the
	/// pointer's leave meanwhile (SetMouseClicked) drops it.
	/// </summary>
	private IEnumerator C_OnMouseEnter()
	{
		mouseClicked = false;
		yield return new WaitForSeconds(0.25f);
		if (!mouseClicked && lobbyPanel != null && canStartGame != EStartReason.CanStart)
			lobbyPanel.ShowStartConditionsUI(canStartGame);
	}

	public void OnMouseEnterStartButton()
	{
		StartCoroutine(C_OnMouseEnter());
	}

	public void OnMouseExitStartButton()
	{
		SetMouseClicked();
		if (lobbyPanel != null)
			lobbyPanel.HideStartConditionsUI();
	}

	public void ResetCanStartGame()
	{
		canStartGame = EStartReason.CanStart;
	}

	/// <summary>The map shows the skin of that name (its holder's child of the name), the others hidden.</summary>
	public void ChangeMapSkin(string skinName)
	{
		if (!DoesMapHaveSkins() || skinName == currentSkin)
			return;
		foreach (Transform skin in mapAndmasksHolder)
			skin.gameObject.SetActive(skin.name == skinName);
		currentSkin = skinName;
	}

	public bool DoesMapHaveSkins()
	{
		return mapAndmasksHolder != null && mapAndmasksHolder.childCount > 1;
	}

	public PlayerSpawner GetPlayerSpawner()
	{
		return playerSpawner;
	}

	public virtual ESoundSFX GetLightsOnSound()
	{
		return ESoundSFX.Game_Lights_Base_On;
	}

	public virtual ESoundSFX GetLightsOffSound()
	{
		return ESoundSFX.Game_Lights_Base_Off;
	}

	public virtual ESoundSFX GetEmergencyMeetingSound()
	{
		return ESoundSFX.Game_EmergencyMeeting_Base;
	}

	public virtual ESoundSFX GetEmergencySoundLoop()
	{
		return ESoundSFX.Game_EmergencyLoop_Base;
	}
}
