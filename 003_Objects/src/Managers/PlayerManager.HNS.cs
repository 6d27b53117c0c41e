using System.Linq;
using Objects.PlayerRoles;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>The layers the map's visibility queries look on.</summary>
        public enum ELayerMask
        {
            Default
        }

        /// <summary>The role of that kind a player holds (the first found); null when nobody holds it.</summary>
        public GGDRole GetRole(ERoleIndices role) =>
            GetAllPlayers().Select(p => p.PlayerRole).FirstOrDefault(r => r != null && r.GetType().Name == role.ToString());
    }
}
