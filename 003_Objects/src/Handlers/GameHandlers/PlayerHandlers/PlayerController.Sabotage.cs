using Handlers.Eagleton;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The player's sabotage outline highlight and its drawn character.
    /// </summary>
    public partial class PlayerController
    {
        /// <summary>Whether the player is outlined as the target of a sabotage.</summary>
        public bool IsSabotageHighlighting { get; set; }

        /// <summary>The object the player's character is drawn with.</summary>
        public GameObject characterObject => Character != null ? Character.gameObject : gameObject;

        /// <summary>The player's body collider.</summary>
        public new Collider2D collider => playerCollider;

        public void SetSabotageOutlineHighlightToFalse()
        {
            IsSabotageHighlighting = false;
            var outline = characterObject.GetComponent<SpriteOutlineController>();
            if (outline != null)
                outline.ToggleGroupOutline(false);
        }
    }
}
