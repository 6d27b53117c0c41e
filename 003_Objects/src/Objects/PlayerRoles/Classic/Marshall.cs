using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// A goose the ninja never picks as a target.
    /// </summary>
    [Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Marshall)]
    public class Marshall : Goose
    {
        public override string Name => "Marshall";
        public override string SpotlightText => "Keep the peace; the ninja can't touch you.";
    }
}
