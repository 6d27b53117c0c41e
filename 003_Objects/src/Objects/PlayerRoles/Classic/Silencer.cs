/*
 * Implements the Silencer, a Duck role that cannot vent or use secret passageways and whose kill
 * button is relabelled "Silence". On the local owner's client the button's maximum cooldown is
 * rerolled between 15 and 24 at each round start and after each click. SetPlayerSilenced extends
 * the kill cooldown and, once it elapses, sends the chosen player's id through the
 * silenceMeetingRpc callback. OnReplication applies that entry by setting canSilence, activating
 * the button and marking the player SilencerSilenced.
 */
using System;
using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[RegisterRole(RoleType.Silencer)]
public partial class Silencer : Duck {
    public override string Name => "Silencer";
    public override string SpotlightText => GeneralStrings.Spotlights.SilencerSpotlightText;
    /// <summary>
    /// Appends the Silencer text only when the base override exists; otherwise the result stays
    /// null.
    /// </summary>
    public override string OverrideSpotlightText => base.OverrideSpotlightText != null ? string.Join("\n", base.OverrideSpotlightText, GeneralStrings.Spotlights.SilencerOverrideSpotlightText) : null;
    protected override bool CanVent => false;
    protected override bool CanUseSecretPassageways => false;

    private UICooldownButton button;
    private bool canSilence;

    /// <summary>
    /// Under this comrade setting the color is blended halfway toward gray.
    /// </summary>
    public override Color Color => Miscellaneous.IsComradeEnabled(6) ? Color.Lerp(base.Color, Color.gray, 0.5f) : base.Color;
    public override int Difficulty => 1;

    public override void Start() {
        base.Start();
        
        if (Owner.IsMe()) {
            Coroutines.Delay(() => {
                KillButton.OnClick.AddListener(() => NetworkingManager<RoleManager>.InvokeActionForDuration(() => 
                    Player.PlayerProcess(x => {
                        // Every flag except SilencerKill, so a player immune only to SilencerKill
                        // is still outlined, while any other immunity excludes them.
                        KillImmunityFlags apply = ~(KillImmunityFlags.SilencerKill);

                        if (x.IsTargetable && (x.KillImmunity & apply) == KillImmunityFlags.None) {
                            // Cyan when LeftShift is held at the time the outline is applied,
                            // magenta otherwise.
                            x.SetOutline(!x.isDead, Input.GetKey(KeyCode.LeftShift) ? Color.cyan : Color.magenta);
                        }
                    })
                ));
                KillButton.SetOnCooldown();
                KillButton.ColortintOnAvailable = true;
            });
        }
    }

    public override void OnStartRound() {
        base.OnStartRound();

        // Reset on every client each round and set true again only by a silenceMeetingRpc entry.
        canSilence = false;

        if (!Owner.IsMe()) return;

        KillButton.Text.text = "Silence";
        // Int Random.Range excludes the maximum, giving 15 through 24.
        KillButton.MaxCooldownOverride = Random.Range(15, 25);

        KillButton.SetOnCooldown();

        KillButton.OnClickOverride = OnSilenceClick;
        KillButton.SetInteractable(true);
    }

    private void OnSilenceClick() {
        if (Owner.CanInteract() && Owner.IsMe()) {
            KillButton.SetOnCooldown();
            KillButton.MaxCooldownOverride = Random.Range(15, 25);
        }
    }

    public void SetPlayerSilenced(PlayableEntity player, bool isSlienced) {
        {
            // Each Random.Range call rolls separately. Example: stored 30 against a roll of 28
            // keeps 30; stored 10 plus a roll of 27 becomes 37; a non-float store takes a fresh
            // roll from 25 to 34.
            Owner.SetKillCooldown(store => store is float value ? (value >= Random.Range(25, 35) ? value : value + Random.Range(25, 35)) : Random.Range(25, 35));
            // SyncSilencedPlayer runs when the kill cooldown elapses, not immediately.
            Owner.SubCallback(nameof(Owner.OnKillCdElapsedEvt), SyncSilencedPlayer);
        }

        return;

        // Sends the player's SourceNetId when isSlienced is true and InvalidSourceNetId otherwise.
        void SyncSilencedPlayer() => this.SetObjectCallback(nameof(silenceMeetingRpc), (Silencer __, PlayableEntity _, PlayableEntity player, bool actually) => new List<object> { actually ? player.SourceNetId : PlayableEntity.InvalidSourceNetId }, player, isSlienced);
    }

    public override void OnReplication(params string[] replicationData) {
        // The base handles every entry first, then the switch handles the Silencer's own.
        base.OnReplication(replicationData);
        switch (replicationData[0]) {
            case nameof(silenceMeetingRpc):
                if (Owner.role is not Silencer && OutlineManager.IsNotebook(OutlineManager.WretchLocalTask)) {
                    Owner.OutlineNotebookTo(false);
                    OutlineManager.CreateLocationOutline(Locations.Announcement.Objective.Action.Position(), Color.blue);
                }

                canSilence = true;
                if (KillButton != null) KillButton.IsActive = true;
                PlayableEntity silencedPlayer = GetObjectCallback<PlayableEntity>(replicationData[1], out bool foundSilencedPlayer);

                // The flag is set only when the callback resolves to a player.
                if (foundSilencedPlayer) silencedPlayer.SilencerSilenced = true;
                break;
        }
    }

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None) {
        if (Owner.IsMe()) {
            // The overrides are cleared before the reference is dropped; the separate button is
            // disposed only if it was created.
            KillButton.MaxCooldownOverride = null;
            KillButton.OnClickOverride = null;
            KillButton.ShowManually = false;
            
            KillButton = null;
            button?.Dispose();
            button = null;
        }

        base.OnDeath(deathReason);
    }
}
