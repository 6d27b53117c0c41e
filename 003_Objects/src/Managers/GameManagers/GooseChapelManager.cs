/*
 * Serves the Goose Chapel map through the map interfaces. It hands out its roof, smog and jail
 * handlers, returns fixed Map1 sound ids, and forwards map events to a GooseChapelEvents module
 * that it registers on load. Apart from OnMapLoad, the lifecycle, round, meeting, task, sabotage,
 * reconnect and player hooks have empty bodies, and every task counts as assignable. The static
 * Instance and HasInstance read the shared GameplayMapManager.Instance and narrow it to this type.
 */
using Assets.Scripts.Managers.ConnectionManagers;
using UnityEngine;
using Handlers;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;
using Objects;

namespace Managers.GameManagers
{
	public class GooseChapelManager : GameplayMapManager
		, IMap
		, IMapWithRounds
		, IMapWithTasks
		, IMapWithMeetings
		, IMapWithSabotages
		, IMapHasRoofs
		, IMapHasSmog
		, IMapHasJail
		, IMapHasDoors
		, IMapHasVents
	{
		/// <summary>
		/// Registered when the map loads (OnMapLoad), before any event arrives.
		/// </summary>
		GooseChapelEvents eventsModule;
		
		#region Private Vars

		/// <summary>
		/// Inspector-assigned references that the getters below return as they are, so they are
		/// null if left unset.
		/// </summary>
		[SeparatorAttribute("Map Handlers", true)]
		[SerializeField] RoofHandler roofHandler;
		[SerializeField] SmogHandler smogHandler;
		[SerializeField] JailHandler jailHandler;

		#endregion

		#region Instance

		/// <summary>
		/// True only while the shared map manager instance is this map's manager.
		/// </summary>
		public static bool HasInstance => GameplayMapManager.Instance is GooseChapelManager;

		public static GooseChapelManager Instance
		{
			get
			{
				// Yields null on any other map, so callers check for null or test HasInstance
				// first.
				return GameplayMapManager.Instance is GooseChapelManager instance ? instance : null;
			}
		}

		#endregion

		#region Methods

		#region IMap Methods

		/// <summary>The map loads: its events module is registered, so the room's map events reach it.</summary>
		public void OnMapLoad()
		{
			// A direct cast, so it throws if the registry returns a module of another type.
			eventsModule = (GooseChapelEvents)MapEventManager.RegisterEventModule(typeof(GooseChapelEvents), this);
		}

		/// <summary>
		/// The map keeps no per-phase state, so these hooks have nothing to do.
		/// </summary>
		public void OnMapUnload()
		{
		}

		public void OnMapStart()
		{
		}

		public void OnMapStop()
		{
		}

		#endregion

		#region IMapWithRounds Methods

		public void OnRoundStart(bool _isFirstRound)
		{
		}

		public void OnRoundStop()
		{
		}

		#endregion

		#region IMapWithMeetings Methods

		public void OnMeetingStart()
		{
		}

		public void OnMeetingStop()
		{
		}

		#endregion

		#region IMapWithTasks Methods

		public void OnLocalTaskAssign(GameTask taskId)
		{
		}

		public bool IsTaskAssignable(string taskId)
		{
			// No task is withheld on this map, whatever the id.
			return true;
		}

		public void OnLocalTaskCompleted(string taskId)
		{
		}

		#endregion

		#region IMapWithSabotages Methods

		public void OnSabotageStart(string _sabotageId)
		{
		}

		public void OnSabotageStop(string _sabotageId)
		{
		}

		#endregion

		#region IMapManager Methods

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
		}

		public void OnPlayerDeath(bool _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
		{
		}

		public void OnPlayerSpecialDeath(PlayableEntity _killed, EDeathReason _deathReason)
		{
		}

		#endregion

		#region Events

		public void OnMapEventReceive(object[] _eventData)
		{
			// The first element of the event data is the event id, so an empty array throws here.
			EGooseChapelEvent mapEvent = (EGooseChapelEvent)_eventData[0];
			// Only ids greater than GooseChapelEventsCount are dropped, so the count value itself
			// still passes through.
			if (mapEvent > EGooseChapelEvent.GooseChapelEventsCount)
				return;

			// The whole array, id included, goes to the module set in OnMapLoad. If an event
			// arrives before that call, eventsModule is still null.
			eventsModule.OnMapEventReceive(_eventData);
		}

		#endregion

		#region IMapHasRoofs Methods

		public RoofHandler GetRoofs()
		{
			return roofHandler;
		}

		#endregion

		#region IMapHasSmog Methods

		public SmogHandler GetSmog()
		{
			return smogHandler;
		}

		#endregion

		#region IMapHasJail Methods

		public JailHandler GetJail()
		{
			return jailHandler;
		}

		/// <summary>
		/// Like every sound getter in this class, this returns a fixed Map1 sound id.
		/// </summary>
		public ESoundSFX GetJailSound()
		{
			return ESoundSFX.Map1_Jail;
		}

		#endregion

		#region IMapDoors Interface

		public ESoundSFX GetMeetingSound()
		{
			return ESoundSFX.Map1_Meeting;
		}

		public ESoundSFX GetMeetingVotedSound()
		{
			return ESoundSFX.Map1_MeetingVoted;
		}

		public ESoundSFX GetMeetingRecordScratchSound()
		{
			return ESoundSFX.Map1_MeetingRecordScratch;
		}

		public ESoundSFX GetDoorOpenSound()
		{
			return ESoundSFX.Map1_DoorOpen;
		}

		public ESoundSFX GetDoorCloseSound()
		{
			return ESoundSFX.Map1_DoorClose;
		}

		public ESoundSFX GetVentSound()
		{
			return ESoundSFX.Map1_Vent;
		}

		public ESoundSFX GetVentTransferSound()
		{
			return ESoundSFX.Map1_VentTransfer;
		}

		#endregion

		#region IMapHasManagerSounds Interface

		/// <summary>
		/// These override the base manager's sound getters with the same Map1 sound set.
		/// </summary>
		public override ESoundSFX GetLightsOnSound()
		{
			return ESoundSFX.Map1_LightsOn;
		}

		public override ESoundSFX GetLightsOffSound()
		{
			return ESoundSFX.Map1_LightsOff;
		}

		public override ESoundSFX GetTaskCompleteSound()
		{
			return ESoundSFX.Map1_TaskComplete;
		}

		public override ESoundSFX GetTaskFailSound()
		{
			return ESoundSFX.Map1_TaskFail;
		}

		public override ESoundSFX GetEjectionTextSound()
		{
			return ESoundSFX.Map1_EjectionText;
		}

		public override ESoundSFX GetEmergencyMeetingSound()
		{
			return ESoundSFX.Map1_Emergency;
		}

		public override ESoundSFX GetEmergencySoundLoop()
		{
			return ESoundSFX.Map1_EmergencySoundLoop;
		}

		#endregion


		#endregion
	}
}
