using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>Where the player stands in the match.</summary>
        public Vector3 GetCurrentMatchPosition() => transform.position;

        /// <summary>The name the disguised player is shown under.</summary>
        public string GetSussyDisplayName => MorphName;
    }
}
