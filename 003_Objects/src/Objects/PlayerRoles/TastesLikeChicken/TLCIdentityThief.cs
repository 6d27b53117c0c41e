using Handlers.GameHandlers;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.PlayerManagers;
using UnityEngine.Scripting;
using Managers;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    [Preserve]
    [RegisterRole(RoleType.TLCIdentityThief)]
    public class TLCIdentityThief : TastesLikeChickenRole
    {
        public override string Name => Localization.Instance.GetLocalizedString("TLC_identity_thief_name");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("TLC_identity_thief_spotlight");
        public override bool HasSpotlightOverride => false;
        public override ESoundSFX IntroSound => default;
        public override int Difficulty => 0;

        public override void OnMeetingVotingState()
        {
            base.OnMeetingVotingState();
        }

        public override void OnKill(string victimId)
        {
            base.OnKill(victimId);
            var killedPlayer = PlayerManager.Instance.GetEntityByUserID(victimId);

            // Only a victim whose role is TLCHunter is recorded; kills of any other role add
            // nothing to the dead-hunter list.
            if(killedPlayer != null && killedPlayer.role is TLCHunter)
            {
                var diff = DifficultyGameMode.Instance;

                // The hunter is recorded by the user id read back from the entity, so a victimId
                // that resolves to no entity is skipped by the check above before reaching here.
                diff.AddDeadHunter(killedPlayer.GetUserId());
            }
        }

        public override void OnDeath(EDeathReason deathReason = EDeathReason.None)
        {
            base.OnDeath(deathReason);
        }
    }
}
