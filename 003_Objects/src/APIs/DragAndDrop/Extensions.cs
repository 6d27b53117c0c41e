using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace APIs.DragAndDrop
{
    /// <summary>The playable entities in play (players and AIs), listed to be walked by index.</summary>
    public static class Extensions
    {
        private static readonly List<PlayableEntity> entities = new List<PlayableEntity>();

        /// <summary>How many entities are in play; reading it fills the list afresh.</summary>
        public static int countPlayable
        {
            get
            {
                entities.Clear();
                entities.AddRange(PlayableEntity.PlayableEntities.Values);
                return entities.Count;
            }
        }

        /// <summary>The entities as last counted.</summary>
        public static List<PlayableEntity> playable => entities;
    }
}
