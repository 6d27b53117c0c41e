/*
 * Lets a Goose hide while standing in a flower bed, trellis or bench area, using a use button
 * created with a cooldown of 20 and a maximum duration of 20. A click in such an area hides the
 * player, its leader and its followers (by RPC on the server, by command from a client) and
 * registers an ability entry. The button's OnHideReady callback unhides them the same way.
 * buttonState returns to Ready, with the button unlocked, from Update and from the hunt-start
 * event. OnDestroy removes the hunt subscription and the button.
 */
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Survivalist)]
	public partial class Survivalist : Goose
	{
		enum HideButtonState { Ready, Hidden, CoolingDown }

		/// <summary>
		/// Both values are passed to CreateUseButton, and the button decides their units.
		/// </summary>
		private const byte HIDE_COOLDOWN = 20;
		private const byte HIDE_MAX_DURATION = 20;
		private UICooldownButton hideButton;
		private HideButtonState buttonState = HideButtonState.Ready;

		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override int Difficulty { get { return FACTION_1_DIFFICULTY; } }

		public override void Start()
		{
			base.Start();
			hideButton = Player.Entity.CreateUseButton(0,
				() => { OnHideClick(); }, Locale.Get(ButtonSurvivalistHideLabel),
				OnHideReady, HIDE_COOLDOWN, HIDE_MAX_DURATION
			);

			if (isLocalPlayer)
			{
				PlayerEvents.OnHuntStart += OnHuntStart;
			}
		}

		public override void Update()
		{
			base.Update();
			// Each frame where CanUseAbility is true, a non-Ready state goes back to Ready and the
			// button unlocks. The state check stops Unlock from repeating every frame.
			if (Player.CanUseAbility && buttonState != HideButtonState.Ready)
			{
				buttonState = HideButtonState.Ready;
				hideButton.Unlock();
			}
		}

		public override void OnDestroy()
		{
			if (isLocalPlayer)
			{
				PlayerEvents.OnHuntStart -= OnHuntStart;
			}
			hideButton.RemoveButton();
			hideButton = null;
			base.OnDestroy();
		}

		private void OnHuntStart(string huntId)
		{
			// At a hunt start the button is unlocked and reset, whatever its current state.
			buttonState = HideButtonState.Ready;
			hideButton.Unlock();
			hideButton.ResetButton();
		}

		private void OnHideClick()
		{
			// The current map area decides the outcome. Any other area shows a message and an
			// error, and leaves the button ready.
			if (MapHandler.CurrentAreaType == Area_Types.Flower_Bed ||
			    MapHandler.CurrentAreaType == Area_Types.Trellis ||
			    MapHandler.CurrentAreaType == Area_Types.Bench)
			{
				// The server calls RpcHide directly and hides the leader and followers itself. A
				// client sends CmdHide instead.
				if (isServer)
				{
					RpcHide(true);
					if (Player.PlayerController.Entity.Leader != null)
					{
						Player.PlayerController.Entity.Leader.AnimationController.RpcHide(true);
					}

					// Only the first follower controller's list is walked, so at least one
					// controller must exist or the indexer throws.
					foreach (FlightBasedEntity flightBasedEntity in Player.PlayerController.Entity
						         .FollowerControllers[0].FollowersList)
					{
						flightBasedEntity.AnimationController.RpcHide(true);
					}
				}
				else
				{
					CmdHide(true);
				}

				PlayerEvents.AddAbility(new AbilityData(Locale.Get(RoleSurvivalistSkillName),
					(_) => { ResetDrag(); }));
				buttonState = HideButtonState.Hidden;
			}
			else
			{
				UIManager.ShowCenterMessage(Locale.Get(ButtonSurvivalistHideLocaleLabel));
				hideButton.ShowError();
				// Resetting the state and unlocking the button lets the player retry at once after
				// a failed attempt.
				buttonState = HideButtonState.Ready;
				hideButton.Unlock();
			}
		}

		private void OnHideReady()
		{
			// This mirrors the hide in OnHideClick, but passes false to every RpcHide or CmdHide
			// call.
			if (isServer)
			{
				RpcHide(false);

				if (Player.PlayerController.Entity.Leader != null)
				{
					Player.PlayerController.Entity.Leader.AnimationController.RpcHide(false);
				}

				foreach (FlightBasedEntity flightBasedEntity in Player.PlayerController.Entity
					         .FollowerControllers[0].FollowersList)
				{
					flightBasedEntity.AnimationController.RpcHide(false);
				}
			}
			else
			{
				CmdHide(false);
			}
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			// If the hide ability is still active at death, ResetDrag runs before the base death
			// handling.
			if (Player.Controller.ActiveAbility == EAbilityType.SurvivalistHide)
			{
				ResetDrag();
			}
			base.OnDeath(deathReason);
		}
	}
}
