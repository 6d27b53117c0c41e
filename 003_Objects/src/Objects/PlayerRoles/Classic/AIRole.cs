/*
 * Defines the AI role as a fixed set of overrides: its name, spotlight, team and ejection texts
 * are translated from keys, it uses the white role color, and it switches off venting, secret
 * passageways, dark vision, fake tasks, special tasks and the spotlight override.
 */
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic;

[Preserve]
[RegisterRole(RoleType.AI)]
public class AIRole : GGDRole
{
    public override string Name => "aiName".Translate();
    public override string SpotlightText => "aiSpotlight".Translate();
    public override Color Color => ColorExtensions.RoleWhite;
    
    public override bool HasSpotlightOverride => false;
    
    protected override bool CanVent => false;
    protected override bool CanUseSecretPassageways => false;
    public override bool CanSeeInDark => false;
    public override bool TasksAreFake => false;
    public override bool CanHaveSpecialTasks => false;
    public override ESoundSFX IntroSound => default;
    
    public override string TeamName => "aiTeamName".Translate();
    public override string EjectionText => "aiEjectionText".Translate();
    public override int Difficulty => 1;
    
    /// <summary>
    /// Returns false whatever role is passed, so this role never counts as a winner.
    /// </summary>
    public override bool DidWin(RoleType winnerRole) { return false; }
    public override string GameType => "espionage".Translate();
    public override bool TranslationNameRequiresTeam => false;
}
