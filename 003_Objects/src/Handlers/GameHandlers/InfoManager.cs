using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// Information on the match's players and on the cosmetics they wear.
    /// </summary>
    public class InfoManager
    {
        private static readonly InfoManager instance = new InfoManager();

        private readonly Dictionary<string, UnlockableInfo> cosmetics = new Dictionary<string, UnlockableInfo>();

        public static InfoManager Get() => instance;

        /// <summary>The info of each player id given that is in the match (in the order given).</summary>
        public List<PlayableEntityInfo> GetPlayableEntityInfos(string[] playerIds)
        {
            var infos = new List<PlayableEntityInfo>();
            foreach (var id in playerIds)
                if (id != null && PlayableEntity.PlayableEntities.TryGetValue(id, out var entity) && entity != null)
                    infos.Add(entity.playerInfo);
            return infos;
        }

        /// <summary>Adds (or replaces) a cosmetic.</summary>
        public void RegisterCosmetic(UnlockableInfo cosmetic) => cosmetics[cosmetic.id] = cosmetic;

        /// <summary>
        /// The cosmetic: a registered one, else one made from the sprite at
        /// Resources/Cosmetics/&lt;id&gt;; null for an unknown id.
        /// </summary>
        public UnlockableInfo GetCosmeticInfo(string cosmeticId)
        {
            if (string.IsNullOrEmpty(cosmeticId))
                return null;
            if (cosmetics.TryGetValue(cosmeticId, out var info))
                return info;
            var sprite = Resources.Load<Sprite>("Cosmetics/" + cosmeticId);
            if (sprite == null)
                return null;
            var cosmetic = new UnlockableInfo { id = cosmeticId, uniqueName = cosmeticId, sprite = sprite };
            RegisterCosmetic(cosmetic);
            return cosmetic;
        }
    }
}
