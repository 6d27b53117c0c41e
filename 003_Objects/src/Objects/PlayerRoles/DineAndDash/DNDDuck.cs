/*
 * Gives a dine-and-dash player a killer role that counts as a winner when either the ducks or this
 * role win. Start builds the kill button and its cooldown only for the owning client. A click
 * passes the button and KillTargetPredicate to the inherited KillNearestInReach, so the predicate
 * decides who can be hit. OnDeath hides the button again.
 */
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash;

[Preserve]
[RegisterRole(RoleType.DNDDuck)]
public class DNDDuck : DineAndDashRole, IKillerRole
{
    private int killCooldown;
    private UICooldownButton killButton;
    
    public override string Name => null;
    public override string SpotlightText => null;
    public override Color Color => default;
    protected override bool CanVent => false;
    
    public override bool CanSeeInDark => false;
    public override bool TasksAreFake => false;
    public override bool CanHaveSpecialTasks => false;
    public override ESoundSFX IntroSound => default;
    public override string TeamName => null;
    public override string EjectionText => null;
    public override string WinTeamName => null;

    /// <summary>
    /// Wins with the ducks (or its own win).
    /// </summary>
    public override bool DidWin(RoleType winnerRole)
    {
        return winnerRole == RoleType.Duck || winnerRole == RoleType.DNDDuck;
    }

    public override void Start()
    {
        base.Start();

        // The kill button exists only on the owner's client.
        if (!photonView.IsMine) return;

        // The (int) cast drops any fractional part of the constant before it is stored and handed
        // to the button.
        killCooldown = (int)GameConstants.KillCooldown;
        killButton = HudHandler.Instance.CreateMurderButton(OnKillClick);
        killButton.SetCooldown(killCooldown);
        killButton.OnTimerReady(true);
    }

    private void OnKillClick() => KillNearestInReach(killButton, KillTargetPredicate);

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        // Unity's bool test on a component is false for null, so on clients that never built the
        // button this line does nothing.
        if (killButton) killButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any other living player but a fellow duck.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        // Owner is checked first so the owner's own rules are never called on a null owner. The
        // `is not DNDDuck` test also rejects DNDMorphling, since it derives from DNDDuck.
        return Owner != null && Owner.CheckKillTargetPredicate(target) && target.PlayerRole is not DNDDuck;
    }

    /// <summary>
    /// The duck's kill button (null on the other clients).
    /// </summary>
    public UIButton GetKillButton()
    {
        return killButton;
    }
}
