using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    /// <summary>
    /// Who the stalkers and espers go after: the players of each colour being stalked, and the
    /// player an esper holds in its trance.
    /// </summary>
    public partial class PlayerManager
    {
        private readonly HashSet<string> colorsBeingStalked = new HashSet<string>();

        /// <summary>The id of the entity held in a trance; null while nobody is.</summary>
        public string TranceTarget { get; private set; }

        public void SetTranceTarget(string entityId) => TranceTarget = entityId;

        public void ClearTranceTarget() => TranceTarget = null;

        /// <summary>Whether the player of that colour (by name, any case) is being stalked.</summary>
        public bool IsEntityByColorBeingStalked(string color) => color != null && colorsBeingStalked.Contains(color.ToLowerInvariant());

        public void SetEntityByColorBeingStalked(string color, bool stalked)
        {
            if (color == null) return;
            if (stalked) colorsBeingStalked.Add(color.ToLowerInvariant());
            else colorsBeingStalked.Remove(color.ToLowerInvariant());
        }

        /// <summary>A reference to the player of that colour; an empty reference when nobody plays it.</summary>
        public EntityReference GetStalkerTarget(string color)
        {
            var entity = GetAllPlayers().FirstOrDefault(p => string.Equals(PeerInfo.GetPlayerColor(p), color, System.StringComparison.OrdinalIgnoreCase));
            return entity != null ? new EntityReference(entity) : new ClientControllerReference();
        }

        public EntityReference GetStalkerTargetRef(string color) => GetStalkerTarget(color);
    }
}
