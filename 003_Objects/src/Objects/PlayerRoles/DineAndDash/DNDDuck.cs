using Handlers.GameHandlers.PlayerHandlers;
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
    /// <summary>
    /// default(Color) is transparent black; unlike the other roles, WinColor is not overridden
    /// here.
    /// </summary>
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
    }

    private void OnKillClick()
    {
    }

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
    }

    /// <summary>
    /// Rejects every target, so no player can be chosen as a kill target.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        return false;
    }

    /// <summary>
    /// Returns null, so callers through IKillerRole must handle a missing kill button.
    /// </summary>
    public UIButton GetKillButton()
    {
        return null;
    }
}
