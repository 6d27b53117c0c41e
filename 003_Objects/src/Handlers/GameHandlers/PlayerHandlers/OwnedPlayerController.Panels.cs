using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The owned player as the party's task panels see it: whether it is the main local player,
    /// whether it reports its tasks to the others, whether it is using a panel, and its aura's
    /// colour.
    /// </summary>
    public partial class OwnedPlayerController
    {
        /// <summary>Whether this is the main player of the client (the one whose tasks count for analytics and notices).</summary>
        public bool isMainPlayer = true;

        /// <summary>Whether the player's finished tasks are broadcast to the other players.</summary>
        public bool taskReport = true;

        /// <summary>Whether the player is using a task panel now.</summary>
        public bool isUsingPanel;

        [SerializeField] private Color defaultAuraColor = Color.white;

        /// <summary>The colour of the aura around the player.</summary>
        public Color AuraColor { get; private set; } = Color.white;

        public void SetAuraColor(Color color) => AuraColor = color;

        public void SetDefaultAuraColor() => AuraColor = defaultAuraColor;
    }
}
