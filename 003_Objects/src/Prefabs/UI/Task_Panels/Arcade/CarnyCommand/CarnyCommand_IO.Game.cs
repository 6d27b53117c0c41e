using UnityEngine;
using UnityEngine.InputSystem;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand
{
    /// <summary>
    /// What the game's pieces look up on the panel: the player's input, the carnival ground, the
    /// clown over a cart position.
    /// </summary>
    public partial class CarnyCommand_IO
    {
        /// <summary>The environment animations by role.</summary>
        private enum CarnySprites
        {
            Background
        }

        private PlayerInput playerInput => FindObjectOfType<PlayerInput>();

        /// <summary>The carnival's ground, where the cart runs; clowns land just above it.</summary>
        public Transform GetCarnival() => cartLayer;

        /// <summary>The clown waiting over a cart position, 254 when none is.</summary>
        public byte FindClownAt(CartPositions cartPosition) => CheckForClown(cartPosition);

        private static int GetRandomIntegerRange(int min, int max) => Random.Range(min, max);
    }
}
