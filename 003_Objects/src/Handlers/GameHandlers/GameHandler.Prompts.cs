using UnityEngine;

namespace Handlers.GameHandlers
{
    public partial class GameHandler
    {
        /// <summary>How far up (in screen units) a button prompt floats while the player rides.</summary>
        [SerializeField]
        public float midairPromptYOffset = 60f;
    }
}
