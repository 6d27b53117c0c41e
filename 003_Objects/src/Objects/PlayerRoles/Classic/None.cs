/*
 * Defines the empty role registered for RoleType.None. Every text property returns null, the color
 * is the default, and every ability flag is false. The intro sound comes from a readonly field
 * that is never assigned, so it holds the default value. DidWin returns false whatever role is
 * passed, so a player holding this role has no abilities or labels and never counts as a winner.
 */
using UnityEngine;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.None)]
    public class None : GGDRole
    {
        private readonly ESoundSFX introSound;

        public override string GameType => null;

        public override bool HasSpotlightOverride => false;

        public override bool TranslationNameRequiresTeam => false;

        public override string Name => null;

        public override string SpotlightText => null;

        public override Color Color => default;

        protected override bool CanVent => false;

        protected override bool CanUseSecretPassageways => false;

        public override bool CanSeeInDark => false;

        public override bool TasksAreFake => false;

        public override bool CanHaveSpecialTasks => false;

        public override ESoundSFX IntroSound => introSound;

        public override string TeamName => null;

        public override string EjectionText => null;

        public override bool DidWin(RoleType winnerRole)
        {
            return false;
        }
    }
}
