using Handlers.GameHandlers;
using Handlers.GameHandlers.SpecialBehaviour;
using Managers.GameManagers;
using Managers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.FowlPlay;

/// <summary>
/// Preserve keeps Unity's code stripping from removing this class, which is only reached through
/// its RegisterRole attribute.
/// </summary>
[Preserve]
[RegisterRole(RoleType.FPGoose)]
public class FPGoose : FowlPlayRole.FowlPlayRole
{
    public UICooldownButton killButton;
    private UIButton notesButton;
    
    /// <summary>
    /// Display texts are null here, so anything rendering them has to accept null.
    /// </summary>
    public override string Name => null;
    public override string SpotlightText => null;
    /// <summary>
    /// default(Color) is transparent black, all four channels zero.
    /// </summary>
    public override Color Color => default;
    protected override bool CanVent => false;
    public override bool CanSeeInDark => false;
    protected override bool CanUseSecretPassageways => false;
    public override bool TasksAreFake => false;
    public override bool CanHaveSpecialTasks => false;
    public override ESoundSFX IntroSound => default;
    public override string TeamName => null;
    public override string EjectionText => null;
    public override Color WinColor => default;
    public override string WinTeamName => null;

    /// <summary>
    /// Wins with the geese (or its own win).
    /// </summary>
    public override bool DidWin(RoleType winnerRole)
    {
        return winnerRole == RoleType.Goose || winnerRole == RoleType.FPGoose;
    }

    public override void Start()
    {
        base.Start();

        // The kill button exists only on the owner's client.
        if (!photonView.IsMine) return;

        killButton = HudHandler.Instance.CreateMurderButton(OnKillClick);
        killButton.SetCooldown(GameConstants.KillCooldown);
        killButton.OnTimerReady(true);

        notesButton = UIButtonFactory.CreateButton("Notes Button", "Notes", OnNotesClick);
        notesButton.transform.SetParent(UIHandler.Instance.BottomCenterLayout, false);
    }

    /// <summary>In fowl play any goose kills: the nearest other living player in reach (none: nothing), then the button cools down.</summary>
    private void OnKillClick()
    {
        if (!killButton.IsReady || Owner == null || !Owner.IsAlive) return;
        PlayableEntity target = Owner.PlayerGameComponent.PlayerInteraction.Target;
        if (target == null) return;

        killButton.StartCooldown();
        Owner.Player.CmdCheckMurder(target.Player);
        OnKill(target.UserID);
    }

    /// <summary>Opens the mode's notes panel, or closes it when open (no notes panel in the scene: nothing).</summary>
    private void OnNotesClick()
    {
        FowlPlayNotesHandler notes = (Handlers.GameModeHandler.currentGameMode as FowlPlayManager)?.notesHandler;
        if (notes == null) return;
        if (notes.gameObject.activeSelf) notes.ClosePanel();
        else notes.OpenPanel();
    }

    /// <summary>
    /// deathReason defaults to None when the caller gives no reason.
    /// </summary>
    public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
    {
        base.OnDeath(deathReason);
        if (killButton) killButton.gameObject.SetActive(false);
        if (notesButton) notesButton.gameObject.SetActive(false);
    }
}
