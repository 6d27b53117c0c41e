using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>The role of a player given none: no name, no ability, no team.</summary>
    public class EmptyRole : GGDRole
    {
        public EmptyRole(PlayableEntity player) => Owner = player;

        public override string Name => string.Empty;
        public override string SpotlightText => string.Empty;
        public override Color Color => Color.white;
        protected override bool CanVent => false;
        public override bool CanSeeInDark => false;
        public override bool TasksAreFake => false;
        public override bool CanHaveSpecialTasks => false;
        public override ESoundSFX IntroSound => default;
        public override string TeamName => string.Empty;
        public override string EjectionText => string.Empty;
    }

    /// <summary>The neutral identities: the roles that play for neither side. Each is the base of its identity's roles.</summary>
    public abstract class KDAInfector : GGDRole
    {
    }

    public abstract class JKiller : GGDRole
    {
    }

    public abstract class KEKW : GGDRole
    {
    }

    public abstract class DCBravo : GGDRole
    {
    }
}
