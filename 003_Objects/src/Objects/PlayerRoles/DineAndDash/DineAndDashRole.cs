/*
 * Holds settings shared by the roles of this mode, plus a kill helper they call from their buttons
 * that picks the closest allowed target within interaction reach.
 */
using System;
using System.Linq;
using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.DineAndDash
{
    [Preserve]
    public abstract class DineAndDashRole : GGDRole
    {
        public int killCooldown = 1;
        
        public override string GameType => "dndMurderTeamGameType".Translate();
        public override bool ShouldShowFakeTaskText() => false;
        
        public override bool TranslationNameRequiresTeam => false;

        public override bool HasSpotlightOverride => false;
        
        protected override bool CanUseSecretPassageways => false;

        /// <summary>The nearest player in reach that the role may kill is killed (none: nothing), then the button cools down.</summary>
        protected void KillNearestInReach(UICooldownButton killButton, Func<PlayableEntity, bool> mayKill)
        {
            // Nothing happens while the button is cooling down or the owner is missing or dead.
            if (!killButton.IsReady || Owner == null || !Owner.IsAlive) return;
            PlayableEntity target = PlayerHandler.GetTargetsInRange(PlayerGameComponent.Interaction.Reach, mayKill)
                .OrderBy(player => Vector2.Distance(player.transform.position, Owner.transform.position)).FirstOrDefault();
            if (target == null) return;

            killButton.StartCooldown();
            Owner.Player.CmdCheckMurder(target.Player);
            OnKill(target.UserID);
        }
    }
}
