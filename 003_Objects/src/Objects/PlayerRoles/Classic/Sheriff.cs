/*
 * Implements the Sheriff, a Goose role that can kill. The local owner gets a cooldown button whose
 * listener outlines targetable players red, or cyan for dev-only players, and whose click sends a
 * kill event, starts the kill cooldown and may shapeshift. The button is torn down on death, and
 * KillTargetPredicate decides who may be killed.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using Random = UnityEngine.Random;
using static Managers.NetworkingManager<Managers.RoleManager>;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[RegisterRole(RoleType.Sheriff)]
public partial class Sheriff : Goose, IKillerRole {
	public override string Name => "Sheriff";
	public override string SpotlightText => GeneralStrings.Spotlights.SheriffSpotlightText;
	public override int Difficulty => 2;

	private UICooldownButton killButton;

	public override void Start() {
		base.Start();

		if (Owner.IsMe()) {
			killButton = UICooldownButtonHandler.CreateUICooldownButton(this, 50, ESprite.DuckHit, OnKillClick);
			killButton.SetInteractable(true);
			killButton.OnClick.AddListener(() => NetworkingManager<RoleManager>.InvokeActionForDuration(() => 
				Player.PlayerProcess(x => {
					if (x.IsTargetable) {
						x.SetOutline(!x.isDead, VisibilityOverrides.IsDevOnlyPlayer(x) ? Color.cyan : Color.red);
					}
				})
			));
			killButton.SetOnCooldown();
		}
	}

	public override void OnStartRound() {
		base.OnStartRound();
	}

	void OnKillClick() {
		if (Owner.IsMe()) {
			Owner.TrySendRpc(nameof(Player.OnKillEvtRpc), false);
			Owner.TriggerKillCooldown();
			// Shapeshifts only when not already shapeshifting.
			if (!Shapeshifting) Goose_Shapeshift(false);
		}
	}

	public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
		if (Owner.IsMe()) {
			killButton.MaxCooldownOverride = null;
			killButton.OnClickOverride = null;
			killButton.ShowManually = false;

			// Disposed after its overrides are cleared; non-local instances never had a button.
			killButton.Dispose();
			killButton = null;
		}
		
		base.OnDeath(deathReason);
	}

	/// <summary>
	/// A targetable, non-ImmuneRole player qualifies unless their KillImmunity contains
	/// SilencerKill or TypicalKill; other immunity flags do not block.
	/// </summary>
	public bool KillTargetPredicate(PlayableEntity target) => 
		target.IsTargetable && target.role is not ImmuneRole && (target.KillImmunity & (KillImmunityFlags.SilencerKill | KillImmunityFlags.TypicalKill)) == 0;

	/// <summary>
	/// Returns null on non-local clients and after the local owner dies.
	/// </summary>
	public UIButton GetKillButton() => killButton;
}
