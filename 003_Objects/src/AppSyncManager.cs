/*
 * Keeps one persistent instance that moves the client between game and menu and pushes the current
 * user's status on a timer. StartGame activates the world, hooks match events to the status
 * refresh, registers Photon callbacks, flags the room as started and lets the authority close
 * unconfirmed invites. StartMenu removes those hooks, clears the user's room fields and voice
 * recorders. Each frame, Update first tries the one-time quit update and otherwise sends status
 * once the deadline and network time 90 have both passed. timeToSendStatus is the shared throttle
 * for Update, UpdateCurrentUserStatus and ResetUserStatusDelay.
 */
using System;
using Newtonsoft.Json.Linq;
using Managers;
using Objects;
using Photon.Chat;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using ExitGames.Client.Photon;
using Object = UnityEngine.Object;

public partial class AppSyncManager : MonoBehaviour {

	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject.
	/// </summary>
	public static AppSyncManager Instance;

	/// <summary>
	/// Seconds of network time between status sends; NonSerialized, so Unity keeps the 60
	/// initializer.
	/// </summary>
	[NonSerialized]
	public float refreshStatusPeriod = 60f;
	/// <summary>
	/// Network time after which the next status send may go out; 0 lets the next call send at once.
	/// </summary>
	private float timeToSendStatus;
	private float timeToSendTimestamp;
	/// <summary>
	/// Latches after the quit update so TryQuitGame stops; StartGame and StartMenu clear it.
	/// </summary>
	private bool sentQuitMessage = false;

#region Api
	private void Awake() {
		if (Instance == null) {
			Instance = this;
		} else {
			Destroy(this.gameObject);
		}
	}
	private void OnDestroy() {
		DMG.Networking.NetworkTime.OnServerTimeSet -= UpdateCurrentUserStatus;
	}
	
	public void StartGame() {
		ResultGraphSoundsManager.ClearConnections();

		// A timestamp already set is kept; StartMenu zeroes it, so only the first start after the
		// menu takes the current network time.
		timeToSendTimestamp = timeToSendTimestamp > 0 ? timeToSendTimestamp : DMG.Networking.NetworkTime.time;

		sentQuitMessage = false;

		if (GameKernel.World != null) {
			GameKernel.World.isActive = true;
			World world = GameKernel.World;
			// OnMatchInit triggers a status send; OnMatchEnd zeroes the deadline so the next call
			// is not throttled.
			world.OnMatchInit += UpdateCurrentUserStatus;
			world.OnMatchEnd += ResetUserStatusDelay;

			UpdateCurrentUserStatus();

			SetupPhotonCallbacks();

			NativeVoiceChatController.Instance().Initialize();
		}
		
		// Null-conditional: outside a room no property is written and no invites are cleared.
		PhotonNetwork.CurrentRoom?.SetCustomProperties(new Hashtable(){{RoomProperty.GameStarted.ToString(), true}});
		if (PhotonNetwork.CurrentRoom != null)
			ClearOldInvites(PhotonNetwork.CurrentRoom.Name);
	}

	private void ClearOldInvites(string roomCode)
	{
		// Only the authority client edits the room mappings.
		if (!World.IsAuthority) return;
		// Marks an unconfirmed mapping for this room absent; only when that reply is non-null does
		// it look up a mapping by room name and rename its roomName to ClosedPartyRoom.
		AmazonClient.Instance.RoomMapping.updateOne(new JObject(
			new JProperty("roomName", roomCode),
			new JProperty("isConfirmed", false)),
			new JObject(new JProperty("isAbsent", true)), (o, err) =>
			{
				if (o != null)
				{
					AmazonClient.Instance.RoomMapping.findOne(new JObject(
						new JProperty("roomName", roomCode)), (response, throwable) =>
					{
						if (response != null)
						{
							string mappingId = response["_id"].ToString();
							AmazonClient.Instance.RoomMapping.updateOne(new JObject(
								new JProperty("_id", mappingId)), new JObject(new JProperty("roomName", "ClosedPartyRoom")));
						}
					});
				}
			});
	}

	public void StartMenu() {
		sentQuitMessage = false;
		if (GameKernel.World != null)
		{
			GameKernel.World.isActive = false;
			World world = GameKernel.World;
			world.OnMatchInit -= UpdateCurrentUserStatus;
			world.OnMatchEnd -= ResetUserStatusDelay;
		}

		// The lookup and write are asynchronous; a null response skips the write that empties
		// roomName and clears isHost.
		if (AmazonClient.Instance.User != null)
		{
			AmazonClient.Instance.User.findOne(new JObject(new JProperty("uuid", AmazonClient.Instance.awsUser.username)), (response, throwable) =>
			{
				if (response != null)
				{
					AmazonClient.Instance.User.updateOne(new JObject(
							new JProperty("_id", response["_id"].ToString())),
						new JObject(new JProperty("roomName", ""), new JProperty("isHost", false)));
				}
			});
		}
		
		ResultGraphSoundsManager.ClearConnections();

		PhotonVoiceCleaner voiceCleaner = PhotonVoiceCleaner.Instance;
		voiceCleaner.ClearRecorders();
		
		timeToSendTimestamp = 0;
		DMG.Events.OnScreenInitialized?.Invoke();
		PhotonVoiceCleaner.Instance.ClearRecorders();
		// Resets the exit confirmation so TryQuitGame cannot fire in the next session.
		DMG.Sets.ExitPartyConfirmed = false;
	}

	void SetupPhotonCallbacks()
	{
		ChatManager chat = ChatManager.Instance;

		if (chat != null)
		{
			// Assignment replaces any earlier state handler.
			chat.OnStateChanged = (state) =>
			{
				Debug.LogError("Has new state: " + state);
			};
		}

		PhotonNetwork.AddCallbackTarget(this);
	}
	#endregion

	#region Unity Methods

	void Update() {
		// A frame that sends the quit update skips the status check.
		if (TryQuitGame() == true)
			return;
		
		// Example: deadline 0 at time 91 sends and moves the deadline to 151.
		if (DMG.Networking.NetworkTime.time > timeToSendStatus && DMG.Networking.NetworkTime.time > 90) {
			UpdateCurrentUserStatus();
		}
	}

	private bool TryQuitGame()
	{
		// Each guard returns false so Update goes on to the status check; the update needs users,
		// a session, an AWS user, time at least 90 and a confirmed exit.
		if (sentQuitMessage == true)
			return false;

		Participants participants = AmazonClient.Instance.Participants;
		User user = AmazonClient.Instance.User;
		Session session = AmazonClient.Instance.Session;

		if (participants == null || user == null || session == null)
			return false;

		if (AmazonClient.Instance.awsUser == null || DMG.Networking.NetworkTime.time < 90)
			return false;

		if (DMG.Sets.ExitPartyConfirmed == false)
			return false;

		// Passed with a null callback, so the result is not checked; the latch is set right after.
		participants.updateSessionId(new JObject(
			new JProperty("sessionId", session._id),
			new JProperty("uuid", user.uuid)), 
			null);

		sentQuitMessage = true;
		return true;
	}

	public void UpdateCurrentUserStatus(bool isShuttingDown = false) {
		
		// Throttle: while the deadline is ahead, calls are dropped; otherwise the deadline moves
		// first. Example: time 200, period 60 allows the next send after 260.
		if (timeToSendStatus > DMG.Networking.NetworkTime.time) return;
		timeToSendStatus = DMG.Networking.NetworkTime.time + refreshStatusPeriod;
		SendUserStatus(isShuttingDown);
	}
	/// <summary>
	/// Zeroing lets the next UpdateCurrentUserStatus send regardless of the last send.
	/// </summary>
	private void ResetUserStatusDelay() => timeToSendStatus = 0;
	#endregion
}
