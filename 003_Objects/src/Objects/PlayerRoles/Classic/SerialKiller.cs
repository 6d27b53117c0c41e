/*
 * Implements the Serial Killer, a Duck role with a single chosen kill target. On the local owner's
 * client the kill button gets a listener that outlines living, targetable players red for a timed
 * duration, and each round resets the cooldown to 10 and clears the target. SetTarget arms the
 * button with a click override that sends KillPlayerRpc for the current target, and ClearTarget
 * disarms it. OnReplication applies "target" entries from the network, with local and remote
 * clients handling them differently.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[RegisterRole(RoleType.SerialKiller)]
public partial class SerialKiller : Duck {
	public override string Name => "Serial Killer";
	public override string SpotlightText => GeneralStrings.Spotlights.SerialKillerSpotlightText;
	public override bool HasSpotlightOverride => false;
	public override int Difficulty => 2;

	/// <summary>
	/// Set to 10 each round and reused as the button's maximum cooldown whenever the target is
	/// cleared.
	/// </summary>
	private int cooldown;

	/// <summary>
	/// The current kill target; null means the button stays disarmed.
	/// </summary>
	PlayableEntity target;

	public override void Start() {
		base.Start();

		if (Owner.IsMe()) {
			// The listener is attached after a delay, while the SetOnCooldown call after this
			// block runs immediately.
			Coroutines.Delay(() => {
				KillButton.OnClick.AddListener(() => NetworkingManager<RoleManager>.InvokeActionForDuration(() => 
					Player.PlayerProcess(x => {
						if (x.IsTargetable) {
							x.SetOutline(!x.isDead, Color.red);
						}
					})
				));
				KillButton.SetOnCooldown();
			});

			KillButton.SetOnCooldown();
		}
	}

	public void ReactivateKillButtonNew(bool enable) {
		if (!Owner.IsMe()) return;

		// All four conditions must hold to enable the button. Otherwise it is disabled, its tint
		// is turned off and its background is reset to white.
		if (enable && target != null && Owner.CanInteract() && Owner.CooldownReady()) {
			KillButton.SetOnCooldown(false);
			KillButton.SetInteractable(true);
		}
		else {
			KillButton.SetInteractable(false);
			KillButton.ColortintOnAvailable = false;
			KillButton.ManuallySetBackgroundColor(Color.white);
		}
	}

	public override void OnStartRound() {
		base.OnStartRound();
		cooldown = 10;
		Owner.SetCooldown(cooldown);

		KillButton.Text.text = "Kill";
		KillButton.SetInteractable(false);
		KillButton.MaxCooldownOverride = cooldown;
		KillButton.OnClickOverride = null;
		KillButton.SetOnCooldown();

		target = null;
	}

	protected void OnKillClickNew() {
		if (target == null) return;
		
		if (Owner.IsMe()) {
			KillButton.SetInteractable(false);
			KillButton.SetOnCooldown();
			ClearTarget();
			
			// Passes the base Cooldown through SetKillCooldown, so a larger stored kill cooldown
			// is not shortened.
			SetKillCooldown(Cooldown);
		}
	}

	public void SetKillCooldown(int newCooldown) {
		Owner.SetKillCooldown(store => {
			// Example: stored 12 and new 10 keeps 12; stored 8 becomes 10; a non-int store takes
			// the new value.
			if (store is int oldKillCooldown && oldKillCooldown >= newCooldown) return oldKillCooldown;
			return newCooldown;
		});
	}

	public void SetTarget(PlayableEntity target) {
		if (target == null) return;

		if (Owner.IsMe()) {
			KillButton.ColortintOnAvailable = true;
			KillButton.SetInteractable(true);
			KillButton.ManuallySetBackgroundColor(Color.white);

			// The override reads this.target when clicked, so clearing the target later turns the
			// click into a no-op.
			KillButton.OnClickOverride = () => {
				if (this.target == null) return;
				Owner.TrySendRpcGroup(nameof(Player.KillPlayerRpc), this.target.SourceNetId, conf => conf.SendImmediately = true);
			};
		}

		// Assigned on every client, though only the local owner's button is changed.
		this.target = target;
	}

	public void ClearTarget() {
		// The null guard makes repeated calls harmless.
		if (target == null) return;
		if (Owner.IsMe()) {
			KillButton.MaxCooldownOverride = cooldown;
			ReactivateKillButtonNew(false);
		}

		target.SetOutline(false);
		target = null;
	}

	public override void OnDestroy() {
		base.OnDestroy();
		if (Owner.IsMe()) {
			KillButton.Dispose();
			KillButton = null;
		}
	}

	public override void OnReplication(params string[] replicationData) {
		// Element 0 names the entry; anything other than "target" goes to the base class. Element
		// 1 holds the target id, and a failed parse clears the target.
		if (replicationData[0] != nameof(target)) {
			base.OnReplication(replicationData);
		} 
		else {
			if (Owner.IsMe()) {
				if (uint.TryParse(replicationData[1], out uint callbackTargetId)) {
					// The previous target is untargeted, and its outline is removed unless it
					// plays a killer role.
					if (target is not null) {
						target.Role.IsTargeted = false;
						if (target.role is not IKillerRole) target.SetOutline(false);
					}
					target = PlayerManager.GetPlayer(callbackTargetId);
					target.role.IsTargeted = true;
					if (target.IsKillTarget() || target.JesterKillAny) {
						// The outline call gets Owner.isDead and, when the owner is dead, the
						// owner's color, otherwise yellow.
						target.SetOutline(Owner.isDead, Owner.isDead ? Owner.Color : Color.yellow);
					}
				} else {
					target = null;
				}
			} else {
				if (uint.TryParse(replicationData[1], out uint newTargetId)) {
					PlayableEntity newTarget = PlayerManager.GetPlayer(newTargetId);
					
					// Remote clients switch only to a valid kill target or a JesterKillAny player;
					// otherwise they keep the old target.
					if (newTarget.IsKillTarget() || newTarget.JesterKillAny) {
						if (target is not null) {
							target.Role.IsTargeted = false;
							if (target.role is not IKillerRole) target.SetOutline(false);
						}
						target = newTarget;
						target.Role.IsTargeted = true;

					}
				} else {
					if (target is not null) {
						target.Role.IsTargeted = false;
						if (target.role is not IKillerRole) target.SetOutline(false);
					}
					target = null;
				}
			}
		}
	}
}
