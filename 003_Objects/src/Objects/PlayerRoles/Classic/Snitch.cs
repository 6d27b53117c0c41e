/*
 * Registers a Duck role for RoleType.Snitch that keeps all Duck behaviour and overrides only its
 * name, spotlight text, spotlight flag and difficulty with constant values.
 */
using Managers.PlayerManagers;

namespace Objects.PlayerRoles.Classic
{
    [UnityEngine.Scripting.Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Snitch)]
    public class Snitch : Duck
    {
        public override string Name
        {
            get
            {
                return "";
            }
        }

        public override string SpotlightText
        {
            get
            {
                return "";
            }
        }

        public override bool HasSpotlightOverride => false;

        public override int Difficulty => 0;
    }
}
