/*
 * Runs the identity thief, a Duck role that may take over another player's role when the meeting
 * reaches its voting state. If the winning role is Guardian, Hunter or Crew, nothing happens.
 * Otherwise it picks a target role type: if the identity thief itself is winning, the first killer
 * role that is not winning; if not, the winning role itself. In both cases the role's owner must
 * be alive or ejected. If a simulated, non-thief role of that type is found, the owner is switched
 * to that role through RoleAssigner and the new role is initialized.
 */
using System;
using System.Linq;
using Managers;
using Objects.UI;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.IdentityThief)]
    public partial class IdentityThief : Duck
    {
        #region Properties

        public override string Name => Language.Instance.GetString(LocalizationKeys.IDENTITY_THIEF_TITLE);
        public override string SpotlightText => Language.Instance.GetString(LocalizationKeys.IDENTITY_THIEF_DESCRIPTION);
        public override bool HasSpotlightOverride => false;
        public override int Difficulty => DifficultyByRole.Identity_Thief;

        #endregion

        #region Callbacks

        /// <inheritdoc cref="Role.OnMeetingVotingState" />
        public override void OnMeetingVotingState()
        {
            switch (winningRole)
            {
                case RoleType.Guardian:
                case RoleType.Hunter:
                case RoleType.Crew:
                {
                    break;
                }

                default:
                {
                    // Ordering by that key puts roles with a non-empty LastWord ahead of those
                    // without one. FirstOrDefault then takes the first qualifying role, and role
                    // becomes null if none qualifies.
                    RoleType? role = winningRole == RoleType.IdentityThief
                        ? ActiveRoles.OrderByDescending(
                            kp => string.IsNullOrEmpty(kp.Value.LastWord) ? DateTime.MinValue : DateTime.UtcNow
                        ).Select(kp => kp.Value).FirstOrDefault(r => r.IsKiller && !r.DidWin(winningRole)
                                                                     && (!r.Owner.Data.IsDead ||
                                                                         r.Owner.LastCauseOfDeath ==
                                                                         EDeathReason.WasEjected))?.ActiveRole
                        : ActiveRoles.OrderByDescending(
                                   kp => string.IsNullOrEmpty(kp.Value.LastWord) ? DateTime.MinValue : DateTime.UtcNow
                               ).Select(kp => kp.Value)
                               .FirstOrDefault(r => r.ActiveRole == winningRole && (!r.Owner.Data.IsDead ||
                                                    r.Owner.LastCauseOfDeath == EDeathReason.WasEjected))
                               ?.ActiveRole;
                    Role recoveredRole = null;

                    // Identity thieves and roles that are not simulated are never taken.
                    foreach (Role activeRole in ActiveRoles.Where(
                                                                 r => r.Value.ActiveRole != RoleType.IdentityThief
                                                                      && !r.Value.IsNotSimulatedRole)
                                                           .Select(kp => kp.Value))
                    {
                        // When role is null, no active role type can equal it, so every entry is
                        // skipped and the method ends at the null check below.
                        if (activeRole.ActiveRole != role || (activeRole.Owner.Data.IsDead &&
                                                              activeRole.Owner.LastCauseOfDeath !=
                                                              EDeathReason.WasEjected)) continue;

                        recoveredRole = activeRole;
                        break;
                    }

                    if (recoveredRole is null)
                    {
                        break;
                    }

                    Overlays.Instance.Display(
                        Language.Instance.GetString(LocalizationKeys.IDENTITY_THIEF_RECOVER_ROLE_ANNOUNCMENT)
                    );
                    // The owner's role is replaced with the recovered type, and the new role
                    // object is initialized for the same owner.
                    RoleAssigner.ChangePlayerRole(Owner, recoveredRole.ActiveRole).Initialize(Owner);
                    break;
                }
            }
        }
        
        /// <inheritdoc cref="Role.OnKill" />
        public override void OnKill(string victimId) {}
        
        /// <inheritdoc cref="Role.OnDeath" />
        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            // Dying as an identity thief adds nothing to the base death handling.
            base.OnDeath(deathReason);
        }
        
        #endregion
    }
}
