/*
 * Gives a dine-and-dash player a killer role that wins only on its own. Start builds the kill
 * button with the game's kill cooldown on the owning client. A click hands the button and
 * KillTargetPredicate to the inherited KillNearestInReach. OnDeath hides the button.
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
    public override Color WinColor => default;
    public override string WinTeamName => null;

    /// <summary>
    /// Wins only its own win.
    /// </summary>
    public override bool DidWin(RoleType winnerRole)
    {
        // A Duck team win does not count here, unlike for DNDDuck.
        return winnerRole == RoleType.DNDFalcon;
    }

    public override void Start()
    {
        base.Start();

        // The kill button exists only on the owner's client.
        if (!photonView.IsMine) return;

        killButton = HudHandler.Instance.CreateMurderButton(OnKillClick);
        // The constant goes to the button as it is, with no cast.
        killButton.SetCooldown(GameConstants.KillCooldown);
        killButton.OnTimerReady(true);
    }

    private void OnKillClick() => KillNearestInReach(killButton, KillTargetPredicate);

    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        // On clients where Start returned early, killButton is null, Unity's bool test is false
        // and nothing is hidden.
        if (killButton) killButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any other living player, of either side.
    /// </summary>
    public bool KillTargetPredicate(PlayableEntity target)
    {
        // No role is excluded, so a DNDDuck or DNDMorphling target is accepted whenever the
        // owner's own check passes.
        return Owner != null && Owner.CheckKillTargetPredicate(target);
    }

    /// <summary>
    /// The falcon's kill button (null on the other clients).
    /// </summary>
    public UIButton GetKillButton()
    {
        return killButton;
    }
}
