/*
 * The base green Goose team role that ExploreGoose and FortuneTeller derive from. It disables
 * venting, secret passageways and dark vision, gives real tasks with no special tasks, and sets
 * difficulty 2. Subclasses keep these values unless they override them.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    [UnityEngine.Scripting.Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Goose)]
    public class Goose : ClassicRole
    {
    private Handlers.GameHandlers.PlayerHandlers.TargetUpdater remoteReportUpdater;

        public override string Name => General.Phrases.Role_Goose;

        public override string SpotlightText => General.Phrases.Role_Goose_Spotlight;

        /// <summary>
        /// Green, whether or not an instance exists.
        /// </summary>
        public override Color Color => Color.green;

        protected override bool CanVent => false;

        protected override bool CanUseSecretPassageways => false;

        public override bool CanSeeInDark => false;

        public override bool TasksAreFake => false;

        public override bool CanHaveSpecialTasks => false;

        public override ESoundSFX IntroSound => ESoundSFX.IntroExplore;

        public override string TeamName => General.Phrases.Team_Goose;

        /// <summary>
        /// A type check on the instance lets ExploreGoose get its own ejection text without
        /// overriding this property.
        /// </summary>
        public override string EjectionText => (this is ExploreGoose ? General.Phrases.Ejected_Explore_Goose : General.Phrases.Ejected_Goose);

        public override int Difficulty => 2;
    }
}
