/*
 * Acts as the hub of a running match. Other code calls its public ...Event methods, and each
 * raises the matching C# event; some also pass the news on to the map, the role classes, the
 * meeting manager or the global event managers. Unity's Update, FixedUpdate and LateUpdate
 * messages are relayed as per-frame events in the same way. It also holds the match's shared
 * state: the GameState set by Initialize and StartGame, the dead bodies with their cached
 * colliders, the confirmed roles, and the score and tokens stored for the session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Managers;
using Assets.Scripts.Managers.ConnectionManagers;
using Assets.Scripts.Objects;
using APIs.DragAndDrop;
using ExitGames.Client.Photon;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Newtonsoft.Json;
using Objects;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Managers.GameManagers
{
	public partial class GameManager : MonoBehaviour
	{
		/// <summary>
		/// The game manager of the running game, set when it wakes.
		/// </summary>
		public static GameManager instance;

		/// <summary>
		/// Reads the static field, which stays null until some GameManager's Awake has run.
		/// </summary>
		public static GameManager Instance => instance;

		/// <summary>
		/// Each Awake overwrites the field, so static callers reach whichever GameManager woke
		/// last.
		/// </summary>
		private void Awake() => instance = this;

		public GameManager.GameState gameState;

		public GameStartData gameStartData;

		/// <summary>
		/// Serialized so the body list shows in the Unity inspector; Initialize replaces it with a
		/// new list at each load.
		/// </summary>
		[SerializeField]
		private List<GameManager.Body> deadBodies;

		/// <summary>
		/// Initialize takes this snapshot of the room's player count; later joins or leaves don't
		/// change it.
		/// </summary>
		public int playerCountAtInitialization;

		public int baseGameScore;

		public int scoreForWinning;

		public float pointsPerMinuteOfGamePlay;

		private ScorePackage scorePackage;

		private Dictionary<string, int> tokensEarned;

		public bool shortGame;

		/// <summary>Whether the match is the tutorial, as the game logic holds it.</summary>
		public bool isInTutorial => GameLogicManager.Instance != null && GameLogicManager.Instance.InTutorial;

		private float confirmedRolesDelay;

		private bool isPickingRoles;

		public bool rolesAreConfirmed;

		public List<string> confirmedRolesPlayers;

		public bool hasMimic;

		public event GameManager.OnDeath OnBeforePlayerDeath;

		public event GameManager.OnDeath OnPlayerDeath;

		public event GameManager.OnPlayerActionOnOtherPlayer OnPlayerEaten;

		public event Action<PlayableEntity> OnPlayerJoin;

		public event Action<PlayableEntity> OnPlayerQuit;

		public event GameManager.OnRespawn OnPlayerRespawn;

		public event GameManager.OnChangedRoom OnPlayerChangedRoom;

		public event GameManager.OnPlayerRelease OnPlayerPelicanRelease;

		public event GameManager.OnVote OnPlayerVote;

		/// <summary>
		/// Reaches only this instance's subscribers, unlike OnPlayerDeathEvent, which also informs
		/// the map and the static death events.
		/// </summary>
		public void OnBeforePlayerDeathEvent(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			OnBeforePlayerDeath?.Invoke(_isKillerKnown, _killer, _killed);
		}

		public void OnPlayerDeathEvent(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			// Listeners are told in a fixed order: this instance's subscribers, then the map for
			// special deaths, then PlayableEntity's and ClassicRole's static death events.
			OnPlayerDeath?.Invoke(_isKillerKnown, _killer, _killed);
			// The test is an inclusive range over the enum, so every reason whose value lies from
			// Special_Space to Special_CuckooKill also goes to the map, if the map implements
			// IMap.
			if (_killed != null && _killed.DeathReason >= EDeathReason.Special_Space && _killed.DeathReason <= EDeathReason.Special_CuckooKill) (GameplayMapManager.Instance as IMap)?.OnPlayerSpecialDeath(_killed, _killed.DeathReason);
			PlayableEntity.RaiseDeathEvent(_isKillerKnown, _killer, _killed);
			Objects.PlayerRoles.Classic.ClassicRole.OnPlayerDeathEvent.Invoke(_isKillerKnown, _killer, _killed);
		}

		public void OnPlayerEatenEvent(PlayableEntity _eater, PlayableEntity _eaten)
		{
			OnPlayerEaten?.Invoke(_eater, _eaten);
		}

		public void OnPlayerJoinEvent(PlayableEntity _joiner)
		{
			OnPlayerJoin?.Invoke(_joiner);
		}

		public void OnPlayerQuitEvent(PlayableEntity _leaver)
		{
			OnPlayerQuit?.Invoke(_leaver);
		}

		public void OnPlayerRespawnEvent(PlayableEntity _respawningPlayer)
		{
			OnPlayerRespawn?.Invoke(_respawningPlayer);
		}

		public void OnPlayerChangedRoomEvent(PlayableEntity _player, string _roomName)
		{
			OnPlayerChangedRoom?.Invoke(_player, _roomName);
		}

		public void OnPlayerPelicanReleaseEvent(List<PlayableEntity> _eatenPlayers)
		{
			OnPlayerPelicanRelease?.Invoke(_eatenPlayers);
		}

		public void OnPlayerVoteEvent(string _voter, string _voted)
		{
			OnPlayerVote?.Invoke(_voter, _voted);
		}

		public event Action OnGameLoad;

		public event Action OnGameStart;

		public event Action OnGameEnd;

		public event Action<float> OnGameTimer;

		public void OnGameLoadEvent()
		{
			OnGameLoad?.Invoke();
		}

		public void OnGameStartEvent()
		{
			OnGameStart?.Invoke();
			// Each start fires both the local event and the hub's game-began event, in that order;
			// OnGameEndEvent does the same for the end.
			Hub.EventManager.OnGameBegan.Raise();
		}

		public void OnGameEndEvent()
		{
			OnGameEnd?.Invoke();
			Hub.EventManager.OnGameEnded.Raise();
		}

		public void OnGameTimerEvent(float _duration)
		{
			OnGameTimer?.Invoke(_duration);
		}

		public event Action OnDisconnectGame;

		public void OnDisconnectGameEvent()
		{
			OnDisconnectGame?.Invoke();
		}

		/// <summary>Objects kept across scene loads for this match; destroyed when the map unloads.</summary>
		public readonly List<GameObject> savedDontDestroyObjects = new List<GameObject>();

		public void ClearSavedDontDestroyObjects() {
			// Entries already destroyed elsewhere compare equal to null under Unity's overloaded
			// ==, so they are skipped; the list is emptied either way.
			foreach (var saved in savedDontDestroyObjects) if (saved != null) Destroy(saved);
			savedDontDestroyObjects.Clear();
		}

		/// <summary>
		/// Leaves the game: disconnects from the room's server and tells the listeners. _reason (or null) is logged,
		/// with whether the player was kicked.
		/// </summary>
		public void Disconnect(string _reason, bool _kicked)
		{
			// With _kicked true and the reason "timeout", the log reads "Disconnect (kicked):
			// timeout"; a null reason leaves the text after the colon empty.
			Debug.Log($"Disconnect{(_kicked ? " (kicked)" : "")}: {_reason}");
			PhotonNetwork.Disconnect();
			// Listeners run right after the disconnect request is issued, so the connection may
			// still be closing when they do.
			OnDisconnectGameEvent();
		}

		public event GameManager.OnReconnection OnReconnectGame;

		public event GameManager.OnReconnection OnReconnectLocalPlayer;

		public event GameManager.OnReconnection OnReconnectOtherPlayers;

		public event GameManager.OnSpectatorInfo OnSpectatorInfoReceived;

		public void OnReconnectGameEvent(ReconnectionData _data)
		{
			OnReconnectGame?.Invoke(_data);
		}

		public void OnReconnectLocalPlayerEvent(ReconnectionData _data)
		{
			OnReconnectLocalPlayer?.Invoke(_data);
		}

		public void OnReconnectOtherPlayersEvent(ReconnectionData _data)
		{
			OnReconnectOtherPlayers?.Invoke(_data);
		}

		public void OnSpectatorInfoReceivedEvent(SpectatorInfo _data, object[] _additionalData)
		{
			OnSpectatorInfoReceived?.Invoke(_data, _additionalData);
		}

		public event Action<bool> OnRoundStart;

		public event Action OnRoundStop;

		public event Action OnMeetingStart;

		public event Action OnMeetingStop;

		public event Action<string> OnSabotageStart;

		public event Action<string> OnSabotageStop;

		public event Action<string> OnHuntStart;

		public event Action<string> OnLocalTaskCompleted;

		public event Action<string> OnLocalTaskTargeted;

		public event Action<Interactable> OnLocalInteractableEntered;

		public event Action<Interactable> OnLocalInteractableExited;

		public event Action<VentHandler> OnLocalVentInteractableEntered;

		public event Action<VentHandler> OnLocalVentInteractableExited;

		public event Action<VentHandler> OnLocalEnteredVent;

		public event Action<VentHandler> OnLocalEnteredDifferentVent;

		public event Action<VentHandler> OnLocalExitedVent;

		public void OnHuntStartEvent(string _huntId)
		{
			OnHuntStart?.Invoke(_huntId);
		}

		public void OnLocalTaskCompletedEvent(string _taskId)
		{
			OnLocalTaskCompleted?.Invoke(_taskId);
			// Besides this instance's subscribers, a LocalPlayerTaskCompletedEvent carrying the
			// same id is raised on the global EventManager.
			EventManager.Raise(new LocalPlayerTaskCompletedEvent { TaskId = _taskId });
		}

		public void OnLocalTaskTargetedEvent(string _taskId)
		{
			OnLocalTaskTargeted?.Invoke(_taskId);
		}

		public void OnLocalInteractableEnteredEvent(Interactable _interactable)
		{
			OnLocalInteractableEntered?.Invoke(_interactable);
		}

		public void OnLocalInteractableExitedEvent(Interactable _interactable)
		{
			OnLocalInteractableExited?.Invoke(_interactable);
		}

		public void OnLocalVentInteractableEnteredEvent(VentHandler _vent)
		{
			OnLocalVentInteractableEntered?.Invoke(_vent);
		}

		public void OnLocalVentInteractableExitedEvent(VentHandler _vent)
		{
			OnLocalVentInteractableExited?.Invoke(_vent);
		}

		public void OnLocalEnteredVentEvent(VentHandler _vent)
		{
			OnLocalEnteredVent?.Invoke(_vent);
		}

		public void OnLocalEnteredDifferentVentEvent(VentHandler _vent)
		{
			OnLocalEnteredDifferentVent?.Invoke(_vent);
		}

		public void OnLocalExitedVentEvent(VentHandler _vent)
		{
			OnLocalExitedVent?.Invoke(_vent);
		}

		public void OnSabotageStartEvent(string _sabotageId)
		{
			OnSabotageStart?.Invoke(_sabotageId);
		}

		public void OnSabotageStopEvent(string _sabotageId)
		{
			OnSabotageStop?.Invoke(_sabotageId);
		}

		public void OnMeetingStartEvent()
		{
			OnMeetingStart?.Invoke();
			// Subscribers hear of the meeting before MeetingManager is told of it;
			// OnMeetingStopEvent keeps the same order for the end.
			MeetingManager.MeetingCalled();
		}

		public void OnMeetingStopEvent()
		{
			OnMeetingStop?.Invoke();
			MeetingManager.MeetingEnded();
		}

		public void OnRoundStartEvent(bool _isFirstRound)
		{
			OnRoundStart?.Invoke(_isFirstRound);
			// Only the first round raises IGameStartEvent through the handlers' EventHandler;
			// later rounds reach only OnRoundStart subscribers, with false.
			if (_isFirstRound)
				Handlers.GameHandlers.EventHandler.RaiseEvent<Handlers.GameHandlers.IGameStartEvent>();
		}

		public void OnRoundStopEvent()
		{
			OnRoundStop?.Invoke();
		}

		public event Action OnGameUpdate;

		public event Action OnGameFixedUpdate;

		public event Action OnGameLateUpdate;

		/// <summary>
		/// These relays are private and are driven only by the Unity frame messages further down.
		/// </summary>
		private void OnGameUpdateEvent()
		{
			OnGameUpdate?.Invoke();
		}

		private void OnGameFixedUpdateEvent()
		{
			OnGameFixedUpdate?.Invoke();
		}

		private void OnGameLateUpdateEvent()
		{
			OnGameLateUpdate?.Invoke();
		}

		public List<GameManager.Body> DeadBodies
		{
			get
			{
				return deadBodies;
			}
		}

		public void Initialize()
		{
			// Fresh collections replace those of a previous match and drop their entries without
			// destroying any body objects; ClearBodies also destroys them.
			deadBodies = new List<GameManager.Body>();
			tokensEarned = new Dictionary<string, int>();
			confirmedRolesPlayers = new List<string>();
			playerCountAtInitialization = PhotonNetwork.PlayerList.Length;
			// The state is set to InLobby before OnGameLoad fires, so load listeners already see
			// IsInLobby() as true.
			UpdateGameState(GameManager.GameState.InLobby);
			OnGameLoadEvent();
		}

		private void UpdateGameState(GameManager.GameState state)
		{
			// PreGameStateChanged is raised before the field changes, so its handlers still read
			// the old state.
			PreGameStateChanged?.Invoke();
			gameState = state;
		}

		public void StartGame()
		{
			// The state turns to InGame before each player's OnStartGame and before the start
			// subscribers run, so all of them see IsInGame() as true.
			UpdateGameState(GameManager.GameState.InGame);
			foreach (PlayableEntity player in playerEntities)
				player.OnStartGame();
			OnGameStartEvent();
		}

		private void FixedUpdate()
		{
			OnGameFixedUpdateEvent();
		}

		private void Update()
		{
			OnGameUpdateEvent();
			// The report cooldown advances every frame, after the update subscribers have run.
			UpdateReportCooldown();
		}

		private void LateUpdate()
		{
			OnGameLateUpdateEvent();
		}

		public void PickRoles()
		{
			HandOutRoles();
		}

		public BodyHandler BodyFromUserId(string userId)
		{
			// Searches the handlers from GetBodies and skips entries whose handler is destroyed;
			// it returns null when no body matches, and the first one added when several share the
			// id.
			return GetBodies().Find(body => body != null && body.bodyUserId == userId);
		}

		public List<BodyHandler> GetBodies()
		{
			// Builds a new list on each call, in the order bodies were added; it can hold null
			// entries for handlers destroyed since ClearNullBodies last ran.
			return deadBodies.ConvertAll(body => body.bodyHandler);
		}

		public void AddBody(GameObject body)
		{
			AddBody(body.GetComponent<BodyHandler>());
		}

		public void AddBody(BodyHandler body)
		{
			// The collider is fetched once and cached, so DestroyBodiesTouchingCollider can match
			// overlap results against it by reference; timeCreated is Time.time, in seconds since
			// startup.
			deadBodies.Add(new GameManager.Body { bodyHandler = body, collider = body.GetComponent<Collider2D>(), timeCreated = Time.time });
		}

		public void ClearNullBodies()
		{
			deadBodies.RemoveAll(body => body.bodyHandler == null);
		}

		public void ClearBodies()
		{
			foreach (GameManager.Body body in deadBodies)
				if (body.bodyHandler != null) body.bodyHandler.DestroyBody();
			deadBodies.Clear();
		}

		/// <summary>The body a death of the kind leaves, as the map holds it: its explosion's, its splatter's, else its default corpse; none for NoBody.</summary>
		public BodyHandler GetBodyPrefabFromBodyType(BodyType bodyType)
		{
			// Maps other than GameplayMapManager give no prefab for any type. Squashed falls back
			// to the default corpse when the map has no splatter, and on a gameplay map Explosion
			// gives GetExplosionCorpsePrefab's result.
			if (!(MapManager.Instance is GameplayMapManager map) || bodyType == BodyType.NoBody) return null;
			return bodyType switch
			{
				BodyType.Explosion => map.GetExplosionCorpsePrefab(),
				BodyType.Squashed when map is IMapHasCorpseSplatter splatter => splatter.GetSplatterCorpsePrefab(),
				_ => map.GetDefaultCorpsePrefab(),
			};
		}

		/// <summary>Where a body of the kind lies for a death at the position: a plain body where the player died.</summary>
		public Vector3 GetBodyAlteredPositionFromBodyType(BodyType bodyType, Vector3 position)
		{
			return position;
		}

		public void DestroyBodiesTouchingCollider(List<Collider2D> results)
		{
			// FindAll first builds a separate list, so removing entries from deadBodies inside the
			// loop doesn't disturb the enumeration.
			foreach (GameManager.Body body in deadBodies.FindAll(body => body.bodyHandler != null && results.Contains(body.collider)))
			{
				body.bodyHandler.DestroyBody();
				deadBodies.Remove(body);
			}
		}

		public void SquashBodiesTouchingCollider(List<Collider2D> results, bool victorian = false, bool jungle = false)
		{
		}

		/// <summary>
		/// The geese lost in the game just ended (the goose-side players dead at its end) are added to the player's
		/// count of the day on the backend.
		/// </summary>
		private IEnumerator AddGeeseLostCoroutine()
		{
			// Counts players whose role is on the crewmate side and who are not alive; a player
			// with no role doesn't count.
			int geeseLost = 0;
			foreach (PlayableEntity player in playerEntities)
				if (player.PlayerRole != null && player.PlayerRole.IsCrewmate && !player.IsAlive)
					geeseLost++;
			System.Threading.Tasks.Task<RequestState> request = MainManager.I.geeseLostManager.AddGeeseLost(geeseLost);
			// The coroutine checks once per frame until the backend task completes, then logs a
			// warning with its message on FAILED and the count otherwise.
			yield return new WaitUntil(() => request.IsCompleted);
			if (request.Result.type == RequestState.Type.FAILED)
				Debug.LogWarning(request.Result.message);
			else
				Debug.Log($"[MATCH] {geeseLost} geese lost, reported");
		}

		public void SetSessionScore(ScorePackage score)
		{
			scorePackage = score;
		}

		public ScorePackage GetSessionScore()
		{
			return scorePackage;
		}

		/// <summary>
		/// Stores the caller's dictionary itself, not a copy, so later changes by the caller show
		/// through GetTokensEarned.
		/// </summary>
		public void SetTokensEarned(Dictionary<string, int> tokens)
		{
			tokensEarned = tokens;
		}

		public Dictionary<string, int> GetTokensEarned()
		{
			return tokensEarned;
		}

		public void ClearAllRoles()
		{
			rolesAreConfirmed = false;
			// The null-conditional lets this run before Initialize has created the list.
			confirmedRolesPlayers?.Clear();
			hasMimic = false;
			// The players' roles go, and the buttons they made in the HUD's role layouts with them.
			foreach (PlayableEntity player in playerEntities)
			{
				// Destroy removes the role component only at the end of the frame, so the field is
				// set to null at once and code running in between sees no role.
				if (player.PlayerRole != null) Destroy(player.PlayerRole);
				player.PlayerRole = null;
				player.IsPlayerRoleSet = false;
			}
			// Iterating a Transform enumerates its direct children, and Destroy is deferred, so
			// removing them during the loop is allowed.
			foreach (Transform layout in new[] { UIHandler.Instance.BottomCenterLayout, UIHandler.Instance.BottomRightLayout })
				foreach (Transform button in layout) Destroy(button.gameObject);
		}

		private void ManageRolesWhenJoining(Player player)
		{
		}

		private void HostChanged(ExitGames.Client.Photon.Hashtable properties)
		{
		}

		public void GenerateRandomSpawnPositions()
		{
		}

		public bool IsReportPenalty(string userId)
		{
			return false;
		}

		public bool IsInOpening()
		{
			return gameState == GameManager.GameState.Opening;
		}

		public bool IsInGame()
		{
			return gameState == GameManager.GameState.InGame;
		}

		public bool IsInLobby()
		{
			return gameState == GameManager.GameState.InLobby;
		}

		public bool IsInMeeting()
		{
			// Both Discussion and Voting count as a meeting; Waiting, Proceeding and the other
			// states do not.
			return gameState == GameManager.GameState.Discussion || gameState == GameManager.GameState.Voting;
		}

		public GameManager()
		{
		}

		/// <summary>
		/// An entry in the dead-body list. It pairs a handler with the collider cached when the
		/// body was added and the Time.time of adding.
		/// </summary>
		public class Body
		{
			public Body()
			{
			}

			public BodyHandler bodyHandler;

			public Collider2D collider;

			public float timeCreated;
		}

		public delegate void OnDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed);

		public delegate void OnPlayerActionOnOtherPlayer(PlayableEntity _perpetrator, PlayableEntity _victim);

		public delegate void OnReconnection(ReconnectionData _data);

		public delegate void OnSpectatorInfo(SpectatorInfo _spectatorInfo, object[] _additionalData);

		public delegate void OnChangedRoom(PlayableEntity player, string roomName);

		public delegate void OnRespawn(PlayableEntity _respawningPlayer);

		public delegate void OnPlayerRelease(List<PlayableEntity> eatenPlayers);

		public delegate void OnVote(string _voter, string _voted);

		/// <summary>
		/// IsInOpening, IsInGame, IsInLobby and IsInMeeting test against these values; Initialize
		/// sets InLobby and StartGame sets InGame.
		/// </summary>
		public enum GameState
		{
			InLobby,
			Drafting,
			InGame,
			Opening,
			Discussion,
			Voting,
			Waiting,
			Proceeding,
			ConnectToGame
		}
	}
}
