/*
 * Gives a Goose role a kill that unlocks after enough kills. A counter button shows progress
 * toward DEFAULT_KILLS_NEEDED, and a cooldown button performs the kill. Start builds both buttons
 * and, for the local player, subscribes OnKillUnlocked and applies the current unlock state at
 * once. OnStartRound refreshes the counter and enables the kill button. OnKillClick kills a random
 * valid target, updates the counter from the kill streak and restarts the cooldown. OnDestroy
 * undoes the subscription and removes both buttons.
 */
using System.Collections.Generic;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using Random = UnityEngine.Random;

namespace Objects.PlayerRoles.Classic
{
	[Preserve]
	[RegisterRole(RoleType.Soldier)]
	public class Soldier : Goose, IKillerRole
	{
		/// <summary>
		/// This is the number of kills needed before the kill unlocks. It is also the upper bound
		/// when SetKillButtonCount clamps the counter display.
		/// </summary>
		private const int DEFAULT_KILLS_NEEDED = 5;
		private UICounterButton killButtonCounter;
		private UICooldownButton killButtonCooldown;
		public override string Name { get { return Locale.Get(RoleNameLabel, SUBCATEGORY); } }
		public override string SpotlightText { get { return Locale.Get(RoleSpotlightTextLabel, SUBCATEGORY); } }
		public override int Difficulty { get { return Goose.FACTION_1_DIFFICULTY; } }

		public override bool HasSpotlightOverride
		{
			get { return false; }
		}


		public override void Start()
		{
			base.Start();

			killButtonCounter = Player.Entity.CreateKillButtonCounter(0, DEFAULT_KILLS_NEEDED);
			// The button's predicate casts its interactable to PlayableEntity and applies the same
			// rule OnKillClick uses to pick targets. This keeps what the button accepts and what a
			// click can hit in step.
			killButtonCooldown = Player.Entity.CreateKillButtonCooldown(0, AbilitiesTimersManager.SoldierAbilityCooldown,
				(button) =>
				{
					return KillTargetPredicate((PlayableEntity)button.interactable);
				}, OnKillClick);

			// The button starts disabled. OnStartRound enables it, but only on the local player's
			// instance.
			killButtonCooldown.Disable();

			if (isLocalPlayer)
			{
				PlayerEvents.OnKillUnlocked += OnKillUnlocked;
				// The handler is called once directly, so the button reflects kills already
				// recorded and not just later events. For example, a KilledPlayers.Count of 5
				// marks the counter unlocked and resets it to 0, while a count of 3 leaves it
				// locked.
				OnKillUnlocked(Player.KilledPlayers.Count >= DEFAULT_KILLS_NEEDED);
			}
		}

		public override void OnStartGame()
		{
			base.OnStartGame();
		}

		public override void OnStartRound()
		{
			// The counter is refreshed on every instance, but enabling the kill button stays
			// local-only.
			SetKillButtonCount(Player.KilledPlayers.Count);

			if (isLocalPlayer)
			{
				killButtonCooldown.Enable();
			}
		}

		public override void OnDestroy()
		{
			if (isLocalPlayer)
			{
				PlayerEvents.OnKillUnlocked -= OnKillUnlocked;
			}
			killButtonCounter.RemoveButton();
			killButtonCooldown.RemoveButton();
			killButtonCooldown = null;
			base.OnDestroy();
		}

		public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
		{
			// The kill button is disabled and the kill streak is reset before the base death
			// handling runs.
			killButtonCooldown.Disable();
			Player.OnKillStreakReset();
			base.OnDeath(deathReason);
		}

		public void SetKillButtonCount(int newCount)
		{
			// The clamp keeps the display in 0..5, so a count of 7 shows 5 and a negative count
			// shows 0. The flash sound plays only for the local player.
			killButtonCounter.SetCounter(Mathf.Clamp(newCount, 0, DEFAULT_KILLS_NEEDED));

			if (isLocalPlayer)
			{
				AudioManager.PlaySFX(SFXTypesArray.uiFlashKillButton01);
			}
		}

		private void OnKillUnlocked(bool _isKillUnlocked)
		{
			killButtonCounter.SetButtonBlock(_isKillUnlocked
				? UICounterButton.CounterButtonBlockTypes.AbilityUnlocked
				: UICounterButton.CounterButtonBlockTypes.AbilityLocked);

			if (_isKillUnlocked)
			{
				// On unlock the counter restarts at 0. From then on, OnKillClick sets it from
				// ConsecutiveKills after each kill.
				SetKillButtonCount(0);
			}
		}

		public void OnKillClick()
		{
			// Candidates are the targets within KillTargetDistance that pass KillTargetPredicate.
			// If there are none, a message is shown and the cooldown is left untouched.
			List<PlayableEntity> predicateTargets =
				PlayerHandler.GetTargetsInRange(Player.KillTargetDistance, KillTargetPredicate);

			if (predicateTargets.Count == 0)
			{
				UIManager.ShowCenterMessage(Locale.Get(KillNoTargetLocaleLabel));
				return;
			}

			// With int arguments, Random.Range excludes the upper bound, so the index is always
			// 0..Count-1. With 3 targets it picks 0, 1 or 2.
			PlayableEntity target = predicateTargets[Random.Range(0, predicateTargets.Count)];
			target.AnimationController.OnKilled(transform.position);
			// This role is recorded as the victim's killer before Player.OnKilled registers the
			// kill.
			target.Player.DeadBy = this;
			Player.OnKilled(target.Player);
			// The counter now shows the streak after this kill. OnDeath resets that streak through
			// OnKillStreakReset.
			SetKillButtonCount(Player.ConsecutiveKills);
			killButtonCooldown.StartCooldown();
		}

		public override void OnReplication(params string[] replicationData)
		{
			// Index 1 of the data names the action, and only PRESSED restarts this copy's
			// cooldown. An array shorter than two entries throws here.
			if (replicationData[1] == nameof(AbilityReplicationParams.PRESSED))
			{
				killButtonCooldown.StartCooldown();
			}
		}

		public bool KillTargetPredicate(PlayableEntity target)
		{
			// The string "Jester" is passed as an extra argument. Which targets pass is decided
			// inside CheckKillTargetPredicate.
			return Player.CheckKillTargetPredicate(target, "Jester");
		}

		public UIButton GetKillButton()
		{
			// The cooldown button, not the counter, is returned as the kill button.
			return killButtonCooldown;
		}
	}
}
