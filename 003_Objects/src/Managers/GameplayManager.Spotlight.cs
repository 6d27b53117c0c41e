using UnityEngine;

namespace Managers
{
    public partial class GameplayManager
    {
        /// <summary>The text the role spotlight shows now.</summary>
        public string SpotlightText { get; set; } = string.Empty;

        /// <summary>The layers the gameplay's sight lines are cast against.</summary>
        public int layerMask = Physics2D.DefaultRaycastLayers;
    }
}
