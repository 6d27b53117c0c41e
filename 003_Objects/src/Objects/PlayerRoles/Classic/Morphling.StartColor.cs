using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    public partial class Morphling
    {
        /// <summary>The colour the morphling started the match with.</summary>
        private Color OriginalStartColor;
    }
}
