using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash
{
    [Preserve]
    public abstract class DineAndDashRole : GGDRole
    {
        /// <summary>
        /// Default is one; derived roles may change it.
        /// </summary>
        public int killCooldown = 1;
        
        public override string GameType => "dndMurderTeamGameType".Translate();
        public override bool ShouldShowFakeTaskText() => false;
        
        public override bool TranslationNameRequiresTeam => false;

        public override bool HasSpotlightOverride => false;
        
        protected override bool CanUseSecretPassageways => false;
    }
}
