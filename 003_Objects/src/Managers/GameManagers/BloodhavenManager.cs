/*
 * Runs the Bloodhaven map on top of GameplayMapManager. On load it registers a BloodhavenEvents
 * module and sets the features for the mode, and from then on it forwards every received map event
 * to that module. Most lifecycle hooks are empty. What it does itself is attach the local player's
 * marker to the mini map, play a short crow transformation effect, expose its roof, day-and-night
 * and mini-map handlers, and name the sounds for meetings, doors, lights and tasks. Every feature
 * request falls through to the shared local enable, disable and replication paths.
 */
namespace Managers.GameManagers;

using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Managers.ConnectionManagers;
using Objects;
using TMPro;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Photon.Pun;
using Photon.Realtime;
using Handlers.PrefabAttachedHandlers;
using UnityEngine;

public class BloodhavenManager : GameplayMapManager, IMap, IMapWithRounds, IMapWithTasks, IMapWithMeetings, IMapWithSabotages, IMapHasRoofs,
	IMapHasSimpleRoofs, IMapHasDoors, IMapHasDayAndNight, IMapWithFeatures
{
	/// <summary>
	/// Only OnMapLoad sets this, and OnMapEventReceive dereferences it, so an event that arrives
	/// before load throws NullReferenceException.
	/// </summary>
	private BloodhavenEvents eventsModule;

	#region Map Handlers

	[Separator("Map Handlers")]
	[SerializeField] private DayAndNightMapFeature dayAndNightMapFeature;
	public RoofHandler roofHandler;
	public SimpleRoofHandler simpleRoofHandler;

	#endregion

	#region Misc

	[Header("Misc")]
	[SerializeField] private GameObject crowTransformationPrefab;
	/// <summary>
	/// Public, static and mutable, so a change made anywhere applies to every use of the crow
	/// clothing identifier.
	/// </summary>
	public static string CROW_CLOTHING_ID = "Clothing_031";
	public static float CROW_TRANSFORMATION_DURATION = 0.5f;
	private UIButton UIMiniMap;
	private BloodhavenUIMapHandler UIMiniMapHandler;

	#endregion

	#region Singleton

	/// <summary>
	/// Relies on Unity's object truth test, so this is false when no manager exists, when the
	/// active manager belongs to another map, or when it has been destroyed.
	/// </summary>
	public static bool HasInstance => Instance;
	/// <summary>
	/// Hides the base Instance, and the as cast yields null whenever the active map manager is not
	/// a BloodhavenManager.
	/// </summary>
	public new static BloodhavenManager Instance => GameplayMapManager.Instance as BloodhavenManager;
	#endregion

	/// <summary>The map loads: its events module is registered, and the master sets its features as the mode plays them.</summary>
	public void OnMapLoad()
	{
		// Must run before any map event is forwarded, because OnMapEventReceive calls into the
		// module returned here.
		eventsModule = (BloodhavenEvents)MapEventManager.RegisterEventModule(typeof(BloodhavenEvents), this);
		this.SetFeaturesOfMode();
	}
	public void OnMapUnload() { }

	public void OnMapStart() { }
	public void OnMapStop() { }
	public void OnRoundStart(bool _isFirstRound) { }
	public void OnRoundStop() { }
	public void OnMeetingStart() { }
	public void OnMeetingStop() { }
	public void OnLocalTaskAssign(GameTask taskId) { }
	/// <summary>
	/// Every task of the map can be handed out.
	/// </summary>
	public bool IsTaskAssignable(string taskId) => true;
	public void OnLocalTaskCompleted(string taskId) { }
	public void OnSabotageStart(string _sabotageId) { }
	public void OnSabotageStop(string _sabotageId) { }
	public void OnReconnectGame(ReconnectionData _data) { }
	public void OnReconnectLocalPlayer(ReconnectionData _data) { }
	public void OnReconnectOtherPlayers(ReconnectionData _data) { }
	public void OnPlayerJoin(PlayableEntity _joiner) { }
	public void OnPlayerQuit(PlayableEntity _leaver) { }
	public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed) { }
	public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason) { }

	#region Events

	public void OnMapEventReceive(object[] _eventData) => eventsModule.OnMapEventReceive(_eventData);

	#endregion

	#region Mini Map

	/// <summary>
	/// Use this function to assign the Reference.Player transform to the UIMiniMapHandler
	/// </summary>
	public void GatherMiniMapReferences()
	{
		// Scans every playable entity and reparents the marker for each local one. With several
		// local entities the last one wins, and with none the marker stays where it was.
		// UIMiniMapHandler must already be set or this throws.
		foreach (var playable in EntityManager.Instance.PlayableEntitys)
		{
			if (playable.IsLocal)
			{
				UIMiniMapHandler.miniMapPlayerObject.transform.SetParent(playable.BodyPartHandler.GetBodyPart(BodyPartType.Core).transform);
				// Zeroing the local position after reparenting puts the marker exactly on the core
				// body part, so it follows that part from then on.
				UIMiniMapHandler.miniMapPlayerObject.transform.localPosition = Vector3.zero;
			}
		}
	}

	#endregion

	/// <summary>
	/// Generate the special crow transform effect inside of the prefab.
	/// </summary>
	public void GenerateCrowTransformEffect(PlayableEntity player)
	{
		// With no prefab assigned, the call does nothing.
		if (crowTransformationPrefab == null)
			return;

		GameObject effect = Instantiate(this.crowTransformationPrefab, player.transform, true);
		var children = effect.GetComponentsInChildren<Transform>();
		foreach (Transform child in children)
		{
			// Counters the player's scale on every transform, including the effect root, since
			// GetComponentsInChildren returns it too. With a player x scale of 2, a child at local
			// scale 1 becomes 0.5. Only the x axis is read, so an uneven player scale is not
			// matched axis by axis.
			child.localScale = child.localScale * (1 / player.transform.localScale.x);
		}

		// Places the effect half a unit below the player's origin in the player's local space.
		effect.transform.localPosition = new Vector3(0, -0.5f, 0);
		// The coroutine runs on this manager, so the effect is destroyed two seconds later only
		// while the manager stays active.
		StartCoroutine(DestroyEffect());
		return;

		IEnumerator DestroyEffect()
		{
			yield return new WaitForSeconds(2);
			Destroy(effect);
			yield break;
		}
	}

	#region Features

	/// <summary>The map's one feature, the day and night cycle (a null entry while unset).</summary>
	public MapFeature[] GetMapFeatures()
	{
		return new MapFeature[] { dayAndNightMapFeature };
	}

	public void FeatureEnable(EMapFeature _feature)
	{
		// The switch has only a default arm, so every feature goes to the shared local enable
		// path. Disable and replication below work the same way.
		switch (_feature)
		{
			default:
				this.FeatureEnableLocal(_feature);
				break;
		}
	}

	public void FeatureDisable(EMapFeature _feature)
	{
		switch (_feature)
		{
			default:
				this.FeatureDisableLocal(_feature);
				break;
		}
	}

	public void FeatureReplication(EMapFeature _feature, bool _isEnabled)
	{
		switch (_feature)
		{
			default:
				this.FeatureReplicationLocal(_feature, _isEnabled);
				break;
		}
	}

	#endregion

	#region Interface Handling

	public RoofHandler GetRoofs() => this.roofHandler;
	public SimpleRoofHandler GetSimpleRoofs() => this.simpleRoofHandler;
	public DayAndNightMapFeature GetDayNightCycle() => this.dayAndNightMapFeature;
	public BloodhavenUIMapHandler GetUIMiniMapHandler() => this.UIMiniMapHandler;

	#endregion

	#region General Sounds

	/// <summary>
	/// The meeting, record scratch and voted cues all return the same meeting sound, as do the
	/// ejection text and emergency meeting cues further down.
	/// </summary>
	public ESoundSFX GetMeetingSound() { return ESoundSFX.BloodHaven_Meeting; }
	public ESoundSFX GetMeetingRecordScratchSound() { return ESoundSFX.BloodHaven_Meeting; }
	public ESoundSFX GetMeetingVotedSound() { return ESoundSFX.BloodHaven_Meeting; }

	public ESoundSFX GetDoorOpenSound() { return ESoundSFX.BloodHaven_Door_Open; }
	public ESoundSFX GetDoorCloseSound() { return ESoundSFX.BloodHaven_Door_Close; }

	public override ESoundSFX GetLightsOnSound() { return ESoundSFX.BloodHaven_Lights_S_On; }
	public override ESoundSFX GetLightsOffSound() { return ESoundSFX.BloodHaven_Lights_S_Off; }

	public override ESoundSFX GetTaskCompleteSound() { return ESoundSFX.BloodHaven_Task_Complete; }
	public override ESoundSFX GetTaskFailSound() { return ESoundSFX.BloodHaven_Task_Fail; }

	public override ESoundSFX GetEjectionTextSound() { return ESoundSFX.BloodHaven_Meeting; }
	public override ESoundSFX GetEmergencyMeetingSound() { return ESoundSFX.BloodHaven_Meeting; }
	/// <summary>
	/// The emergency loop is the shared sound rather than a Bloodhaven one.
	/// </summary>
	public override ESoundSFX GetEmergencySoundLoop() { return ESoundSFX.Emergency_Loop; }

	#endregion
}
