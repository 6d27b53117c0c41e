using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.TastesLikeChicken
{
    /// <summary>
    /// A hunter of a Tastes Like Chicken match: the killer role that the others drag and steal from.
    /// </summary>
    [Preserve]
    [RegisterRole(RoleType.TLCHunter)]
    public class TLCHunter : TastesLikeChickenRole
    {
        public override string Name => Localization.Instance.GetLocalizedString("TLC_hunter_name");
        public override string SpotlightText => Localization.Instance.GetLocalizedString("TLC_hunter_spotlight");
        public override bool HasSpotlightOverride => false;
        public override ESoundSFX IntroSound => default;
        public override int Difficulty => 0;
    }
}
