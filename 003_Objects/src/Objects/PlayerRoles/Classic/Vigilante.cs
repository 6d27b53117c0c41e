/*
 * A Goose role with a single cooldown kill button that stays locked until kills unlock. Start
 * creates the button with a cooldown looked up by the current sub-mode. For the local player, it
 * locks the button and subscribes a lambda that reactivates it on unlock unless hasKilled is set.
 * OnKillClick kills a random valid target when no ability is active and sets hasKilled.
 * OnStartRound clears hasKilled and relocks the button. Replicated PRESSED or DIED messages and
 * the player's death lock it as well.
 */
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using Random = UnityEngine.Random;
using Managers;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Vigilante)]
	public class Vigilante : Goose, IKillerRole
	{
		private UICooldownButton killButton;
		private bool hasKilled;
		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override int Difficulty { get { return Goose.FACTION_1_DIFFICULTY; } }

		public override void Start()
		{
			base.Start();
			// The cooldown is looked up by GeeseBalanceVariables.CurrentSubMode, and an index
			// missing from the table throws.
			killButton = Player.Entity.CreateKillButtonCooldown(0,
				AbilitiesTimersManager.VigilanteAbilityCooldownByMode[GeeseBalanceVariables.CurrentSubMode],
				(button) => { return KillTargetPredicate((PlayableEntity) button.interactable); }, OnKillClick);
			if (isLocalPlayer)
			{
				killButton.Lock();
				PlayerEvents.OnKillUnlocked += (_isKillUnlocked) =>
				{
					// Kills unlocked: the button is reactivated, unless the Vigilante has killed this round.
					if (_isKillUnlocked && hasKilled == false)
					{
						ReactivateKillButton(true);
					}
				};
			}
		}

		public void ReactivateKillButton(bool enable)
		{
			if (enable)
			{
				killButton.Unlock();
				// This starts the cooldown from entry 7 of the table, not from the current
				// sub-mode's entry.
				killButton.StartCooldown(AbilitiesTimersManager.VigilanteAbilityCooldownByMode[7]);
			}
			else
			{
				killButton.Lock();
			}
		}

		public override void OnReplication(params string[] replicationData)
		{
			// Index 1 names the action, and actions other than PRESSED and DIED are ignored.
			switch (replicationData[1])
			{
				case nameof(AbilityReplicationParams.PRESSED):

					// Index 2 is parsed as JSON. The entry under ReplicationKeys.Player is cast
					// with as and receives the whole dictionary through RoleData.SetData, and then
					// the button is locked.
					Dictionary<byte, object> data = JsonUtility.FromJson<Dictionary<byte, object>>(replicationData[2]);
					PlayableMonoBehaviour script = data[(byte)ReplicationKeys.Player] as PlayableMonoBehaviour;

					script.RoleData.SetData(data);

					ReactivateKillButton(false);
					break;

				case nameof(AbilityReplicationParams.DIED):
					ReactivateKillButton(false);
					break;
			}
		}

		public override void OnStartRound()
		{
			base.OnStartRound();
			hasKilled = false;
			// The button is relocked only for the local player. It reopens only through the unlock
			// handler subscribed in Start.
			if (isLocalPlayer)
			{
				killButton.Lock();
			}
		}

		private void OnKillClick()
		{
			// A kill is attempted only when no ability is active; otherwise the too-busy message
			// is shown.
			if (Controller.ActiveAbility == EAbilityType.None)
			{
				List<PlayableEntity> predicateTargets =
					PlayerHandler.GetTargetsInRange(Player.KillTargetDistance, KillTargetPredicate);

				if (predicateTargets.Count == 0)
				{
					UIManager.ShowCenterMessage(Locale.Get(KillNoTargetLocaleLabel));
					return;
				}

				// The random index is always 0..Count-1; with 2 targets it is 0 or 1.
				PlayableEntity target = predicateTargets[Random.Range(0, predicateTargets.Count)];
				target.AnimationController.OnKilled(transform.position);
				target.Player.DeadBy = this;
				Player.OnKilled(target.Player);

				killButton.StartCooldown();
				// With hasKilled set, a later unlock event this round does not reactivate the
				// button.
				hasKilled = true;
			}
			else
			{
				UIManager.ShowCenterMessage(Locale.Get(GooseTooBusyLocaleLabel));
			}
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			killButton.Lock();
			base.OnDeath(deathReason);
		}

		public bool KillTargetPredicate(PlayableEntity target)
		{
			// The strings "Chicken" and "Duck" are passed as extra arguments. Which targets pass
			// is decided inside CheckKillTargetPredicate.
			return Player.CheckKillTargetPredicate(target, "Chicken", "Duck");
		}

		public UIButton GetKillButton()
		{
			return killButton;
		}
	}
}
