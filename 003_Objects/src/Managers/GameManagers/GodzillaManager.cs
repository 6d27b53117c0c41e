/*
 * Runs one map's own behaviour on top of GameplayMapManager: it answers the lifecycle callbacks
 * (load, start, rounds, meetings, deaths, stop, unload) and keeps three kinds of state in step
 * with them. The first is destructible buildings. DestroyBuilding records a target in
 * destroyingBuildingIndex, and OnDestructionComplete later swaps the building to its ruined
 * visuals, spawns its rubble and moves its interactables onto it. The second is litter pickups,
 * created by spawn index and found again by scanning the scene. The third is a single beam effect
 * tied to one player, which Update widens, narrows and turns each frame. OnMapLoad has to run
 * first, because OnMapEventReceive forwards to the events module that it registers.
 */
using System;
using APIs.DragAndDrop;
using APIs.Photon;
using Assets.Scripts.Managers.ConnectionManagers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Objects;
using Objects.Shared;
using Photon.Pun;
using Prefabs.UI;
using Prefabs.UI.Task_Panels;
using Prefabs.UI.Task_Panels.Godzilla;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Managers.GameManagers
{
	/// <summary>
	/// Serves many map interfaces at once. Its singleton is the base class's instance viewed as
	/// this type.
	/// </summary>
	public class GodzillaManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithFeatures, IMapWithSabotages, IMapHasRoofs, IMapHasSimpleRoofs, IMapHasDoors
	{
		public static bool HasInstance
		{
			get
			{
				// False whenever the active map manager is a different class, because the cast in
				// Instance then yields null.
				return Instance != null;
			}
		}

		public static GodzillaManager Instance
		{
			get
			{
				return GameplayMapManager.Instance as GodzillaManager;
			}
		}

		/// <summary>
		/// For example, spawnLocations {2, 5} with prefabs {0, 1} makes prefab 0 at spawn 2 and
		/// prefab 1 at spawn 5. The loop count comes from spawnLocations alone.
		/// </summary>
		public void Litter_CreateLitter(int[] spawnLocations, int[] prefabs)
		{
			// Both arrays are read with the same index: one litter a spawn location.
			for (int index = 0; index < spawnLocations.Length; index++)
				Litter_CreateLitter(spawnLocations[index], prefabs[index]);
		}

		/// <summary>
		/// Each client builds its own copy of a litter object, so the same index pair gives the
		/// same object everywhere.
		/// </summary>
		public void Litter_CreateLitter(int litterPositionIndex, int litterPrefabIndex)
		{
			// A position outside the map's spawns is skipped.
			if (litterPositionIndex < 0 || litterPositionIndex >= GetNumberOfLitterPositions())
				return;
			// The name encodes both indices, so position 3 with prefab 1 is named "Litter 3-1".
			LitterPickup litter = Instantiate(litterPrefabs[litterPrefabIndex], litterSpawns[litterPositionIndex].position, Quaternion.identity);
			litter.name = $"Litter {litterPositionIndex}-{litterPrefabIndex}";
			// Only the master client calls SetupLocation, but every client calls CheckForDisable.
			if (PhotonNetwork.IsMasterClient)
				litter.SetupLocation(litterPositionIndex, litterPrefabIndex);
			litter.CheckForDisable();
		}

		/// <summary>
		/// Hides and deactivates every pickup at that position, even one with an open panel, but
		/// destroys none of them. Several pickups can share one position, and all of them are
		/// affected.
		/// </summary>
		public void Litter_DisableLitterInPosition(int positionIndex)
		{
			foreach (LitterPickup pickup in FindObjectsOfType<LitterPickup>())
			{
				if (pickup.positionIndex != positionIndex) continue;
				pickup.ToggleVisual(false);
				pickup.SetNetworkedActiveStatus(false);
			}
		}

		public void Litter_DestroyLitterInPosition(int positionIndex)
		{
			// Litter a player is picking up (its panel open) is kept.
			foreach (LitterPickup pickup in FindObjectsOfType<LitterPickup>())
				if (pickup.positionIndex == positionIndex && !pickup.HasIO())
					pickup.Destroy();
		}

		/// <summary>
		/// Runs on map load, stop and unload. Pickups for which HasIO is true survive it.
		/// </summary>
		private void Litter_Clear()
		{
			foreach (LitterPickup pickup in FindObjectsOfType<LitterPickup>())
				if (!pickup.HasIO())
					pickup.Destroy();
		}

		public int GetNumberOfLitterPrefabs()
		{
			// A spawn list that is unassigned counts as zero. Litter_CreateLitter then rejects
			// every position.
			return litterPrefabs != null ? litterPrefabs.Length : 0;
		}

		public int GetNumberOfLitterPositions()
		{
			return litterSpawns != null ? litterSpawns.Length : 0;
		}

		public void OnMapLoad()
		{
			// The cast needs the registered module to be a GodzillaEvents. It must happen before
			// any map event arrives, or OnMapEventReceive has no module to forward to.
			eventsModule = (GodzillaEvents)MapEventManager.RegisterEventModule(typeof(GodzillaEvents), this);
			this.SetFeaturesOfMode();
			// Buildings are restored before litter is cleared, and both are done again at map
			// start and stop, so a reloaded map never shows old ruins or pickups.
			ResetBuildings();
			Litter_Clear();
		}

		public void OnMapUnload()
		{
			Litter_Clear();
			// Passes the holder's own id, so the id check in Hawk_DestroyAtomicBreath always
			// matches and the effect object is removed.
			if (atomicBreathPlayer != null)
				Hawk_DestroyAtomicBreath(atomicBreathPlayer.UserID);
		}

		public void OnMapStart()
		{
			// Every game starts on a whole city: the buildings stand, no warning, the cars' lights reset.
			ResetBuildings();
			// Also zeroes the headlight timer, so the headlight pass in Update runs again six
			// seconds into the new game.
			ResetAllCarAnimators();
			godzillaWarningActive = false;
			if (godzillaMapFeature != null && godzillaMapFeature.IsEnabled)
				godzillaMapFeature.ResetGodzilla();
		}

		public void OnMapStop()
		{
			Litter_Clear();
			Hawk_HideGodzillaWarning();
			// Map stop removes the beam object entirely, while a round stop only narrows it.
			if (atomicBreathPlayer != null)
				Hawk_DestroyAtomicBreath(atomicBreathPlayer.UserID);
		}

		public void OnRoundStart(bool _isFirstRound)
		{
			// A round starts with no warning standing from the last one.
			Hawk_HideGodzillaWarning();
		}

		public void OnRoundStop()
		{
			// Only narrows the beam. The effect stays attached to its player for the next round,
			// and Update hides it once its width reaches zero.
			if (atomicBreathPlayer != null)
				Hawk_StopAtomicBreath(atomicBreathPlayer.UserID);
		}

		protected override void Update()
		{
			base.Update();
			// The flag is set by Hawk_StartAtomicBreath and cleared when the beam has narrowed to
			// nothing or its owner is gone.
			if (updateAtomicBreath)
				UpdateAtomicBreath();
			// The cars' headlights come on one after another, one car a stagger time, each with its chance.
			if (areCarHeadLightsOn || carHeadLightAnimators == null || carHeadLightAnimators.Length == 0)
				return;
			// The timer counts up to 6 seconds. Then one pass gives each car a 30 in 100 chance,
			// since Random.Range(0, 100) yields 0 to 99 and only 0 to 29 pass. After that pass
			// areCarHeadLightsOn stops all further passes until ResetAllCarAnimators.
			carHeadLightTimer += Time.deltaTime;
			if (carHeadLightTimer < CAR_ANIMATOR_STAGGER_TIME)
				return;
			carHeadLightTimer = 0f;
			foreach (Animator car in carHeadLightAnimators)
				if (car != null && Random.Range(0, 100) < CAR_ANIMATOR_CHANCE_TO_TURN_ON)
					car.enabled = true;
			areCarHeadLightsOn = true;
		}

		protected override void FixedUpdate()
		{
			base.FixedUpdate();
		}

		public void OnMeetingStart()
		{
			// A meeting stops the breath and the warning, and closes the map's panels.
			if (atomicBreathPlayer != null)
				Hawk_StopAtomicBreath(atomicBreathPlayer.UserID);
			Hawk_HideGodzillaWarning();
			// The override also shuts the warning's task panel at once.
			ClosePanels(false);
		}

		public void OnMeetingStop()
		{

		}

		public void OnLocalTaskAssign(GameTask taskId)
		{

		}

		public bool IsTaskAssignable(string taskId)
		{
			// The rubble and sinkhole tasks are there only once a building lies destroyed.
			if (taskId == RUBBLE_TASK_ID || taskId == SINKHOLE_TASK_ID)
				return targetBuildings != null && Array.Exists(targetBuildings, building => building.isDestroyed);
			return true;
		}

		public void OnLocalTaskCompleted(string taskId)
		{

		}

		public void OnSabotageStart(string _sabotageId)
		{

		}

		public void OnSabotageStop(string _sabotageId)
		{

		}

		public void OnReconnectGame(ReconnectionData _data)
		{

		}

		public void OnReconnectLocalPlayer(ReconnectionData _data)
		{

		}

		public void OnReconnectOtherPlayers(ReconnectionData _data)
		{

		}

		public void OnPlayerJoin(PlayableEntity _joiner)
		{

		}

		public void OnPlayerQuit(PlayableEntity _leaver)
		{
			// The breath of a hawk who left goes with it.
			if (_leaver != null && atomicBreathPlayer == _leaver)
				Hawk_DestroyAtomicBreath(_leaver.UserID);
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
			// The killer is ignored. Only a death of the player holding the beam removes it.
			if (_killed != null && atomicBreathPlayer == _killed)
				Hawk_DestroyAtomicBreath(_killed.UserID);
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
			// Crushed by the monster or burnt by the hawk's breath: the body lies splattered.
			if (_killed == null || (_deathReason != EDeathReason.Special_GodzillaKill && _deathReason != EDeathReason.Special_HawkKill) || corpseSplatterPrefab == null)
				return;
			// The splatter is left in the scene with no parent, and nothing in this class removes
			// it later.
			Instantiate(corpseSplatterPrefab, _killed.transform.position, Quaternion.identity);
		}

		public void OnMapEventReceive(object[] _eventData)
		{
			// Passes the raw payload through unchanged; the registered module reads it.
			eventsModule.OnMapEventReceive(_eventData);
		}

		public override void ClosePanels(bool closeAgainAfterASecond)
		{
			// The base panels close first, then the warning panel closes instantly, whatever the
			// flag says.
			base.ClosePanels(closeAgainAfterASecond);
			if (warningTaskPanelIO != null)
				CloseTaskPanelInstantly(warningTaskPanelIO);
		}

		public void StopAllIntercoms()
		{
			// Scans the whole scene on every call.
			foreach (IntercomHandler intercom in FindObjectsOfType<IntercomHandler>())
				intercom.StopPlaying();
		}

		public override void MapSpecificRoomSoundRulesOverride(ref RoomSoundRules _roomSoundRules)
		{
			base.MapSpecificRoomSoundRulesOverride(ref _roomSoundRules);
		}

		protected override int[] MapSpecificFootstepConditions()
		{
			// On a destroyed building's ground the steps sound of rubble.
			PlayableEntity local = PlayableEntity.Instance;
			// Only the local player's position counts. The first destroyed building whose collider
			// contains it decides the result.
			if (local == null || targetBuildings == null)
				return null;
			foreach (TargetBuilding building in targetBuildings)
				if (building.isDestroyed && building.destructionCollider != null && building.destructionCollider.OverlapPoint(local.transform.position))
					return DESTROYED_BUILDING_FOOTSTEP_RANGE;
			return null;
		}

		public override void ResetPlayerAudioMixerGroup(PlayableEntity player, bool forceReset = false)
		{
			base.ResetPlayerAudioMixerGroup(player, forceReset);
		}

		public bool CanLocalPlayerSeePlayerInPassageway(PlayableEntity localPlayer, PlayableEntity player)
		{
			if (localPlayer == null || player == null)
				return false;
			// The order of the arguments is the observed player's room first, then the local
			// player's room.
			return CanLocalPlayerSeePlayerInPassageway(player.RoomName, localPlayer.RoomName);
		}

		public bool CanLocalPlayerSeePlayerInPassageway(string currentRoom, string localPlayerRoom)
		{
			// A player outside the passages is seen as usual; one inside only from the same passage.
			if (!IsPlayerInPassageWay(currentRoom))
				return true;
			// For example, if fireRoomNames holds "A" and "B": a player in "A" is visible only to
			// a local player also in "A", while a player in "C" is always visible.
			return currentRoom == localPlayerRoom;
		}

		public bool IsPlayerInPassageWay(string currentRoom)
		{
			// A null or empty room never counts as a passage.
			return !string.IsNullOrEmpty(currentRoom) && fireRoomNames != null && Array.IndexOf(fireRoomNames, currentRoom) >= 0;
		}

		public void ResetBuildings()
		{
			if (targetBuildings == null)
				return;
			foreach (TargetBuilding building in targetBuildings)
			{
				// Each building goes back to its intact objects and roof, and its interactables go
				// back to their default glow.
				building.SetBuildingDestroyedVisual(false);
				building.SetInteractablesDestroyed(false);
			}
			// Runs last, after the ruined objects are hidden, so the rubble under them is removed
			// too.
			ResetRubbleBuildings();
		}

		public void ResetRubbleBuildings()
		{
			// The rubble spawned lies under each building's after-object.
			if (targetBuildings == null)
				return;
			foreach (TargetBuilding building in targetBuildings)
			{
				if (building.buildingAfter == null) continue;
				// Matches the "Rubble " prefix that SpawnRubble gives. Destroy takes effect at the
				// end of the frame, so a SpawnRubble in the same frame still finds the old child
				// and spawns nothing.
				foreach (Transform rubble in building.buildingAfter.transform)
					if (rubble.name.StartsWith("Rubble "))
						Destroy(rubble.gameObject);
			}
		}

		public void ResetAllCarAnimators()
		{
			areCarHeadLightsOn = false;
			carHeadLightTimer = 0f;
			if (carHeadLightAnimators == null)
				return;
			foreach (Animator car in carHeadLightAnimators)
			{
				if (car == null) continue;
				// Rebind returns each animator to its default pose, and disabling it keeps the
				// headlights off until the pass in Update turns some back on.
				car.Rebind();
				car.enabled = false;
			}
		}

		public void DestroyBuilding(int targetBuildingIndex, GodzillaDestroyedBuildingType destroyedType, bool instant)
		{
			// An index out of range, an unassigned list or a building already destroyed makes the
			// call do nothing.
			if (targetBuildings == null || targetBuildingIndex < 0 || targetBuildingIndex >= targetBuildings.Length || targetBuildings[targetBuildingIndex].isDestroyed)
				return;
			targetBuildings[targetBuildingIndex].chosenDestroyedType = destroyedType;
			// Only one index is held, so completion finishes the building asked for last.
			destroyingBuildingIndex = targetBuildingIndex;
			// Not instant: the destruction animation plays and ends with OnDestructionComplete.
			if (!instant && buildingDestructionAnimator != null)
			{
				buildingDestructionAnimator.SetInteger(DESTRUCTION_ANIMATOR_TARGET_BUILDING_ID, targetBuildingIndex);
				buildingDestructionAnimator.SetBool(DESTRUCTION_ANIMATOR_DESTROYING_BOOL_ID, true);
				if (explosionAudioSource != null && explosionAudioClips != null && explosionAudioClips.Length > 0)
					explosionAudioSource.PlayOneShot(explosionAudioClips[Random.Range(0, explosionAudioClips.Length)]);
				return;
			}
			// With no destruction animator, even a non-instant destruction finishes at once.
			OnDestructionComplete();
		}

		public void SpawnRubble(int buildingIndex)
		{
			TargetBuilding building = targetBuildings[buildingIndex];
			// The enum's integer value indexes rubblePrefabs, so a type with value 2 uses
			// rubblePrefabs[2]. A missing prefab or after-object means no rubble.
			int type = (int)building.chosenDestroyedType;
			if (rubblePrefabs == null || type >= rubblePrefabs.Length || rubblePrefabs[type] == null || building.buildingAfter == null)
				return;
			// The animation's event and its end may both ask: one rubble a building.
			foreach (Transform child in building.buildingAfter.transform)
				if (child.name.StartsWith("Rubble "))
					return;
			// The rubble is parented under the after-object with its local placement kept, and
			// named after the enum value, for example "Rubble " followed by the type's name.
			GameObject rubble = Instantiate(rubblePrefabs[type], building.buildingAfter.transform, false);
			rubble.name = "Rubble " + building.chosenDestroyedType;
			AdjustRubbleInteractablePosition(buildingIndex, building.chosenDestroyedType);
		}

		public void OnDestructionComplete()
		{
			// The animation's end (or an instant destruction): the building lies in rubble.
			if (buildingDestructionAnimator != null)
				buildingDestructionAnimator.SetBool(DESTRUCTION_ANIMATOR_DESTROYING_BOOL_ID, false);
			// With no destruction pending the call returns, so a repeated completion call is
			// harmless.
			if (destroyingBuildingIndex == BLANK_BUILDING_TARGET_ID)
				return;
			TargetBuilding building = targetBuildings[destroyingBuildingIndex];
			building.SetBuildingDestroyedVisual(true);
			// The destroyed glow is set here before SpawnRubble. AdjustRubbleInteractablePosition
			// then replaces it with the rubble icon where one exists for the type.
			building.SetInteractablesDestroyed(true);
			SpawnRubble(destroyingBuildingIndex);
			if (godzillaWarningActive)
				Hawk_HideGodzillaWarning();
			// Cleared last, so the next DestroyBuilding starts fresh and any further completion
			// call returns early.
			destroyingBuildingIndex = BLANK_BUILDING_TARGET_ID;
		}

		private void AdjustRubbleInteractablePosition(int buildingIndex, GodzillaDestroyedBuildingType destroyedBuildingType)
		{
			// The building's interactables move onto the rubble of its type, with the rubble's icon.
			int type = (int)destroyedBuildingType;
			// Each array element is a struct copy, but its interactable is a reference, so moving
			// it and changing its sprite affect the real object.
			foreach (TargetBuildingInteractable item in targetBuildings[buildingIndex].interactables ?? new TargetBuildingInteractable[0])
			{
				if (item.interactable == null) continue;
				if (rubbleInteractableOffsets != null && type < rubbleInteractableOffsets.Length)
					item.interactable.transform.localPosition = rubbleInteractableOffsets[type];
				if (rubbleInteractableIcons != null && type < rubbleInteractableIcons.Length)
					item.interactable.SetGlowEffectSprite(rubbleInteractableIcons[type]);
			}
		}

		public void SetGodzillaWarning(int buildingIndex, float _startTime)
		{
			// Passing BLANK_BUILDING_TARGET_ID (-1) clears the warning but still stores the time.
			// For example, (3, 42.5) makes GetGodzillaWarningTime return 42.5, and (-1, 42.5)
			// makes it return 0.
			godzillaWarningActive = buildingIndex != BLANK_BUILDING_TARGET_ID;
			godzillaWarningTime = _startTime;
			if (warningIO != null && godzillaWarningActive)
				warningIO.SetInfo(buildingIndex, _startTime);
		}

		public float GetGodzillaWarningTime()
		{
			return godzillaWarningActive ? godzillaWarningTime : 0f;
		}

		public int GetBuildingFromRoomName(string roomName)
		{
			// A building's room is named after it in fireRoomNames (same index).
			int index = fireRoomNames != null ? Array.IndexOf(fireRoomNames, roomName) : -1;
			// For example, with fireRoomNames {"A", "B"} the room "B" gives 1. An unknown room
			// gives -1, which equals BLANK_BUILDING_TARGET_ID.
			return index >= 0 ? index : BLANK_BUILDING_TARGET_ID;
		}

		public TargetBuilding[] GetTargetBuildings()
		{
			return targetBuildings;
		}

		public bool IsBuildingDestroyed(int buildingIndex)
		{
			// Safe to call with any index: one out of range reads as not destroyed.
			return targetBuildings != null && buildingIndex >= 0 && buildingIndex < targetBuildings.Length && targetBuildings[buildingIndex].isDestroyed;
		}

		public GodzillaBuildingInfo[] GetAllBuildingInfo()
		{
			if (targetBuildings == null)
				return new GodzillaBuildingInfo[0];
			// One entry per building, at the same index.
			var infos = new GodzillaBuildingInfo[targetBuildings.Length];
			for (int i = 0; i < targetBuildings.Length; i++)
			{
				TargetBuilding building = targetBuildings[i];
				// A building with no collider gets an empty Bounds, so both its min and max are
				// the origin.
				Bounds bounds = building.destructionCollider != null ? building.destructionCollider.bounds : new Bounds();
				infos[i] = new GodzillaBuildingInfo
				{
					validDestroyedTypes = building.validDestroyedTypes,
					validAttackOrientations = building.validAttackOrientations,
					buildingAfterPosition = building.buildingAfter != null ? (Vector2)building.buildingAfter.transform.position : Vector2.zero,
					buildingBoundsMin = bounds.min,
					buildingBoundsMax = bounds.max,
					taskIds = Array.ConvertAll(building.taskPanels ?? new TaskPanelHandler[0], panel => panel != null ? panel.name : null)
				};
			}
			return infos;
		}

		public void Hawk_InitAtomicBreath(PlayableEntity player)
		{
			if (player == null || hawkAtomicBreathEffectPrefab == null)
				return;
			// Only one beam exists at a time. Initialising for a new player first destroys the
			// previous holder's beam.
			if (atomicBreathPlayer != null)
				Hawk_DestroyAtomicBreath(atomicBreathPlayer.UserID);
			atomicBreathPlayer = player;
			// The effect is parented to the player and follows it. If it has no LineRenderer, the
			// first update finds nothing and turns updating off.
			atomicBreathEffect = Instantiate(hawkAtomicBreathEffectPrefab, player.transform, false).GetComponentInChildren<LineRenderer>();
			if (atomicBreathEffect != null)
				atomicBreathEffect.startWidth = atomicBreathEffect.endWidth = 0f;
			atomicBreathRotation = CalculateAtomicBreathPlayerTargetAngle();
			atomicBreathTargetScale = 0f;
			// The beam starts at zero width and at the player's facing angle, and it stays idle
			// until Hawk_StartAtomicBreath.
			updateAtomicBreath = false;
		}

		public void Hawk_DestroyAtomicBreath(string playerId)
		{
			// An id other than the current holder's does nothing.
			if (atomicBreathPlayer == null || atomicBreathPlayer.UserID != playerId)
				return;
			if (atomicBreathEffect != null)
				Destroy(atomicBreathEffect.gameObject);
			atomicBreathEffect = null;
			atomicBreathPlayer = null;
			updateAtomicBreath = false;
		}

		public void Hawk_StartAtomicBreath(string playerId)
		{
			if (atomicBreathPlayer == null || atomicBreathPlayer.UserID != playerId)
				return;
			// The beam widens to its full width and turns with its hawk.
			atomicBreathTargetScale = ATOMIC_BREATH_WIDTH_MULTIPLIER;
			updateAtomicBreath = true;
			if (atomicBreathEffect != null)
				atomicBreathEffect.gameObject.SetActive(true);
			if (atomicBreathSound != null && atomicBreathSound.Length > 0 && explosionAudioSource != null)
				explosionAudioSource.PlayOneShot(atomicBreathSound[Random.Range(0, atomicBreathSound.Length)]);
		}

		public void Hawk_StopAtomicBreath(string playerId)
		{
			if (atomicBreathPlayer == null || atomicBreathPlayer.UserID != playerId)
				return;
			// The beam narrows to nothing; the update stops once it has.
			atomicBreathTargetScale = 0f;
		}

		private void UpdateAtomicBreath()
		{
			if (atomicBreathEffect == null || atomicBreathPlayer == null)
			{
				updateAtomicBreath = false;
				return;
			}
			float target = CalculateAtomicBreathPlayerTargetAngle();
			// The turn rate is 120 × 3 = 360 degrees a second. At 60 frames a second that is 6
			// degrees a frame, so a full flip from 0 to 180 takes about 0.5 seconds.
			atomicBreathRotation = Mathf.MoveTowardsAngle(atomicBreathRotation, target, ATOMIC_BREATH_ROTATION_SPEED * ATOMIC_BREATH_ROTATION_SENSITIVITY * Time.deltaTime);
			atomicBreathEffect.transform.localRotation = Quaternion.Euler(0f, 0f, atomicBreathRotation);
			// The width moves 7 units a second, so widening from 0 to the full width of 4 takes
			// about 0.57 seconds.
			float width = Mathf.MoveTowards(atomicBreathEffect.startWidth, atomicBreathTargetScale, ATOMIC_BREATH_SCALE_SPEED * Time.deltaTime);
			atomicBreathEffect.startWidth = atomicBreathEffect.endWidth = width;
			// Both conditions must hold, so a freshly started beam that is still at width 0 keeps
			// updating while its target is 4.
			if (width <= 0f && atomicBreathTargetScale <= 0f)
			{
				updateAtomicBreath = false;
				atomicBreathEffect.gameObject.SetActive(false);
			}
		}

		private float CalculateAtomicBreathPlayerTargetAngle()
		{
			// The beam points the way its hawk faces: right (0 degrees) or left (180).
			isAtomicFacingRight = atomicBreathPlayer == null || atomicBreathPlayer.transform.localScale.x >= 0f;
			return isAtomicFacingRight ? 0f : 180f;
		}

		public void Hawk_ShowGodzillaWarning(int buildingIndex)
		{
			// The hawk sees the building the monster will strike.
			if (warningInteractable != null)
				warningInteractable.gameObject.SetActive(true);
			if (warningIO != null)
				warningIO.SetInfo(buildingIndex, godzillaWarningActive ? godzillaWarningTime : Time.time);
		}

		public void Hawk_HideGodzillaWarning()
		{
			// Once the flag is cleared, GetGodzillaWarningTime returns 0, while warningIO keeps
			// whatever info it was last given.
			godzillaWarningActive = false;
			if (warningInteractable != null)
				warningInteractable.gameObject.SetActive(false);
		}

		public MapFeature[] GetMapFeatures()
		{
			// Always a one-element array. It holds null if no feature is assigned.
			return new MapFeature[] { godzillaMapFeature };
		}

		public void FeatureEnable(EMapFeature _feature)
		{
			this.FeatureReplicate(_feature, true);
		}

		public void FeatureDisable(EMapFeature _feature)
		{
			this.FeatureReplicate(_feature, false);
		}

		[PunRPC]
		public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
		{
			this.FeatureReplicationLocal(_feature, _isEnabled);
		}

		public BodyHandler GetSplatterCorpsePrefab()
		{
			return corpseSplatterPrefab;
		}

		public RoofHandler GetRoofs()
		{
			return roofHandler;
		}

		public SimpleRoofHandler GetSimpleRoofs()
		{
			return simpleRoofHandler;
		}

		public GodzillaMapFeature GetGodzillaMapFeature()
		{
			return godzillaMapFeature;
		}

		public ESoundSFX GetMeetingSound()
		{
			// The regular meeting and the emergency meeting return the same sound.
			return ESoundSFX.Map_Godzilla_Meeting;
		}

		public ESoundSFX GetMeetingRecordScratchSound()
		{
			return ESoundSFX.Map_Godzilla_Meeting_RecordScratch;
		}

		public ESoundSFX GetMeetingVotedSound()
		{
			return ESoundSFX.Map_Godzilla_Meeting_Voted;
		}

		public override ESoundSFX GetTaskCompleteSound()
		{
			return ESoundSFX.Map_Godzilla_Task_Complete;
		}

		public override ESoundSFX GetTaskFailSound()
		{
			return ESoundSFX.Map_Godzilla_Task_Fail;
		}

		public override ESoundSFX GetEjectionTextSound()
		{
			return ESoundSFX.Map_Godzilla_Ejection_Text;
		}

		public override ESoundSFX GetEmergencyMeetingSound()
		{
			return ESoundSFX.Map_Godzilla_Meeting;
		}

		public override ESoundSFX GetEmergencySoundLoop()
		{
			return ESoundSFX.Game_EmergencyLoop_Base;
		}

		public override ESoundSFX GetLightsOnSound()
		{
			return ESoundSFX.Game_Lights_Base_On;
		}

		public override ESoundSFX GetLightsOffSound()
		{
			return ESoundSFX.Map_Godzilla_Sabotage;
		}

		public ESoundSFX GetDoorOpenSound()
		{
			return ESoundSFX.Map_Godzilla_Door_Open;
		}

		public ESoundSFX GetDoorCloseSound()
		{
			return ESoundSFX.Map_Godzilla_Door_Close;
		}

		public GodzillaManager()
		{
		}

		/// <summary>
		/// These two ids are the tasks that IsTaskAssignable holds back until a building is
		/// destroyed.
		/// </summary>
		public const string RUBBLE_TASK_ID = "rubble";

		private const string SINKHOLE_TASK_ID = "sinkhole";

		private const float ATOMIC_BREATH_ROTATION_SPEED = 120f;

		private const float ATOMIC_BREATH_ROTATION_SENSITIVITY = 3f;

		private const float ATOMIC_BREATH_SCALE_SPEED = 7f;

		private const float ATOMIC_BREATH_SOUND_LOOP_DELAY = 1f;

		/// <summary>
		/// The full width the beam widens to when started.
		/// </summary>
		private const float ATOMIC_BREATH_WIDTH_MULTIPLIER = 4f;

		/// <summary>
		/// These names must match the destruction animator's parameters, because DestroyBuilding
		/// and OnDestructionComplete set them by string.
		/// </summary>
		private const string DESTRUCTION_ANIMATOR_TARGET_BUILDING_ID = "TargetBuildingId";

		private const string DESTRUCTION_ANIMATOR_DESTROYING_BOOL_ID = "isDestroying";

		/// <summary>
		/// Also the value GetBuildingFromRoomName returns for an unknown room.
		/// </summary>
		public const int BLANK_BUILDING_TARGET_ID = -1;

		private const float CAR_ANIMATOR_STAGGER_TIME = 6f;

		private const byte CAR_ANIMATOR_CHANCE_TO_TURN_ON = 30;

		private readonly int[] DESTROYED_BUILDING_FOOTSTEP_RANGE;

		private readonly GodzillaConnectRooms[] connectedRooms;

		/// <summary>
		/// Index i names building i's room for GetBuildingFromRoomName. The same list also decides
		/// who counts as being in a passage.
		/// </summary>
		public readonly string[] fireRoomNames;

		private GodzillaEvents eventsModule;

		/// <summary>The building whose destruction is under way (its animation playing); BLANK_BUILDING_TARGET_ID when none.</summary>
		private int destroyingBuildingIndex = BLANK_BUILDING_TARGET_ID;

		[SerializeField]
		[Separator("Prefabs", true)]
		private BodyHandler corpseSplatterPrefab;

		[SerializeField]
		[Separator("Map Handlers", true)]
		private RoofHandler roofHandler;

		[SerializeField]
		private SimpleRoofHandler simpleRoofHandler;

		[SerializeField]
		private GodzillaMapFeature godzillaMapFeature;

		[Separator("Sabotages", true)]
		public const string LITTER_TASK_ID = "G_CleanUpLitter";

		[SerializeField]
		private LitterPickup[] litterPrefabs;

		[SerializeField]
		private Transform[] litterSpawns;

		[SerializeField]
		[Separator("Destruction", true)]
		private Animator buildingDestructionAnimator;

		[SerializeField]
		private AudioSource explosionAudioSource;

		[SerializeField]
		private AudioClip[] explosionAudioClips;

		[SerializeField]
		private TargetBuilding[] targetBuildings;

		[SerializeField]
		private GameObject[] rubblePrefabs;

		[SerializeField]
		private Sprite[] rubbleInteractableIcons;

		[SerializeField]
		private Vector2[] rubbleInteractableOffsets;

		[SerializeField]
		private Animator[] carHeadLightAnimators;

		/// <summary>
		/// Together with godzillaWarningTime this decides what GetGodzillaWarningTime returns.
		/// Hiding the warning or destroying a building clears it.
		/// </summary>
		private bool godzillaWarningActive;

		private float godzillaWarningTime;

		private bool areCarHeadLightsOn;

		private float carHeadLightTimer;

		[SerializeField]
		[Separator("Interactables", true)]
		private GodzillaWarning_IO warningIO;

		[SerializeField]
		private TaskPanelHandler warningTaskPanelIO;

		[SerializeField]
		private Interactable warningInteractable;

		[SerializeField]
		private Telescope_IO telescopeIO;

		[SerializeField]
		private Interactable telescopeInteractable;

		[SerializeField]
		[Separator("Hawk", true)]
		private GameObject hawkAtomicBreathEffectPrefab;

		[SerializeField]
		private AudioClip[] atomicBreathSound;

		/// <summary>
		/// The single beam holder. Every Hawk_ call compares the given id with this player's
		/// UserID.
		/// </summary>
		private PlayableEntity atomicBreathPlayer;

		private LineRenderer atomicBreathEffect;

		private float atomicBreathRotation;

		private bool isAtomicFacingRight;

		/// <summary>
		/// 4 while the beam is active and 0 once it is stopped. UpdateAtomicBreath moves the width
		/// toward it.
		/// </summary>
		private float atomicBreathTargetScale;

		private bool updateAtomicBreath;

		[Serializable]
		public struct TargetBuildingRoof
		{
			public void SetRoof(bool _isDestroyed)
			{
				if (roof == null)
					return;
				// State 0 is intact and 1 is destroyed. Each array is applied only if it has that
				// index, so a one-entry array leaves the destroyed state unchanged.
				int state = _isDestroyed ? 1 : 0;
				if (roofSprites != null && state < roofSprites.Length)
					roof.SwitchRoofSprite(roofSprites[state]);
				if (roofPositions != null && state < roofPositions.Length)
					roof.transform.localPosition = roofPositions[state];
				if (losPositions != null && state < losPositions.Length)
					roof.SetLOSPosition(losPositions[state]);
			}

			public Roof roof;

			public Sprite[] roofSprites;

			public Vector2[] roofPositions;

			public Vector2[] losPositions;
		}

		[Serializable]
		public struct TargetBuildingInteractable
		{
			public void OnDestruction(bool _isDestroyed)
			{
				// Sets the plain destroyed sprite. AdjustRubbleInteractablePosition may replace it
				// with a rubble icon afterwards.
				if (interactable != null)
					interactable.SetGlowEffectSprite(_isDestroyed ? destroyedGlowSprite : defaultGlowSprite);
			}

			public Interactable interactable;

			public Sprite defaultGlowSprite;

			public Sprite destroyedGlowSprite;
		}

		[Serializable]
		public class TargetBuilding
		{
			public void SetBuildingDestroyedVisual(bool _isDestroyed)
			{
				// This flag drives IsTaskAssignable, the guard in DestroyBuilding and the footstep
				// check.
				isDestroyed = _isDestroyed;
				if (buildingBefore != null) buildingBefore.SetActive(!_isDestroyed);
				if (buildingAfter != null) buildingAfter.SetActive(_isDestroyed);
				if (objectsToDisableOnDestroy != null) objectsToDisableOnDestroy.SetActive(!_isDestroyed);
				// The roof is a struct, so it is never null, and SetRoof checks its own Roof.
				roof.SetRoof(_isDestroyed);
			}

			public void SetInteractablesDestroyed(bool _isDestroyed)
			{
				foreach (TargetBuildingInteractable item in interactables ?? new TargetBuildingInteractable[0])
					item.OnDestruction(_isDestroyed);
				if (emergencySwitch != null)
					emergencySwitch.OnDestruction(_isDestroyed);
			}

			public TargetBuilding()
			{
			}

			public GodzillaDestroyedBuildingType[] validDestroyedTypes;

			public GodzillaAttackOrientation[] validAttackOrientations;

			/// <summary>
			/// Not kept with the scene. It is set at runtime by DestroyBuilding and read by
			/// SpawnRubble.
			/// </summary>
			[NonSerialized]
			public GodzillaDestroyedBuildingType chosenDestroyedType;

			[NonSerialized]
			public GodzillaAttackOrientation chosenAttackOrientation;

			public GameObject buildingBefore;

			public GameObject buildingAfter;

			public GameObject objectsToDisableOnDestroy;

			public TargetBuildingRoof roof;

			public Collider2D destructionCollider;

			public TaskPanelHandler[] taskPanels;

			public TargetBuildingInteractable[] interactables;

			public EmergencySwitch emergencySwitch;

			/// <summary>
			/// Still serialized but hidden in the inspector. SetBuildingDestroyedVisual sets it.
			/// </summary>
			[HideInInspector]
			public bool isDestroyed;
		}
	}
}
