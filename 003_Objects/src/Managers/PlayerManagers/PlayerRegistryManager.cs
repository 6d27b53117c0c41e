using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.PlayerManagers
{
    /// <summary>A player's id on the network: the id of its network view.</summary>
    public readonly struct NetworkRefId : IEquatable<NetworkRefId>
    {
        public readonly int Value;

        public NetworkRefId(int value) => Value = value;

        public bool Equals(NetworkRefId other) => Value == other.Value;
        public override bool Equals(object obj) => obj is NetworkRefId other && Equals(other);
        public override int GetHashCode() => Value;
        public override string ToString() => Value.ToString();

        public static bool operator ==(NetworkRefId a, NetworkRefId b) => a.Equals(b);
        public static bool operator !=(NetworkRefId a, NetworkRefId b) => !a.Equals(b);
    }

    /// <summary>The players of the scene by their network id.</summary>
    public class PlayerRegistryManager
    {
        /// <summary>The player whose network view has the id; null when none has.</summary>
        public PlayableEntity GetRegisteredPlayer(NetworkRefId id) =>
            PlayableEntity.PlayableEntities.Values.FirstOrDefault(e => e != null && e.PhotonView != null && e.PhotonView.ViewID == id.Value);

        public PlayableEntity GetRegisteredPlayer(NetworkRefId? id) => id.HasValue ? GetRegisteredPlayer(id.Value) : null;
    }
}
