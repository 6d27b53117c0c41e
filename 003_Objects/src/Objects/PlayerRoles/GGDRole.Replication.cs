using System;
using Photon.Pun;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// A role's replication: the data a role sends reaches OnReplication on its copies on the
    /// other clients (and on this one when asked).
    /// </summary>
    public abstract partial class GGDRole
    {
        /// <summary>Sends the data to the role's copies; includeSelf also replicates it here.</summary>
        protected void RPCSend(bool _includeSelf = false, string[] _data = null)
        {
            if (photonView == null) return;
            photonView.RPC(nameof(RPCReplication), _includeSelf ? RpcTarget.All : RpcTarget.Others, (object)(_data ?? Array.Empty<string>()));
        }

        [PunRPC]
        public void RPCReplication(string[] replicationData) => OnReplication(replicationData);

        /// <summary>Runs the role's action (the action checks itself that it may run here).</summary>
        protected void CallRPC(Action action) => action?.Invoke();
    }
}
