using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash;

[Preserve]
[RegisterRole(RoleType.DNDFalcon)]
public class DNDFalcon : DineAndDashRole, IKillerRole
{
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
    /// <summary>
    /// default(Color), all channels zero, so the win colour is fully transparent.
    /// </summary>
    public override Color WinColor => default;
    public override string WinTeamName => null;

    /// <summary>
    /// Wins only its own win.
    /// </summary>
    public override bool DidWin(RoleType winnerRole)
    {
        return winnerRole == RoleType.DNDFalcon;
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
    /// Every target is rejected, so kills from this role never select anyone.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        return false;
    }

    /// <summary>
    /// Always null; IKillerRole callers need a null check before using the button.
    /// </summary>
    public UIButton GetKillButton()
    {
        return null;
    }
}
