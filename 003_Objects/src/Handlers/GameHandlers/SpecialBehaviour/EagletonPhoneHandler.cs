/*
 * Tracks which player holds each of the map's phones and controls when the phones accept input.
 * Map start, round start and respawn clear the per-phone user slots, reset every phone and open
 * input for five seconds. Game end, meetings and death close input. A local pick-up or hang-up is
 * sent as a buffered RPC carrying phone index, player id, location and a picked-up flag, and
 * SET_USERS_IN_PHONE events reach SetUsersInPhone through OnEvent. Picking up also recomputes
 * whether the emergency panel may act, and any device or input-mode change shuts off interaction
 * on every phone.
 */
using System;
using System.Linq;
using System.Reflection;
using Beebyte.Obfuscator;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using UnityEngine;
using Managers;
using Managers.GameManagers;

namespace Handlers.GameHandlers.SpecialBehaviour
{
	public partial class EagletonPhoneHandler : MonoBehaviour
	{
		/// <summary>
		/// The subscriptions made here are removed in OnDestroy with the same method groups, so a
		/// destroyed handler is not called back.
		/// </summary>
		protected void Awake()
		{
			Services.Options.OnDeviceChanged += this.HandleDeviceChanged;
			Services.Options.OnInputSwitched += this.HandleInputSwitched;
		}

		protected void OnDestroy()
		{
			Services.Options.OnDeviceChanged -= this.HandleDeviceChanged;
			Services.Options.OnInputSwitched -= this.HandleInputSwitched;
		}

		private void HandleDeviceChanged(DeviceType t)
		{
			this.DisableAllPhoneInteraction();
		}

		private void HandleInputSwitched(bool m)
		{
			this.DisableAllPhoneInteraction();
		}

		/// <summary>
		/// Returns quietly when no phones array is set, so a device or input change can arrive at
		/// any time.
		/// </summary>
		private void DisableAllPhoneInteraction()
		{
			if (this.phones == null)
			{
				return;
			}
			foreach (PhoneIO phoneIO in this.phones)
			{
				phoneIO.DisableInteraction();
			}
		}

		private void Start()
		{
			Main.GetService<MapEventsService>().Register(this);
		}

		public void OnMapStart()
		{
			this.ActivatePhones(true, true);
		}

		public void StartRound()
		{
			this.ActivatePhones(true, true);
		}

		public void EndGame()
		{
			this.ActivatePhones(false, false);
		}

		public void OnMeetingStart()
		{
			this.ActivatePhones(false, false);
		}

		public void OnDeath()
		{
			this.ActivatePhones(false, false);
		}

		public void OnRespawn()
		{
			this.ActivatePhones(true, true);
		}

		/// <summary>
		/// With firstCall set, usersInPhone is reallocated with one empty slot per phone and each
		/// phone is reset before input opens. Until this first runs, usersInPhone is null and
		/// SetUsersInPhone ignores events. True gives a 5 second input window and false passes 0
		/// seconds; the closing paths pass firstCall false, so the slots survive meetings and
		/// death.
		/// </summary>
		private void ActivatePhones(bool active, bool firstCall = false)
		{
			if (firstCall)
			{
				this.usersInPhone = new string[this.phones.Length];
				foreach (PhoneIO phoneIO in this.phones)
				{
					phoneIO.Reset();
				}
			}
			foreach (PhoneIO phoneIO2 in this.phones)
			{
				phoneIO2.EnableInputForSeconds(active ? 5f : 0f);
			}
		}

		/// <summary>
		/// Reads args by position: [0] phone index, [1] player id, [2] location, [3] picked-up
		/// flag, in the order that SendPickUpPhoneEvent and SendHangUpPhoneEvent build them.
		/// </summary>
		private void SetUsersInPhone(object[] args)
		{
			if (!GameManager.IsMapEventValid(args))
			{
				return;
			}
			bool pickedUp = (bool)args[3];
			string playerID = (string)args[1];
			string location = (string)args[2];
			// The sender boxes the index as a byte, so a direct (int) unbox would throw;
			// Convert.ToInt32 accepts any boxed number.
			int phoneIndex = Convert.ToInt32(args[0]);
			// Drops indices that are out of range and events that arrive before ActivatePhones has
			// allocated the slots.
			if (this.usersInPhone == null || this.phones == null || phoneIndex < 0 || phoneIndex >= this.usersInPhone.Length || phoneIndex >= this.phones.Length)
			{
				return;
			}
			this.usersInPhone[phoneIndex] = (pickedUp ? playerID : string.Empty);
			string[] users = this.usersInPhone;
			// Any occupied slot ends the method early, so interaction is disabled only once every
			// slot is empty, and only on the phone just updated. Example: with slots ["a","",""],
			// a hang-up on phone 0 empties slot 0, the loop finds nothing, and phones[0] is
			// disabled.
			for (int i = 0; i < users.Length; i++)
			{
				if (!string.IsNullOrEmpty(users[i]))
				{
					return;
				}
			}
			this.phones[phoneIndex].DisableInteraction();
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public void SendPickUpPhoneEvent(string location)
		{
			// The emergency condition is recomputed before the role check, so it also updates for
			// players whose previous role blocks phone events.
			this.UpdateEmergencyCondition(PlayerManager.LocalEntity);
			if (!this.rolesThatDisablePhones.Contains(PlayerManager.LocalEntity.Role.PreviousRole))
			{
				// location is parsed case-insensitively into a PhoneIO.ECall, and the first phone
				// with that call location gives the index. An unknown name makes Enum.Parse throw,
				// and no matching phone makes First throw. The byte cast limits usable indices to
				// 0–255.
				byte phoneIndex = (byte)Array.IndexOf<PhoneIO>(this.phones, this.phones.First((PhoneIO el) => el.GetCallLocation == (PhoneIO.ECall)Enum.Parse(typeof(PhoneIO.ECall), location, true)));
				// AllBuffered lets players who join later receive the same pick-up state.
				PhotonView.Get(this).RPC("SetUsersInPhoneRPC", RpcTarget.AllBuffered, new object[]
				{
					phoneIndex,
					PlayerManager.LocalEntity.Data.UPlayerId.PlayerId,
					location,
					true
				});
			}
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public void SendHangUpPhoneEvent(string location)
		{
			// Unlike pick-up, hang-up leaves the emergency condition untouched.
			if (this.rolesThatDisablePhones.Contains(PlayerManager.LocalEntity.Role.PreviousRole))
			{
				return;
			}
			byte phoneIndex = (byte)Array.IndexOf<PhoneIO>(this.phones, this.phones.First((PhoneIO el) => el.GetCallLocation == (PhoneIO.ECall)Enum.Parse(typeof(PhoneIO.ECall), location, true)));
			PhotonView.Get(this).RPC("SetUsersInPhoneRPC", RpcTarget.AllBuffered, new object[]
			{
				phoneIndex,
				PlayerManager.LocalEntity.Data.UPlayerId.PlayerId,
				location,
				false
			});
		}

		[Obfuscation(Exclude = false)]
		[ReplaceLiteralsWithName]
		public bool OnEvent(EEagletonEvent mapEvent, object[] eventArgs)
		{
			if (mapEvent != EEagletonEvent.SET_USERS_IN_PHONE)
			{
				return false;
			}
			this.SetUsersInPhone(eventArgs);
			return true;
		}

		/// <summary>
		/// The panel may act only when all four parts hold. First, the player has no visor, or the
		/// local role is human, or the player is a ghost. Second, the player is fake or a mirage is
		/// being faked. Third, the player list has at least one confirmed-human fake. Fourth, the
		/// number of alive, ready humans is not 1. Example: a fake player with no visor, one
		/// confirmed fake and three alive humans gives true; the same with one alive human gives
		/// false.
		/// </summary>
		private void UpdateEmergencyCondition(PlayableEntity player)
		{
			EmergencyPanelHandler emergencyPanelHandler = HUDController.Instance.EmergencyPanelHandler;
			bool hasFakes = PlayerManager.PlayerList.Any(rte => rte.Value.IsConfirmedHuman && rte.Value.IsFake);
			bool right = player.IsFake || MirageManager.Instance.IsFakingMirage;
			bool hasVisor = player.Role.HasVisor;
			bool realHumansInGame = PlayerManager.GetAllHumanReadyAlive(default(RoleType[])).Length != 1;
			bool isReal = PlayerManager.LocalEntity.Role.IsHuman || player.IsGhost;
			bool left = !hasVisor || isReal;
			// The log repeats the computation and adds the raw counts behind hasFakes and
			// realHumansInGame.
			Services.Logger.Debug(string.Format("{0}executeCondition = {1} - hasFakes = {2}({3}) - isFakingMirage = {4}({5}) - hasVisor = {6} - realHumansInGame = {7}({8}) - isReal = {9}", new object[]
			{
				"[EagletonPhoneHandler UpdateEmergencyCondition] ",
				left && right && hasFakes && realHumansInGame,
				hasFakes,
				PlayerManager.PlayerList.Count(rte => rte.Value.IsConfirmedHuman && rte.Value.IsFake),
				right,
				MirageManager.Instance.IsFakingMirage,
				hasVisor,
				realHumansInGame,
				PlayerManager.GetAllHumanReadyAlive(default(RoleType[])).Length,
				isReal
			}));
			emergencyPanelHandler.executeCondition = left && right && hasFakes && realHumansInGame;
		}

		/// <summary>
		/// Checked against the local player's previous role, not the current one.
		/// </summary>
		[SerializeField]
		private RoleType[] rolesThatDisablePhones;

		[SerializeField]
		private PhoneIO[] phones;

		/// <summary>
		/// One slot per phone, holding a player id or an empty string.
		/// </summary>
		private string[] usersInPhone;
	}
}
