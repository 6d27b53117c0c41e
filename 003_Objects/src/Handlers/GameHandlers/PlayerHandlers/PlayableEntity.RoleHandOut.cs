using Managers.GameManagers;
using Managers.PlayerManagers;
using Photon.Pun;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The master client dealt the player its role: the role is made on this client, and confirmed.</summary>
        [PunRPC]
        public void RPC_ReceiveRole(int roleType)
        {
            PlayerRolesManager.CreateRoleInstance((RoleType)roleType, this);
            GameManager.Instance.ConfirmRole(UserID);
        }
    }
}
