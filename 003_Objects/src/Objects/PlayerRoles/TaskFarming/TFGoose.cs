/*
 * Defines the task-farming goose role. It supplies the role's localized name, spotlight, team and
 * ejection strings and a dark-yellow color. It turns off venting, secret passageways, dark vision,
 * fake tasks and special tasks. DidWin counts a win when the winning role is either Goose or
 * TFGoose, so this role wins together with the regular goose role.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.InputSystem;
using Handlers.GameHandlers;
using Managers;
using Objects.PlayerRoles.TaskFarming;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.TaskFarming
{
    [Preserve]
    [RegisterRole(RoleType.TFGoose)]
    public class TFGoose : TaskFarmingRole
    {
        public override string Name => Localization.Instance.GetLocalizedString("TF_goose_name");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("TF_goose_spotlight");
        /// <summary>
        /// This is supplied even though the TaskFarmingRole base sets HasSpotlightOverride to
        /// false.
        /// </summary>
        public override string OverrideSpotlightText => Localization.Instance.GetLocalizedString("TF_goose_info");
        /// <summary>
        /// The goose wins with the geese (or its own win).
        /// </summary>
        public override bool DidWin(RoleType winnerRole)
        {
            return winnerRole == RoleType.Goose || winnerRole == RoleType.TFGoose;
        }
        public override UnityEngine.Color Color => UIConstants.RoleDarkYellowColor;
        protected override bool CanVent => false;
        protected override bool CanUseSecretPassageways => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => false;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;

        public override string TeamName => Localization.Instance.GetLocalizedString("TF_separate_role_team_name");

        public override string EjectionText => Localization.Instance.GetLocalizedString("ext_goose");
        public override int Difficulty => 0;
    }
}
