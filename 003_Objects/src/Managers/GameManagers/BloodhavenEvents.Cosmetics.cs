namespace Managers.GameManagers;

using Handlers.GameHandlers.PlayerHandlers;
using Objects;
using Photon.Pun;

public partial class BloodhavenEvents
{
    /// <summary>
    /// Dresses the pool's players for the night: crows in crow clothing (seen by everyone, or by
    /// crows only), the others in hex clothing. Each player's day clothing is kept in the parcel.
    /// </summary>
    private void HandleCosmetic(PhotonView[] viewEntityPool, ClothingData hexClothing, ClothingData crowClothing,
        ECrowClothingReplication replication, BloodhavenParceledCosmetics parceled)
    {
        bool localIsCrow = PlayableEntity.Instance != null && PlayableEntity.Instance.ActiveRole == RoleType.BHCCrow;
        foreach (PhotonView view in viewEntityPool)
        {
            if (view == null)
                continue;
            PlayableEntity entity = view.GetComponent<PlayableEntity>();
            SpawnedPlayerHandler handler = view.GetComponent<SpawnedPlayerHandler>();
            if (entity == null || handler == null)
                continue;

            CosmeticsData day = entity.Cosmetics;
            if (day != null)
                parceled?.Keep(view.ViewID, new ClothingData { hatId = day.hatId, clothesId = day.clothesId, eyesId = day.eyesId });

            bool showCrow = entity.ActiveRole == RoleType.BHCCrow && (replication == ECrowClothingReplication.Everyone || localIsCrow);
            ClothingData night = showCrow ? crowClothing : hexClothing;
            if (night != null)
                handler.ChangePlayerCosmetics(night.hatId, night.clothesId, night.eyesId, false);
        }
    }
}
