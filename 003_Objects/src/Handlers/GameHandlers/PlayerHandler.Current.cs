using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>How the current player is fetched: only read, and with the AI left out or not.</summary>
        public enum FETCH_STATE
        {
            READONLY,
            READONLY_IGNORE_AI
        }

        /// <summary>The local player's controller.</summary>
        public static PlayerController GetCurrentPlayer(FETCH_STATE state = FETCH_STATE.READONLY) =>
            PlayableEntity.Instance as PlayerController;

        /// <summary>The local player's cosmetic of the kind takes the colour.</summary>
        public static void ApplyCosmetic(CosmeticType type, Color color)
        {
            var player = GetCurrentPlayer();
            if (player == null)
                return;
            SpriteRenderer renderer = type switch
            {
                CosmeticType.COSMETIC_CLOTHES => player.clothes,
                CosmeticType.COSMETIC_TIE => player.tie,
                _ => player.hat
            };
            if (renderer != null)
                renderer.color = color;
        }
    }
}
