/*
 * Gives a Goose-based role one investigate action per round. The cooldown button calls
 * OnInvestigateClick, which spends the round's use and asks the local entity proxy to investigate,
 * leaving out the current DetectiveSystem kill target. OnInvestigate then handles the result by
 * highlighting the player and restarting the short timed task. OnStartRound clears the used flag
 * and re-enables the button. The InvestigateResp handler registered in Start is unregistered in
 * OnDestroy before the base teardown runs.
 */
using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TaskHandlers;
using Managers;
using Managers.MapManagers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[RegisterRole(RoleType.Detective)]
public class Detective : Goose
{
    private UICooldownButton button;
    /// <summary>
    /// Set when the button is clicked and cleared at each round start; OnInvestigate respawns the
    /// short timed task only while it is true.
    /// </summary>
    private bool hasUsedThisRound;

    public override string Name => RoleType.Detective.LocalizedRoleName();
    public override string SpotlightText => RoleType.Detective.LocalizedRoleDescription();
    public override int Difficulty => 0;

    #region Set-up

    /// <inheritdoc cref="PlayableEntity.Start"/>
    public override void Start()
    {
        base.Start();

        // OnInvestigateClick is the button's action; the numeric arguments are passed straight to
        // the handler.
        button = UICooldownButtonHandler.CreateUICooldownButton(this, 0.8f, ESprite.MagnifyingGlass, OnInvestigateClick, 0, 10, LocalizationHandler.Localize("short_investigate", "Explore"));
        // Registers fgm as this player's target filter, so only living, non-ghost players whose
        // role has a different primary role pass.
        PlayerManager.Instance.AddPlayerPredicate(this, fgm);
        EventManager<DetectiveSystem.ExtraEvents>.RegisterEvent(DetectiveSystem.ExtraEvents.InvestigateResp.ToString(), OnInvestigateReset);
    }

    #endregion

    /// <inheritdoc cref="ClassicRole.OnStartRound"/>
    public override void OnStartRound()
    {
        base.OnStartRound();

        hasUsedThisRound = false;
        button.EnableAbility();
    }

    #region Events

    /// <summary>
    /// Deactivates the investigate button and sends this round's investigation request
    /// </summary>
    private void OnInvestigateClick()
    {
        button.Deactivate();
        hasUsedThisRound = true;
        // The filter keeps every entry when there is no kill target; otherwise it drops the entry
        // whose client id hash matches the kill target's.
        ClientManager.Instance.EntityLocalProxy.DoInvestigateEntity((KeyValuePair<string, ClientManager.PlayerReference> kvp) => DetectiveSystem.KillTarget == null ||
                       DetectiveSystem.KillTarget != null &&
                       DetectiveSystem.KillTarget.PlayerReference.ClientIdHash != kvp.Value.ClientIdHash);
    }

    /// <summary>
    /// Highlights the investigated player and restarts the short timed task
    /// </summary>  
    public void OnInvestigate(PlayableEntity player, bool hasKilledThisRound, InvestigatedState state)
    {
        // No glow is applied when the result is about the detective itself.
        if (player != this)
            player.GetEntityInWorld().ToggleGlow(EGlowPriority.Investigating);
        
        // The short timed task is stopped on every response. It is spawned again only when the
        // button was used this round and the investigated player has not killed this round.
        GameTimerManager.Instance.StopTimer(ETaskType.TimedShort.ToString());

        if (hasUsedThisRound && !hasKilledThisRound)
            GameTimerManager.Instance.SpawnTask(ETaskType.TimedShort.ToString());
    }

    /// <summary>
    /// Removes the outline effect from the local player once no kill target is left.
    /// </summary>
    public void OnInvestigateReset()
    {
        // The outline is removed only when no kill target remains; otherwise the event changes
        // nothing.
        if (DetectiveSystem.KillTarget == null)
            GameTimerManager.Instance.UseOutlineEffect(false, ClientManager.Instance.EntityLocalProxy);
    }

    /// <inheritdoc cref="PlayableEntity.OnDeath"/>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);

        button.gameObject.SetActive(false);
    }

    /// <inheritdoc cref="PlayableEntity.OnDestroy"/>
    public override void OnDestroy()
    {
        EventManager<DetectiveSystem.ExtraEvents>.UnregisterEvent(DetectiveSystem.ExtraEvents.InvestigateResp.ToString(), OnInvestigateReset);
        base.OnDestroy();
    }

    /// <inheritdoc cref="PlayableEntity.OnReplication"/>
    public override void OnReplication(params string[] replicationData)
    {
        base.OnReplication(replicationData);
    }

    #endregion

    private bool fgm(PlayableEntity target)
    {
        // Ghosts, dead players and players without a role are rejected before Role is read on the
        // next line.
        if (target.GetComponent<Ghost>() != null || !target.IsAlive || target.Role == null)
            return false;

        return target.Role.PrimaryRole != PrimaryRole;
    }
}
