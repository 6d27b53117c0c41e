/*
 * Dummy AI for a player, kept out of the playable list and tied by its key to a goose entity whose
 * marker it maintains on the game map. Spawn wires its button to open the settings of the player
 * whose actor id matches the dummy's target id, and SetupUI and AddTrackOnMap keep the map tracker
 * in step. While the dummy is being controlled, FixedUpdate periodically reveals vision around its
 * bounds for the local player. SetControlled and Despawn switch that control on and off over RPC,
 * and FindClosestTarget and the proximity triggers support nearby interaction.
 */
using System;
using System.Collections.Generic;
using GooseGoosePlugin;
using GooseGoosePlugin.Engine.AI;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Photon.Pun;
using UnityEngine;

public partial class AIControllerDummy : AIController
{
	private const float POSITION_THRESHOLD = 0.1f;

	/// <summary>
	/// FixedUpdate acts once the control counter goes past this value, so on every 51st physics
	/// step while controlled.
	/// </summary>
	private const int NUM_OF_FIXED_UPDATES_PER_MOVEMENT_UPDATE = 50;

	/// <summary>
	/// Applied to the two lower corners of the bounds and again to the revealed world point.
	/// </summary>
	private const float Y_OFFSET = -1f;

	private readonly HashSet<MonoBehaviour> TargetsInRange = new HashSet<MonoBehaviour>();

	private bool isBeingControlled;

	/// <summary>
	/// Counts physics steps since the last reveal check while controlled.
	/// </summary>
	private int controlTimer;

	/// <summary>
	/// Average corner point from the last reveal check, used to skip reveals when the dummy barely
	/// moved.
	/// </summary>
	private Vector2 lastControlledPosition;

	protected override bool AddEntityToPlayableList
	{
		get
		{
			return false;
		}
	}

	public override void Spawn(AIEntityData _data, Vector2 _spawnPosition, float _speed, bool _canBeSpectate, EAnimatedEffect _despawnEffect, AIEntityPropertiesData _propertiesData, CosmeticsData _cosmetics)
	{
		base.Spawn(_data, _spawnPosition, _speed, _canBeSpectate, _despawnEffect, _propertiesData, _cosmetics);
		// Without an interactive AI, the prompt mode falls back to 0.
		this.ProximityPrompt.mode = ((this.interactiveAI != null) ? this.interactiveAI.ownerTriggerMode : 0);
		this.ButtonUI.TriggerButton.onClick.AddListener(delegate()
		{
			PlayerController player = PlayersManager.Instance.Entities.GetPlayer<PlayerController>(PlayersManager.Instance.GetPlayerByActorId(this.aiController.GetTargetId()));
			GameClientUI.Instance.ShowPlayerSettingsOptions(new PlayerSettingsButtonController.PlayerSettingsButtonData(player, this.onPlayerReportingButtonPressed, this.onUnmutingButtonPressed, true, null));
		});
		// When the dummy belongs to the local player, its mesh agent is turned off and it goes on
		// the map right away.
		bool isOwnDummy = _data.AI.targetId == StaticInstanceHandler<PlayersDataManager>.Instance.Session.CurrentPlayerID;
		if (isOwnDummy)
		{
			this.TurnOffMeshAgent();
			this.AddTrackOnMap();
		}
		GameClientUIVolume atMaxVolume = GameClientUI.Instance.AtMaxVolume;
		if (atMaxVolume != null)
		{
			atMaxVolume.RemoveAllExternalModificatorsFor(this);
		}
		this.SetupUI();
	}

	public override void Despawn(EAIStopReason _stopReason, bool _stopEffect)
	{
		// A target error hands the dummy's key back to the session id counter.
		bool isTargetError = _stopReason == EAIStopReason.TARGET_ERROR;
		if (isTargetError)
		{
			StaticInstanceHandler<PlayersDataManager>.Instance.Session.startIDsCounter.BringBackID(base.Key);
		}
		bool isActiveDummy = base.Key == StaticInstanceHandler<GameMapController>.Instance.ActiveDummyKey;
		if (isActiveDummy)
		{
			StaticInstanceHandler<GameMapController>.Instance.EntityTracker.RemoveTarget(base.Key.ToString());
		}
		// Control goes back to the local player, and is broadcast as a buffered RPC, before the
		// base Despawn may unregister the entity.
		bool isControlled = the_game_manager.playWithRoles && PlayersManager.Instance.Player.isControlled;
		if (isControlled)
		{
			PlayerController player = PlayersManager.Instance.Entities.GetPlayer<PlayerController>(StaticInstanceHandler<PlayersDataManager>.Instance.Session.CurrentPlayerID);
			player.ControlMode = EControlMode.Player;
			player.pv.RPC("SetControlled", RpcTarget.AllBuffered, new object[]
			{
				false
			});
			PlayersManager.Instance.Player.ControlMode = EControlMode.Player;
		}
		base.Despawn(_stopReason, _stopEffect);
	}

	protected override void Update()
	{
		base.Update();
		// The cached x position and the accumulated run time feed the UI data every frame.
		this.UIAIData.cachedTransformPositionX = base.transform.position.x;
		this.UIAIData.runTime += Time.deltaTime;
	}

	protected override void FixedUpdate()
	{
		// Runs only in the Playing state and does not call base.FixedUpdate, so the base
		// lastPosition smoothing never applies to dummies.
		bool notInLevel = Managers.GameManagers.NetGameManager.GetGameStateLocal() != Managers.GameManagers.EGameState.Playing;
		if (!notInLevel)
		{
			int fixedDeltaTimeClosestTo = PhysicalConstants.GetFixedDeltaTimeClosestTo(Time.fixedTime);
			bool photonMine = this.pv.photonView.IsMine;
			if (photonMine)
			{
				bool isInVision = Managers.InstanceManager.RaycastManager.AskForPositionInVision(base.GetRoomID(), base.Rigidbody.position);
				if (isInVision)
				{
					this.VisibleByPlayers(10f, false);
				}
			}
			bool notControlled = !this.isBeingControlled;
			if (!notControlled)
			{
				this.controlTimer++;
				// The four corners average to the bounds centre moved down by 0.5: bounds
				// (0,0)-(2,2) give corners (0,-1), (0,2), (2,2), (2,-1) and an average of (1,0.5).
				Bounds fakeBounds = this.GetFakeBounds();
				List<Vector2> corners = new List<Vector2>
				{
					new Vector2(fakeBounds.min.x, fakeBounds.min.y + Y_OFFSET),
					new Vector2(fakeBounds.min.x, fakeBounds.max.y),
					new Vector2(fakeBounds.max.x, fakeBounds.max.y),
					new Vector2(fakeBounds.max.x, fakeBounds.min.y + Y_OFFSET)
				};
				Vector2 cornersSum = Vector2.zero;
				for (int i = 0; i < corners.Count; i++)
				{
					cornersSum += corners[i];
				}
				bool waitForNextUpdate = this.controlTimer <= NUM_OF_FIXED_UPDATES_PER_MOVEMENT_UPDATE;
				if (!waitForNextUpdate)
				{
					this.controlTimer = 0;
					Vector2 averagePosition = cornersSum / (float)corners.Count;
					// A move of under 0.1 since the last check only records the new average.
					// Otherwise the average becomes a world point through a camera raycast, takes
					// the rigidbody's x, is lowered by 1, and is revealed for the current player
					// in the time slot closest to Time.fixedTime.
					bool hasNotMoved = Vector2.Distance(this.lastControlledPosition, averagePosition) < POSITION_THRESHOLD;
					if (hasNotMoved)
					{
						this.lastControlledPosition = averagePosition;
						return;
					}
					Vector3 position = CameraHelper.GetViewportToScreenPoint(PlayersManager.Instance.PlayerCamera, averagePosition);
					Vector3 worldPositionByRaycast = CameraHelper.ScreenPointToWorldPositionByRaycast(PlayersManager.Instance.PlayerCamera, position);
					worldPositionByRaycast.x = base.Rigidbody.position.x;
					worldPositionByRaycast.y += Y_OFFSET;
					Managers.InstanceManager.RaycastManager.RevealPointInVisionIntoPartitionForPhotonId(StaticInstanceHandler<PlayersDataManager>.Instance.Session.CurrentPlayerID, fixedDeltaTimeClosestTo, worldPositionByRaycast.ToVector2(), false);
					this.lastControlledPosition = averagePosition;
				}
			}
		}
	}

	public override void OnGivenBomb()
	{
		// Only goose-team local players react. In darts mode, gas darts trigger an explosion and
		// plain darts a slowdown; in bomb mode the player enters the room and it explodes. Each
		// branch sets two tutorial sabotage predicates.
		bool isGoose = PlayersManager.Instance.Player.TeamDataController.Team == EPlayerTeam.GOOSE;
		if (isGoose)
		{
			this.goose.RefreshRoleSpecificTexts();
			bool usesDarts = StaticInstanceHandler<BombsManager>.Instance.IsUsingDartsInsteadOfBombs(the_game_manager.currentLevelMapping);
			if (usesDarts)
			{
				TutorialHelper.ReferentialPass();
				bool usesGasDarts = StaticInstanceHandler<BombsManager>.Instance.IsUsingGasDartsAsDefault(the_game_manager.currentLevelMapping);
				if (usesGasDarts)
				{
					BombsManager.ManualExplode();
					this.goose.SetSabotageEventExceptionsForTuto(() => true, () => BombsManager.IsFirstTimeDetonated);
				}
				else
				{
					BombsManager.ManualSlowDown();
					this.goose.SetSabotageEventExceptionsForTuto(() => BombsManager.IsFirstTimeSlowedDown, () => BombsManager.IsFirstTimeDetonated);
				}
			}
			else
			{
				StaticInstanceHandler<BombsManager>.Instance.OnPlayerEnterRoom(PlayersManager.Instance.Player);
				BombsManager.ManualExplode();
				this.goose.SetSabotageEventExceptionsForTuto(() => BombsManager.IsFirstTimeBombSpawned, () => BombsManager.IsFirstTimeDetonated);
			}
		}
	}

	protected override void SetupUI()
	{
		base.SetupUI();
		this.Nickname = GameConstants.Dummy.DUMMY_NAME;
		this.playerNameText.color = Color.white;
		// Debug AI simulation skips the button and map setup entirely.
		bool notSimulated = !PlayersManager.debug_simulateAI;
		if (notSimulated)
		{
			bool photonMine = this.pv.photonView.IsMine;
			if (photonMine)
			{
				// The button is interactable only in hide-and-seek.
				this.ButtonUI.TriggerButton.Interactable = PlayersManager.hideAndSeek;
				StaticInstanceHandler<GameMapController>.Instance.UpdateDummyPositionOnMap(base.Key, this.goose, 3);
				this.AddTrackOnMap();
				this.TurnOffMeshAgent();
			}
			// Every client, owner or not, adds the map track again once startup is done.
			base.StartCoroutine(this.CWaitForStartupDone(delegate
			{
				this.AddTrackOnMap();
			}));
		}
	}

	public void AddTrackOnMap()
	{
		// Skipped while the dummy is controlled and the local player's teleporter is in room "00".
		bool isControlledInLobby = this.isBeingControlled && PlayersManager.Instance.Player.Teleporter.RoomID == "00";
		if (!isControlledInLobby)
		{
			bool isActiveDummy = base.Key == StaticInstanceHandler<GameMapController>.Instance.ActiveDummyKey;
			if (isActiveDummy)
			{
				StaticInstanceHandler<GameMapController>.Instance.EntityTracker.RemoveTarget(base.Key.ToString());
			}
			// In simulated-only games, or when no entity has this key, goose ends up null and no
			// marker is added; the local player's own victim target also gets no marker.
			bool noGoose = GameConstants.IsOnlySimulated || !PlayersManager.Instance.Entities.TryGetValue(base.Key, out this.goose);
			if (noGoose)
			{
				this.goose = null;
			}
			else
			{
				bool isVictimTarget = base.Key == PlayersManager.Instance.Player.victimTarget;
				if (!isVictimTarget)
				{
					StaticInstanceHandler<GameMapController>.Instance.UpdateDummyPositionOnMap(base.Key, this.goose, 3);
					StaticInstanceHandler<GameMapController>.Instance.EntityTracker.AddTarget(base.Key.ToString(), this.dummyAnimator.transform, null, GameMapController.EntityType.Dummy);
				}
			}
		}
	}

	private void OpenPlayerSettingsMenu()
	{
		PlayerSettingsHelper.InBasket();
		PlayerSettingsButtonController.Instance.Open(this);
	}

	public void SetControlled(bool _isControlled)
	{
		this.isBeingControlled = _isControlled;
		// Control is taken only when the local player's mode is below ControlDummy; passing false
		// just stores the flag, with no collider or RPC change here.
		bool takesControl = PlayersManager.Instance.Player.ControlMode < EControlMode.ControlDummy && _isControlled;
		if (takesControl)
		{
			bool isMine = this.pv.photonView.IsMine;
			if (isMine)
			{
				foreach (BoxCollider2D boxCollider2D in this.colliders)
				{
					boxCollider2D.enabled = false;
				}
				StaticInstanceHandler<GameMapController>.Instance.EntityTracker.RemoveTarget(base.Key.ToString());
			}
			this.pv.RPC("SetControlled", RpcTarget.AllBuffered, new object[]
			{
				_isControlled
			});
		}
	}

	/// <summary>
	/// Scans colliders on the level's layers of interest within detectionRange and overwrites the
	/// result on every pass, so it returns the last passing component in OverlapCircleAll's order,
	/// or null when none pass. Self is skipped unless _takeItSelf is set, and with
	/// _useRoomCompatibility only components whose coordinates the level links to this one count.
	/// </summary>
	public T FindClosestTarget<T>(bool _takeItSelf = false, bool _useRoomCompatibility = true, Predicate<T> _conditions = null) where T : MonoBehaviour
	{
		T result = default(T);
		Collider2D[] colliders = Physics2D.OverlapCircleAll(base.transform.position, this.detectionRange, StaticInstanceHandler<LevelManager>.Instance.layersOfInterest, -3.4028235E+38f, Mathf.Infinity);
		for (int i = 0; i < colliders.Length; i++)
		{
			T component = colliders[i].GetComponent<T>();
			bool hasComponent = component;
			if (hasComponent)
			{
				bool isItSelf = !_takeItSelf && component.gameObject == base.gameObject;
				if (!isItSelf)
				{
					bool isNotLinked = _useRoomCompatibility && !StaticInstanceHandler<LevelManager>.Instance.AreCoordinatesLinked(component.transform.position, base.transform.position, true, EMeasureType.AI);
					if (!isNotLinked)
					{
						bool isRejected = _conditions != null && !_conditions.Invoke(component);
						if (!isRejected)
						{
							result = component;
						}
					}
				}
			}
		}
		return result;
	}

	public void ProximityTriggerEnter(Collider2D collision)
	{
		PlayerController component = collision.GetComponent<PlayerController>();
		bool isPlayer = component != null;
		if (isPlayer)
		{
			// Only the owner tracks distance, and it relabels the button unless
			// disableButtonOnProximity is set.
			bool isMine = this.pv.photonView.IsMine;
			if (isMine)
			{
				this.distanceTooFar = false;
				bool buttonEnabled = !this.disableButtonOnProximity;
				if (buttonEnabled)
				{
					this.ButtonUI.TriggerButtonText = ELevelTexts.UI_SPECTRATE_BUTTON_TEXT.ToText();
				}
			}
		}
	}

	public void ProximityTriggerExit(Collider2D collision)
	{
		PlayerController component = collision.GetComponent<PlayerController>();
		bool isPlayer = component != null;
		if (isPlayer)
		{
			bool isMine = this.pv.photonView.IsMine;
			// Mirrors ProximityTriggerEnter: distanceTooFar is set and the far-distance text is
			// shown.
			if (isMine)
			{
				this.distanceTooFar = true;
				bool buttonEnabled = !this.disableButtonOnProximity;
				if (buttonEnabled)
				{
					this.ButtonUI.TriggerButtonText = ELevelTexts.UI_SPECTRATE_BUTTON_TEXT_FAR.ToText();
				}
			}
		}
	}
}
