using System;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        /// <summary>Whether the player is heard and seen by the sleeping god (it rocks).</summary>
        public bool IsRocking { get; private set; }

        public event Action<bool> OnRockStatusChanged;

        public void RockStatusChange(bool rocking)
        {
            IsRocking = rocking;
            OnRockStatusChanged?.Invoke(rocking);
        }
    }
}
