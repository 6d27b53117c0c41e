using System;
using Handlers.GameHandlers.PlayerHandlers;

namespace Assets.Scripts.Managers.GameManagers.Maps.Carnival
{
    /// <summary>A rider of the rollercoaster: the entity, its seat (-1 for none) and whether it got on on this client.</summary>
    [Serializable]
    public class MonsterData
    {
        public PlayableEntity viewEntity;
        public int seatIndex = -1;
        public bool wasLocallyOnboarded;
    }
}
