/*
 * Spawns networked pickups at serialized spawn positions and tracks them by position index in
 * spawnedPickups. On game start, the master client spawns prefab 0 at position 0 if nothing is
 * spawned, except in the disabled modes. On game end, every tracked pickup is wound down and
 * network-destroyed. CreatePickups replaces any pickup already at a position and picks a
 * "_Disabled" prefab variant for listed positions outside classic mode. It then dims or restores
 * those listed positions. Enable and disable requests run on the master directly or are forwarded
 * to it by RPC, while each client updates its own collider and tint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Managers;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class PickupSpawnManager : Singleton<PickupSpawnManager>
	{
		public PickUpSpawnData PickUpSpawnData
		{
			get
			{
				return this.pickUpSpawnData;
			}
		}

		public int PickupSpawnPositions
		{
			get
			{
				return this.pickupSpawnPositions.Length;
			}
		}

		public int PickupPrefabs
		{
			get
			{
				return this.pickupPrefabs.Length;
			}
		}

		public int[] DisabledNonClassicSpawnIds
		{
			get
			{
				return this.disabledNonClassicSpawnIds;
			}
		}

		protected override void Awake()
		{
			base.Awake();
			if (this.pickUpSpawnData == null)
			{
				Services.Logger.Warn("No pickup spawn data found, using default values.");
				// A ScriptableObject made with new has no native object, so Unity compares it equal
				// to null; CreateInstance makes a real one.
				this.pickUpSpawnData = ScriptableObject.CreateInstance<PickUpSpawnData>();
			}
			// The game begin and end hooks are set in Awake and the map event hook in Start;
			// OnDestroy removes all three.
			Hub.EventManager.OnGameBegan.Handle(this.OnStartGame);
			Hub.EventManager.OnGameEnded.Handle(this.OnEndGame);
		}

		private void Start()
		{
			Hub.EventManager.OnMapEvent.Handle(this.Handler);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			Hub.EventManager.OnGameBegan.Unhandle(this.OnStartGame);
			Hub.EventManager.OnGameEnded.Unhandle(this.OnEndGame);
			Hub.EventManager.OnMapEvent.Unhandle(this.Handler);
		}

		public void OnEndGame()
		{
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				return;
			}
			// Each pickup gets OnRoundEnded before its network destroy.
			foreach (KeyValuePair<int, Pickup> keyValuePair in this.spawnedPickups)
			{
				keyValuePair.Value.OnRoundEnded();
				PhotonNetwork.Destroy(keyValuePair.Value.gameObject);
			}
			// This call comes while spawnedPickups is still filled, because its empty check would
			// otherwise return at once. It disables position 0 on the master or asks the master to
			// do so by RPC.
			this.DisablePickupInPosition(0);
			this.spawnedPickups.Clear();
			if (!TutorialManager.Instance.IsInALobbyTutorial)
			{
				return;
			}
			// Outside the lobby tutorial, the tutorial pickup is left where it is.
			this.tutorialPickup.transform.position = Vector3.zero;
		}

		public void OnStartGame()
		{
			// Only the master client spawns; the room objects it creates appear on the other
			// clients.
			if (!PhotonNetwork.IsMasterClient || this.disabledGamemodes.Contains(GameManager.Instance.CurrentMapData.Gamemode))
			{
				return;
			}
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				this.CreatePickups(new int[]
				{
					0
				}, new int[]
				{
					0
				}, false);
			}
		}

		private void OnGamemodeChanged(EGameMode gamemode)
		{
			if (gamemode == EGameMode.FowlPlay || gamemode == EGameMode.SHEEP_WOLF || gamemode == EGameMode.HootAndSeek || gamemode == EGameMode.Tutorial)
			{
				this.OnEndGame();
				return;
			}
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				this.CreatePickups(new int[]
				{
					0
				}, new int[]
				{
					0
				}, false);
			}
		}

		public void CreatePickups(int[] _pickupPositionIDs, int[] _pickupPrefabIDs, bool startRound = false)
		{
			Services.Logger.Debug(string.Format("[{0}] - pickupPositionIDs.Length = {1} - pickupPrefabIDs.Length = {2}", "[PickupSpawnManager]", _pickupPositionIDs.Length, _pickupPrefabIDs.Length));
			// A length mismatch is only logged. The loop follows the position array, so a shorter
			// prefab array throws inside the try and stops at that entry, keeping the pickups
			// already spawned.
			if (_pickupPositionIDs.Length != _pickupPrefabIDs.Length)
			{
				Services.Logger.Debug(string.Format("[{0}] - The length of the pickupPositionIDs({1}) and pickupPrefabIDs({2}) are not equal.", new object[]
				{
					"[PickupSpawnManager]",
					_pickupPositionIDs.Length,
					_pickupPrefabIDs.Length
				}));
			}
			if (this.spawnedPickups == null)
			{
				this.spawnedPickups = new Dictionary<int, Pickup>();
			}
			try
			{
				for (int i = 0; i < _pickupPositionIDs.Length; i++)
				{
					// A pickup already at this position is disabled if toggled, network-destroyed
					// and removed before the new one spawns, so each position holds at most one
					// pickup.
					if (this.spawnedPickups.ContainsKey(_pickupPositionIDs[i]))
					{
						if (this.TryGetToggledPickup(_pickupPositionIDs[i], true, false) != null)
						{
							this.DisablePickupInPosition(_pickupPositionIDs[i]);
						}
						if (this.spawnedPickups[_pickupPositionIDs[i]] != null)
						{
							PhotonNetwork.Destroy(this.spawnedPickups[_pickupPositionIDs[i]].gameObject);
						}
						this.spawnedPickups.Remove(_pickupPositionIDs[i]);
					}
					Vector3 position = this.pickupSpawnPositions[_pickupPositionIDs[i]].position;
					// The instantiation data carries the position id and whether the mode is
					// classic.
					object[] instantiationData = new object[]
					{
						_pickupPositionIDs[i],
						GameManager.Instance.IsClassicGamemode(null)
					};
					// Example: a prefab named X at a listed position in a non-classic mode loads
					// SpawnableObjects/Pickups/X_Disabled; in every other case it loads X.
					string prefabName = this.pickupPrefabs[_pickupPrefabIDs[i]].name + ((this.disabledNonClassicSpawnIds.Contains(_pickupPositionIDs[i]) && !GameManager.Instance.IsClassicGamemode(null)) ? "_Disabled" : "");
					// InstantiateRoomObject creates a room-owned object on all clients, found by
					// this path under a Resources folder.
					GameObject spawnedObject = PhotonNetwork.InstantiateRoomObject("SpawnableObjects/Pickups/" + prefabName, position, this.pickupSpawnPositions[_pickupPositionIDs[i]].rotation, 0, instantiationData);
					// Only successful spawns are tracked.
					if (spawnedObject != null)
					{
						this.spawnedPickups[_pickupPositionIDs[i]] = spawnedObject.GetComponent<Pickup>();
					}
				}
			}
			catch (Exception ex)
			{
				Services.Logger.Warn(string.Format("[{0}] - There was a problem with the pickupPositionIDs({1}) or pickupPrefabIDs({2}) - ex = {3}", new object[]
				{
					"[PickupSpawnManager]",
					_pickupPositionIDs.Length,
					_pickupPrefabIDs.Length,
					ex
				}));
			}
			// When the spawn data is in tutorial mode, tutorial pickup modes are reset after every
			// spawn pass.
			if (this.pickUpSpawnData.TutorialMode)
			{
				TutorialManager.Instance.ResetAllPickupMode();
			}
			// An Unbound local player gets the dimmed state even in classic mode. startRound is
			// passed on as overrideColliderCheck, so at round start only the tint changes and
			// colliders stay as they are.
			for (int j = 0; j < this.disabledNonClassicSpawnIds.Length; j++)
			{
				bool isUnbound = PlayerManager.LocalEntity != null && PlayerManager.LocalEntity.Role.IsUnbound;
				// Every listed position is dimmed in non-classic modes: with ids {3,5}, both.
				if (!GameManager.Instance.IsClassicGamemode(null) || isUnbound)
				{
					this.UpdatePickupVisual(this.disabledNonClassicSpawnIds[j], false, startRound);
				}
				else
				{
					this.UpdatePickupVisual(this.disabledNonClassicSpawnIds[j], true, startRound);
				}
			}
		}

		/// <summary>
		/// Untracked positions are ignored. With overrideColliderCheck, the sprites under each
		/// PhotonTransformView are tinted to 20% alpha when inactive or made opaque when active,
		/// and the collider is left alone. Without it, work happens only when the first child
		/// Collider2D differs from active: the collider is toggled and the same tint applied.
		/// </summary>
		private void UpdatePickupVisual(int positionIndex, bool active, bool overrideColliderCheck = false)
		{
			Services.Logger.Debug(string.Format("[{0}] - positionIndex = {1} - active = {2}", "[PickupSpawnManager]", positionIndex, active));
			if (this.spawnedPickups == null || !this.spawnedPickups.ContainsKey(positionIndex))
			{
				return;
			}
			if (overrideColliderCheck)
			{
				PhotonTransformView[] componentsInChildren = this.spawnedPickups[positionIndex].GetComponentsInChildren<PhotonTransformView>(true);
				if (componentsInChildren != null)
				{
					foreach (PhotonTransformView photonTransformView in componentsInChildren)
					{
						photonTransformView.gameObject.GetComponent<SpriteRenderer>().color = ((!active) ? new Color(1f, 1f, 1f, 0.2f) : new Color(1f, 1f, 1f, 1f));
					}
				}
				return;
			}
			if (this.spawnedPickups[positionIndex].GetComponentInChildren<Collider2D>().enabled != active)
			{
				this.spawnedPickups[positionIndex].GetComponentInChildren<Collider2D>().enabled = active;
				PhotonTransformView[] componentsInChildren2 = this.spawnedPickups[positionIndex].GetComponentsInChildren<PhotonTransformView>(true);
				if (componentsInChildren2 != null)
				{
					foreach (PhotonTransformView photonTransformView2 in componentsInChildren2)
					{
						photonTransformView2.gameObject.GetComponent<SpriteRenderer>().color = ((!active) ? new Color(1f, 1f, 1f, 0.2f) : new Color(1f, 1f, 1f, 1f));
					}
				}
			}
		}

		public void DisablePickupInPosition(int positionIndex)
		{
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				return;
			}
			// The master acts on the pickup itself, while other clients forward the request to the
			// master by RPC name. Both update their own visual.
			if (PhotonNetwork.IsMasterClient)
			{
				if (this.spawnedPickups.ContainsKey(positionIndex) && this.spawnedPickups[positionIndex] != null)
				{
					this.spawnedPickups[positionIndex].DisableFlipper();
				}
			}
			else
			{
				photonView.RPC("DisablePickupInPositionRPC", RpcTarget.MasterClient, new object[]
				{
					positionIndex
				});
			}
			this.UpdatePickupVisual(positionIndex, false, false);
		}

		public void EnablePickupInPosition(int positionIndex)
		{
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				return;
			}
			if (PhotonNetwork.IsMasterClient)
			{
				if (this.spawnedPickups.ContainsKey(positionIndex) && this.spawnedPickups[positionIndex] != null)
				{
					this.spawnedPickups[positionIndex].EnableFlipper();
				}
			}
			else
			{
				photonView.RPC("EnablePickupInPositionRPC", RpcTarget.MasterClient, new object[]
				{
					positionIndex
				});
			}
			this.UpdatePickupVisual(positionIndex, true, false);
		}

		public void ResolvePickupEffect(float multiplier)
		{
			// Looks up the pickup at the meeting emergency gate through TryGetToggledPickup; when
			// none comes back, the call does nothing.
			Pickup pickup = this.TryGetToggledPickup(EPositionID.MEETING_EMERGENCY_GATE, false, false);
			if (pickup != null)
			{
				pickup.ResolvePickupEffect(multiplier);
			}
		}

		public void ReplicatePickups(EventPickupInfo[] pickupInfos)
		{
			if (this.spawnedPickups.IsNullOrEmpty())
			{
				return;
			}
			foreach (EventPickupInfo eventPickupInfo in pickupInfos)
			{
				if (this.spawnedPickups.ContainsKey(eventPickupInfo.pickupPositionId))
				{
					// Visibility is pushed only for pickups whose current toggled index differs
					// from the event's, so a repeated info changes nothing.
					int specificToggledIndex = this.spawnedPickups[eventPickupInfo.pickupPositionId].GetSpecificToggledIndex();
					if (specificToggledIndex != eventPickupInfo.eventPickupIndex)
					{
						this.spawnedPickups[eventPickupInfo.pickupPositionId].ControlPickupVisibility(false, eventPickupInfo.eventPickupIndex);
					}
				}
			}
		}

		[SeparatorAttribute("Data", true)]
		[SerializeField]
		private PickUpSpawnData pickUpSpawnData;

		/// <summary>
		/// Modes in which OnStartGame spawns nothing.
		/// </summary>
		private readonly EGameMode[] disabledGamemodes = new EGameMode[]
		{
			EGameMode.FowlPlay,
			EGameMode.SHEEP_WOLF,
			EGameMode.HootAndSeek,
			EGameMode.Tutorial
		};

		[SeparatorAttribute("Artifacts", true)]
		[SerializeField]
		private Transform[] pickupSpawnPositions;

		[SerializeField]
		private Pickup[] pickupPrefabs;

		/// <summary>
		/// Position ids that use the _Disabled prefab variant and are dimmed outside classic mode.
		/// </summary>
		[SerializeField]
		private int[] disabledNonClassicSpawnIds;

		[SeparatorAttribute("Lobby Tutorial", true)]
		[SerializeField]
		private TutorialPickup tutorialPickup;

		/// <summary>
		/// Keyed by spawn position index; null until the first CreatePickups.
		/// </summary>
		private Dictionary<int, Pickup> spawnedPickups;
	}
}
