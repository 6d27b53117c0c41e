using System.Collections.Generic;
using Handlers.LobbyHandlers;
using Objects;
using UnityEngine;
using AvatarUnlockable = Objects.AvatarCustomization.Unlockable;

namespace Managers
{
    /// <summary>The avatar cosmetics: each asset's class, as the outfit grid lists them, and the reset of a model's cosmetics.</summary>
    public partial class UnlockablesManager
    {
        private readonly Dictionary<string, AvatarUnlockable> avatarUnlockables = new Dictionary<string, AvatarUnlockable>();

        /// <summary>
        /// The cosmetic of the asset, with the class the outfit grid lists it under; a cosmetic of
        /// no class when the grid has no such asset (the blank asset among them).
        /// </summary>
        public AvatarUnlockable GetUnlockableClass(string assetId)
        {
            assetId ??= ATHelper.GetBlankAssetID();
            if (avatarUnlockables.TryGetValue(assetId, out AvatarUnlockable known))
                return known;
            AvatarUnlockable unlockable = new AvatarUnlockable { assetId = assetId, className = string.Empty, Name = assetId };
            if (GameSettings.Instance != null)
            {
                foreach (KeyValuePair<string, List<OutfitUnlockableGridItem>> pair in GameSettings.Instance.avatarCosmeticsDict)
                {
                    OutfitUnlockableGridItem item = pair.Value.Find(x => x != null && x.unlockableInfo != null && x.unlockableInfo.unlockableAssetId == assetId);
                    if (item == null)
                        continue;
                    unlockable.className = pair.Key;
                    unlockable.Name = item.unlockableInfo.displayName ?? assetId;
                    break;
                }
            }
            if (!unlockable.IsBlank)
                avatarUnlockables[assetId] = unlockable;
            return unlockable;
        }

        /// <summary>Takes every cosmetic spawned on the model off it.</summary>
        public void ResetCustomUnlockable(GameObject model, int gender = 0)
        {
            if (model == null)
                return;
            foreach (SpawnedCosmetic spawned in model.GetComponentsInChildren<SpawnedCosmetic>(true))
                Object.Destroy(spawned.gameObject);
        }

        /// <summary>Forgets the cosmetics' classes, so they are read again from the outfit grid.</summary>
        public void SetDefaultCustomizeUnlockables() => avatarUnlockables.Clear();
    }
}
