using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Realtime;

namespace Managers
{
    public partial class UIManager
    {
        /// <summary>What the UI knows of the players: each player's entity, by network player.</summary>
        public class UIDataStore
        {
            public Dictionary<Player, PlayableEntity> APlayerReferences =>
                PlayerManager.Instance != null ? PlayerManager.Instance.AllPlayers : new Dictionary<Player, PlayableEntity>();
        }

        public UIDataStore UIData { get; } = new UIDataStore();
    }
}
