using System.Collections.Generic;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The data a player's role replicates to the other clients, by key; it is ready once the
    /// first data came in (or the role set it locally).
    /// </summary>
    public class RoleData
    {
        private readonly Dictionary<byte, object> data = new Dictionary<byte, object>();

        public bool IsReady { get; set; } = true;

        public IReadOnlyDictionary<byte, object> Data => data;

        public void SetData(Dictionary<byte, object> values)
        {
            if (values == null) return;
            foreach (var pair in values) data[pair.Key] = pair.Value;
            IsReady = true;
        }
    }

    /// <summary>
    /// A behaviour that plays in the match: its player controller (when a player drives it) and
    /// the data its role replicates.
    /// </summary>
    public abstract class PlayableMonoBehaviour : MonoBehaviour
    {
        private RoleData roleData;

        public PlayerController PlayerController => this as PlayerController;

        public RoleData RoleData => roleData ??= new RoleData();
    }
}
