/*
 * A goose variant that cannot vent or use secret passageways and, when a round starts, completes
 * each LinearObjectiveTask that TaskManager returns and that is not already completed.
 */
using Managers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic;

[UnityEngine.Scripting.Preserve]
[Managers.PlayerManagers.RegisterRole(RoleType.ExploreGoose)]
public class ExploreGoose : Goose
{
    public override string Name => General.Phrases.Role_ExploreGoose;
    
    public override string SpotlightText => General.Phrases.Role_ExploreGoose_Spotlight;

    protected override bool CanVent => false;

    protected override bool CanUseSecretPassageways => false;

    protected override int VentCooldown => default;

    /// <summary>
    /// Takes the anchor from the local player's root, not from this role, so whichever client runs
    /// this uses its own player's anchor.
    /// </summary>
    protected override Transform VentAnchor => PlayerManager.localPlayerRoot.VentAnchor;

    public override void OnStartRound()
    {
        foreach (var task in TaskManager.GetAllTasks<LinearObjectiveTask>())
        {
            // The check skips tasks that are already done, so Complete runs at most once per task
            // each round.
            if (!task.Completed)
                task.Complete();
        }
    }
}
