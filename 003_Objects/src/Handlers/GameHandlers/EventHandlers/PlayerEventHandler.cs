using System;
using System.Collections.Generic;

namespace Handlers.GameHandlers.EventHandlers
{
    /// <summary>The players' events of the round: the players revealed to everyone (by view id).</summary>
    public class PlayerEventHandler
    {
        public static PlayerEventHandler Instance { get; } = new PlayerEventHandler();

        private readonly HashSet<int> revealed = new HashSet<int>();

        /// <summary>Raised with the view id of a player who is revealed.</summary>
        public event Action<int> PlayerRevealed;

        /// <summary>Whether the player (by view id) was revealed.</summary>
        public bool IsRevealed(int viewId) => revealed.Contains(viewId);

        /// <summary>Reveals the player (by view id) to everyone, once.</summary>
        public void RevealPlayer(int viewId)
        {
            if (revealed.Add(viewId))
                PlayerRevealed?.Invoke(viewId);
        }
    }
}
